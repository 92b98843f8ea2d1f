/*
 * Connects the injected views, GameLogic and TileManager once, in Start, and then reacts to their
 * events. A tile access attempt may spend one energy pack and then hands the tile to
 * GameLogic.LoadTile. GameLogic's load request is handled by hiding the world map and showing the
 * tile, and the back button reverses this and reloads the map. Purchases, star changes and map
 * loads refresh the top panel. GameSceneChanged reports each switch between the world and the game
 * screen.
 */
using System;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using ColorGarden;
using ColorGarden.Lobby.Views;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Model;
using Game.Scripts.UI;
using Game.Scripts.UI.Game;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using Zenject;

/// <summary>
/// Joins the views to the game: world navigation, tile access and the switch between the world
/// map and an open tile, the lobby buttons, the popups and the debug panel.
/// </summary>
public class GameUIManager : MonoSingleton<GameUIManager>
{
    /// <summary>
    /// The refill-timer test in OnAttemptTileAccess is written against this cost.
    /// </summary>
    private const int TileAccessEnergyCost = 1;
    /// <summary>
    /// Filled with the required-stars text from the top panel: "12" gives "New world unlocked with
    /// 12 stars!".
    /// </summary>
    private const string MapUnlockedFormat = "New world unlocked with {0} stars!";
    private const string PurchaseCompletedText = "Purchase completed";
    private const string PurchaseFailedText = "Purchase failed";

    [Inject] private IGameModel _gameModel;
    [Inject] private IUserModel _userModel;
    [Inject] private ITopPanelView _topPanelView;
    [Inject] private IWorldNavigationBarView _worldNavigationBarView;
    [Inject] private IBottomPanelView _bottomPanelView;
    [Inject] private ICoinsView _coinsView;
    [Inject] private IBlockBoxView _blockBoxView;
    [Inject] private ITileBackButtonView _tileBackButtonView;
    [Inject] private ITileProgressView _tileProgressView;
    [Inject] private IGalleryView _galleryView;
    [Inject] private ISettingsPopup _settingsPopup;
    [Inject] private IRateGameView _rateGameView;
    [Inject] private IDebugPanelView _debugPanelView;
    /// <summary>
    /// Two stores of the same interface, told apart by binding id. Both send purchases to
    /// OnPurchased.
    /// </summary>
    [Inject(Id = "PurchaseStore")] private IPurchaseStoreUI _purchaseStore;
    [Inject(Id = "PurchaseVIPStore")] private IPurchaseStoreUI _purchaseVipStore;

    [SerializeField] private TilePopup _tilePopup;
    [SerializeField] private VipPopup _vipPopup;
    [SerializeField] private MessagePopup _mapUnlockPopup;
    [SerializeField] private MessagePopup _purchaseNotice;

    /// <summary>
    /// Kept only here: the panel's state is never read back from the view.
    /// </summary>
    private bool _isDebugPanelOpen;

    public event Action<ScreenStates> GameSceneChanged;

    public string WorldNavBarTitel
    {
        set => _worldNavigationBarView.WorldTitle = value;
    }

    public bool IsNextWorldAvailable
    {
        set => _worldNavigationBarView.IsVisibleNotifyIndicator = value;
    }

    protected override void InternalInit()
    {
    }

    protected override void InternalOnDestroy()
    {
        // Drops every subscriber so that none outlives this singleton.
        GameSceneChanged = null;
    }

    private void Start()
    {
        GameLogic.instance.LoadTileRequest += OnLoadTileRequest;
        TileManager.instance.MapLoaded += OnMapLoaded;
        _worldNavigationBarView.NavigationButtonClicked += GameLogic.instance.NavigateWorld;
        _topPanelView.AttemptTileAccess += OnAttemptTileAccess;
        _topPanelView.OpenTilePopup += _tilePopup.Show;
        _topPanelView.OpenMapUnlockAnimationPopup += OnOpenMapUnlockAnimationPopup;
        _tileBackButtonView.Clicked += OnTileBackButtonClicked;
        _coinsView.CollectHarvestedCoinsClicked += OnCollectHarvestedCoinsClicked;
        _coinsView.AddMoreCoinsClicked += () => MainUI.instance.OpenStore("TopPanel/AddMoreCoins");
        _blockBoxView.AddMoreCoinsClicked += () => MainUI.instance.OpenStore("TopPanel/AddMorePackages");
        _bottomPanelView.Buttons.GalleryClicked += () => _galleryView.SetActive(true);
        _bottomPanelView.Buttons.SettingsClicked += () => _settingsPopup.IsActive = true;
        _bottomPanelView.Buttons.StoreClicked += MainUI.instance.OpenStore;
        _userModel.StarsChanged += OnStarsChanged;
        _purchaseStore.Purchased += OnPurchased;
        _purchaseVipStore.Purchased += OnPurchased;
        _debugPanelView.OnDebugButtonClicked += OnDebugButtonClicked;
        _debugPanelView.OnAdsButtonClicked += OnAdsButtonClicked;
        _debugPanelView.OnResetButtonClicked += OnResetButtonClicked;
        // Objects are searched including inactive ones, so every VIP trigger present in the scene
        // at Start feeds the VIP popup. Objects created later are not hooked up.
        foreach (var vipPopupEvent in FindObjectsOfType<MonoBehaviour>(true).OfType<IVipPopupEvent>())
        {
            vipPopupEvent.VipPopupShown += _vipPopup.Show;
        }
    }

    public void NotifyPurchase(bool isSucceeded)
    {
        _purchaseNotice.Show(isSucceeded ? PurchaseCompletedText : PurchaseFailedText);
    }

    private void OnMapLoaded()
    {
        _topPanelView.SetStars(_userModel.StarsCollected);
        _topPanelView.HandleLockedMap();
        // A new world can differ in width and depth, so an open gallery is rebuilt to match it.
        if (_worldNavigationBarView.IsGallery)
        {
            _galleryView.UpdateGallery();
        }
    }

    /// <summary>
    /// A purchase credits the wealth directly; the top panel shows and saves it.
    /// </summary>
    private void OnPurchased(RewardType rewardType, long amount)
    {
        // Both totals are refreshed whatever the reward type, because one handler serves both
        // stores.
        _topPanelView.UpdateCoinsAmount(GameManager.instance.GetPaidCoinsAmount());
        _topPanelView.UpdateEnergyAmountView(GameManager.instance.GetBlockEnergy().Amount);
    }

    private void OnStarsChanged()
    {
        _topPanelView.SetStars(_userModel.StarsCollected);
    }

    /// <summary>
    /// Spending energy takes one pack and marks the tile bought; without a pack the store opens
    /// instead of the tile.
    /// </summary>
    private void OnAttemptTileAccess(Vector2Int coords, bool spendEnergy)
    {
        if (spendEnergy)
        {
            // With 1 pack, spending leaves 0 and the tile opens. With 0 packs the store opens and
            // the tile is not loaded.
            var energy = GameManager.instance.GetBlockEnergy().Amount;
            if (energy < TileAccessEnergyCost)
            {
                MainUI.instance.OpenStore("TileAccess/NotEnoughPackages");
                return;
            }

            GameManager.instance.UpdateBlockEnergyAmount(energy - TileAccessEnergyCost, BlockEnergyType.Package,
                TriggeredByBlockEnergy.AcquireTileAccessTrigger, spendEnergy: true);
            _topPanelView.UpdateEnergyAmountView(GameManager.instance.GetBlockEnergy().Amount);
            // The refill timer starts only when this spend drops energy from full to below full.
            // With a maximum of 5, going from 5 to 4 sets it. Going from 4 to 3 leaves the running
            // timer alone, and going from 7 to 6 stays above the maximum.
            if (energy >= _topPanelView.MaxEnergyAmount && energy - TileAccessEnergyCost < _topPanelView.MaxEnergyAmount)
            {
                _topPanelView.EconomyController.SetEnergyUpdateDate(
                    DateTime.Now.AddHours(_topPanelView.GameResourcesConfig.EnergyTimerPeriod));
            }

            // This is the same shared instance that SetCurrentLevelState later returns, so the
            // tile opens already marked as bought.
            var tileState = _gameModel.GetTileState(GameLogic.instance.GameModel.CurrentMapDescription.id, coords);
            tileState.IsBoughtByEnergy = true;
            _gameModel.SaveTile(tileState);
        }

        // Also reached directly when spendEnergy is false, with no cost and no state change.
        GameLogic.instance.LoadTile(coords, spendEnergy);
    }

    private void OnLoadTileRequest(Vector2Int coords, bool spendEnergy)
    {
        // Set first, so the model's current level state and the state passed to ShowTile are the
        // same object.
        var tileState = _gameModel.SetCurrentLevelState(coords);
        // Closing the gallery through its own SetActive also clears the navigation bar's gallery
        // flag.
        if (_worldNavigationBarView.IsGallery)
        {
            _galleryView.SetActive(false);
        }

        _worldNavigationBarView.SetActive(false);
        TileManager.instance.gameObject.SetActive(false);
        _tileBackButtonView.SetActiveAnimated(true);
        _tileProgressView.SetActive(true);
        BlockManager.instance.ShowTile(GameLogic.instance.GameModel.GetCurrentTileData(coords), tileState);
        GameSceneChanged?.Invoke(ScreenStates.Game);
        _bottomPanelView.UpdateLobbyButtons(false);
    }

    private void OnTileBackButtonClicked()
    {
        BlockManager.instance.HideTile();
        _tileBackButtonView.SetActive(false);
        _tileProgressView.SetActive(false);
        _worldNavigationBarView.SetActive(true);
        TileManager.instance.gameObject.SetActive(true);
        // On return the map is rebuilt from the current world's data, as a coroutine run on this
        // object.
        StartCoroutine(TileManager.instance.LoadMap(GameLogic.instance.GameModel.CurrentMapData, false));
        _bottomPanelView.UpdateLobbyButtons(true);
        GameSceneChanged?.Invoke(ScreenStates.World);
        // Not forced, so the popup shows only when the rate-us rule allows it. In this class,
        // returning from a tile is the only place that asks.
        _rateGameView.TriggerRating(false);
    }

    private void OnCollectHarvestedCoinsClicked()
    {
        _topPanelView.EconomyController.CollectHarvestedCoins();
    }

    private void OnOpenMapUnlockAnimationPopup(string requiredStars)
    {
        _mapUnlockPopup.Show(string.Format(MapUnlockedFormat, requiredStars));
    }

    private void OnDebugButtonClicked()
    {
        // The flag starts false, so the first click opens the panel and the next one closes it.
        _isDebugPanelOpen = !_isDebugPanelOpen;
        _debugPanelView.SetPanelActive(_isDebugPanelOpen);
    }

    private void OnAdsButtonClicked()
    {
        IronSourceManager.instance.Deliver = !IronSourceManager.instance.Deliver;
        // The label follows the delivery state read back after the toggle.
        _debugPanelView.AdsButtonText = IronSourceManager.instance.Deliver ? "Ads On" : "Ads Off";
    }

    private void OnResetButtonClicked()
    {
        // Both models get the same fresh progress object before the worlds are rebuilt, because
        // InitializeWorldsPersistence reads the game model's progress and saves it.
        var playerProgress = PlayerProgression.ResetPlayerProgress();
        _gameModel.SetUserData(playerProgress);
        _userModel.SetUserData(playerProgress);
        _gameModel.InitializeWorldsPersistence();
        TopPanelView.instance.ResetEconomic();
    }
}
