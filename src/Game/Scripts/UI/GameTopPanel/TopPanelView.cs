/*
 * Drives the top game panel: it turns the coin and block-energy state stored in GameManager into
 * the coin, energy and star views, and runs the passive economy through EconomyController. Start
 * computes the caps, runs the offline resource calculation, applies new-user and first-launch
 * defaults, fills the views, then subscribes to tile clicks and to the controller's reward and
 * timer events. Update advances the timers only after Start has finished. Rewards arrive as events
 * that write to GameManager, schedule the next payout date and refresh the views. Tile clicks are
 * routed to a VIP popup, a spend-energy popup or an access request, and star counts decide which
 * locked-map view or unlock popup appears.
 */
using System;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Assets.Scripts.UI;
using ColorGarden;
using Infra.AtoB;
using Infra.AudioManager;
using Core.HyperEngine.Scripts.Engine;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.Data;
using Game.Scripts.Data;
using Game.Scripts.Game;
using Game.Scripts.Model;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;

namespace Game.Scripts.UI.GameTopPanel
{
    /// <summary>
    /// A scene singleton through MonoSingleton. Fields marked [Inject] are filled by Zenject, and
    /// Start and every later call use them.
    /// </summary>
    public class TopPanelView : 
        MonoSingleton<TopPanelView>,
        ITopPanelView,
        IViewAudioRequester,
        IVipPopupEvent
    {
        [Inject] private IBlockBoxView _blockBoxView;
        [Inject] private ICoinsView _coinsView;
        [Inject] private IWorldNavigationBarView _worldNavigationBarView;
        [Inject] private IUserModel _userModel;
        [Inject] private IGameModel _gameModel;
        [Inject] private EconomyController  _economyController;
        [Inject] private OfflineGameWealthEconomyController _offlineGameWealthEconomyController;

        [SerializeField] private GameResourcesConfig _gameResourcesConfig;
        [SerializeField] private VipSubscriptionConfig _vipSubscriptionConfig;

        [SerializeField] [Header("Game resources views")]
        private StarsView _starsView;

        [SerializeField] private UIAppearance _currencyAppearance;
        [SerializeField] private LockMapView _lockMapView;
        [SerializeField] private LockMapView _galleryLockMapView;

        [SerializeField] private BesierPointInput _startAnimationPoint;
        [SerializeField] private BesierPointInput _finishCoinAnimationPoint;
        [SerializeField] private BesierPointInput _finishEnergyAnimationPoint;
        [SerializeField] private MotionPresetScriptable _flyingMotionPreset;

        /// <summary>
        /// This property can only be set. It forwards the manager to both child views and keeps no
        /// copy of its own.
        /// </summary>
        public IViewAudioManager ViewAudioManager
        {
            set
            {
                _blockBoxView.ViewAudioManager = value;
                _coinsView.ViewAudioManager = value;
            }
        }
        
        /// <summary>
        /// Set by CheckIsNextWorldAvailable to the first locked world that the current stars can
        /// open, or to the default value when there is none.
        /// </summary>
        public WorldState NextUnlockWorld { get; private set; }
        /// <summary>
        /// Both this value and EnergyPerDuration are computed in InitializeGameResourcesConfigs,
        /// and the VIP multiplier scales both of them.
        /// </summary>
        public int MaxEnergyAmount { get; private set; }
        public int EnergyPerDuration { get; private set; }
        public string BlockBoxTimerValue => _blockBoxView.TimeValue;
        public RectTransform CollectButton => _coinsView.CollectButton;
        public EconomyController EconomyController => _economyController;
        public event Action<Vector2Int, bool> AttemptTileAccess;
        public event Action<string> VipPopupShown;
        public BesierPointInput CoinsBesierPoint => _coinsView.Point;
        public BesierPointInput BlockBoxBesierPoint => _blockBoxView.Point;
        public GameResourcesConfig GameResourcesConfig => _gameResourcesConfig;
        public event Action<Vector2Int> OpenTilePopup;
        public event Action<string> OpenMapUnlockAnimationPopup;
        public event Action<AtoBDataExtended> TestAnimation;

        private LockMapView _currentLockMapView;
        private bool _isConfigsInitialized;
        /// <summary>
        /// Reads the live amount on every call. Before InitializeGameResourcesConfigs runs,
        /// MaxEnergyAmount is 0, so any amount of zero or more counts as full.
        /// </summary>
        private bool IsEnergyEqualOrMoreThenCap => GameManager.instance.GetBlockEnergy().Amount >= MaxEnergyAmount;

        private void Start()
        {
            // Must run first: the first-launch energy setup and the energy views compare against
            // MaxEnergyAmount.
            InitializeGameResourcesConfigs();
            // Runs before the views are filled, so they show the totals this step stores.
            _offlineGameWealthEconomyController.CalculateAddedOfflineGameResources();

            InitNewUserSetup();
            InitializeFirstLaunchBlockEnergyAmount();
            UdpateResourcesView();
            
            TileManager.instance.TileClicked += HandleOnTileClicked;
            // The controller starts counting from the saved coin-accumulation date and the saved
            // energy update date.
            _economyController.Inizialize(GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate,
                GameManager.instance.GetBlockEnergy().UpdateDate);
            _economyController.RewardCoins += OnCoinsRewarded;
            _economyController.RewardEnergy += OnEnergyRewarded;
            _economyController.EnergyTimerTick += OnEnergyTimerTick;
            _economyController.HarvestingTimerTick += OnHarvestingTimerTick;
            _economyController.SetEnergyUpdateDate(GameManager.instance.GetBlockEnergy().UpdateDate);

            // Gates Update, so no timer advances before the subscriptions above are in place.
            _isConfigsInitialized = true;
        }
        
        /// <summary>
        /// The controller's two dates are read back from GameManager after the offline calculation,
        /// so its timers count from whatever that calculation stored.
        /// </summary>
        public void SyncOfflineEconomic()
        {
            _offlineGameWealthEconomyController.CalculateAddedOfflineGameResources();
            _economyController.SetHarvestingUpdateDate(GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate);
            _economyController.SetEnergyUpdateDate(GameManager.instance.GetBlockEnergy().UpdateDate);
            UdpateResourcesView();
        }

        /// <summary>
        /// Call after the progress is reset: the new-user setup runs again and both timers are
        /// re-seeded, so no earlier payout date is paid into the fresh progress.
        /// </summary>
        public void ResetEconomic()
        {
            InitNewUserSetup();
            InitializeFirstLaunchBlockEnergyAmount();
            SyncOfflineEconomic();
        }
        
        private void UdpateResourcesView()
        {
            InitializeBlockEnergyTimer();
            InitializeCoinsPerMin();
            InitializeCoinsAmount();
        }
        
        /// <summary>
        /// The energy timer is not advanced while energy is at or above the cap, so no refill time
        /// builds up while full. Harvesting always advances, and the ready-to-collect state is
        /// polled every frame.
        /// </summary>
        private void Update()
        {
            if (!_isConfigsInitialized)
            {
                return;
            }

            if (!IsEnergyEqualOrMoreThenCap)
            {
                _economyController.UpdateEnergy(Time.deltaTime);
            }
            _economyController.UpdateHarvesting(Time.deltaTime);
            BonusIsReadyToCollect();
        }

        public void SetActive(bool value)
        {
            gameObject.SetActive(value);
        }
    
        /// <summary>
        /// On the first run, the first coin collection is scheduled HarvestingCoinsUpdateUIPeriod
        /// hours from now, and the coin total and coin view are given the starting amount.
        /// </summary>
        private void InitNewUserSetup()
        {
            if (GameManager.instance.GetGameWealth().IsFirstRun())
            {
                GameManager.instance.UpdateLastAccumulationCoinsDate(
                    DateTime.Now.AddHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod));
                UpdateCoinsAmount(_gameResourcesConfig.StartCoinsForNewUsers);
            }
        }

        /// <summary>
        /// Example: a MaxEnergyAmount of 10 with a multiplier of 2 gives a VIP cap of 20. This runs
        /// again whenever VIP status may have changed, because the cap check depends on it.
        /// </summary>
        private void InitializeGameResourcesConfigs()
        {
            MaxEnergyAmount = _userModel.IsVIPSubscribed
                ? _gameResourcesConfig.MaxEnergyAmount * _vipSubscriptionConfig.VipEnergyPerDurationMultiplier
                : _gameResourcesConfig.MaxEnergyAmount;

            EnergyPerDuration = _userModel.IsVIPSubscribed
                ? _gameResourcesConfig.EnergyRewardPerDuration * _vipSubscriptionConfig.VipEnergyPerDurationMultiplier
                : _gameResourcesConfig.EnergyRewardPerDuration;
        }

        public void AddVipEnergyPacksInstantly()
        {
            // Unlike AddBlockEnergy, this sum is not clamped, so VIP packs can push energy above
            // the cap.
            var updatedEnergyAmount =
                GameManager.instance.GetBlockEnergy().Amount + _vipSubscriptionConfig.EnergyInstantly;
            UpdateEnergyAmount(updatedEnergyAmount, BlockEnergyType.Shared,
                "Purchase/VipPackagesInstantly");

            // The caps are recomputed after the amount is stored, so the check below compares
            // against the VIP cap.
            InitializeGameResourcesConfigs();

            // At or above the cap, the view refresh shows "Full" and clears the timer. Below it,
            // for example 3 + 5 = 8 against a cap of 20, the refill timer restarts a full
            // EnergyTimerPeriod from now and the controller is given that date.
            if (updatedEnergyAmount >= MaxEnergyAmount)
            {
                UpdateEnergyView();
                return;
            }

            GameManager.instance.UpdateBlockEnergyTimer(
                DateTime.Now.AddHours(_gameResourcesConfig.EnergyTimerPeriod));
            _economyController.SetEnergyUpdateDate(GameManager.instance.GetBlockEnergy().UpdateDate);
        }

        /// <summary>
        /// Both boost methods only recompute the rate; whether a boost is active is decided by the
        /// controller's own calculation.
        /// </summary>
        public void BoostCoinsPerMin()
        {
            UpdateCoinsPerTimeData();
        }

        public void ResetBoostCoinsPerMin()
        {
            UpdateCoinsPerTimeData();
        }

        private void InitializeCoinsAmount()
        {
            _coinsView.CoinAmount = GameManager.instance.GetPaidCoinsAmount();
        }

        private void InitializeCoinsPerMin()
        {
            UpdateCoinsPerTimeData();
        }

        /// <summary>
        /// The checks run in a fixed order: an unfinished VIP tile for a user without a
        /// subscription raises VipPopupShown; a tile already bought with energy requests access
        /// without spending; otherwise either the spend popup opens or access is requested with
        /// spending. The return value is the bought-with-energy flag in every branch, including the
        /// VIP one.
        /// </summary>
        public bool TryGoToTile(Vector2Int coords, bool shouldOpenPopup = true)
        {
            var isTileBoughByEnergy = _gameModel.IsTileBoughByEnergy(coords);
            var currentTileData = GameLogic.instance.GameModel.GetCurrentTileData(coords);

            var tileState = _gameModel.GetTileState(GameLogic.instance.GameModel.CurrentMapDescription.id, coords);
            if (!tileState.AllLevelsCompleted(currentTileData.Height) &&
                currentTileData.IsVIP && !_userModel.IsVIPSubscribed)
                VipPopupShown?.Invoke($"Pressed premium level");
            else if (isTileBoughByEnergy)
                AttemptAcquireTileAccess(coords, false);
            else if (shouldOpenPopup)
                OpenSpentEnergeForColorTilePopup(coords);
            else
                AttemptAcquireTileAccess(coords, true);

            return isTileBoughByEnergy;
        }

        private void OpenSpentEnergeForColorTilePopup(Vector2Int coords)
        {
            OpenTilePopup?.Invoke(coords);
        }

        public void ShowCurrencyBar(bool show)
        {
            _currencyAppearance.Show(show);
        }

        /// <summary>
        /// Called every frame from Update, so the coin view's ready state and the harvesting pins
        /// follow the collection date as soon as it passes.
        /// </summary>
        private void BonusIsReadyToCollect()
        {
            _coinsView.SetReadyToCollect(IsCoinsBonusReadyToCollect);
            TileManager.instance.CheckHarvestingPins();
        }

        /// <summary>
        /// Only raises the event; whatever listens decides whether access is granted and whether
        /// energy is spent.
        /// </summary>
        public void AttemptAcquireTileAccess(Vector2Int coords, bool spendEnergy)
        {
            AttemptTileAccess?.Invoke(coords, spendEnergy);
        }

        /// <summary>
        /// Runs only on the first launch, after the caps are known. The timer is set to
        /// DateTime.MinValue, which is the same "full" marker UpdateEnergyAmountView writes, only
        /// when StartEnergy exactly equals the cap; any other value starts a full timer period.
        /// </summary>
        private void InitializeFirstLaunchBlockEnergyAmount()
        {
            if (PlayerProgression.FirstLaunch == false)
            {
                return;
            }

            GameManager.instance.UpdateBlockEnergyAmount(_gameResourcesConfig.StartEnergy, BlockEnergyType.Shared,
                "Initialize First Launch Block Energy Amount");
            GameManager.instance.UpdateBlockEnergyTimer(
                GameManager.instance.GetBlockEnergy().Amount == MaxEnergyAmount
                    ? DateTime.MinValue
                    : DateTime.Now.AddHours(_gameResourcesConfig.EnergyTimerPeriod));
        }

        private void InitializeBlockEnergyTimer()
        {
            UpdateEnergyView();
        }
        
        /// <summary>
        /// Clicks on objects that are not TileView are ignored, and clicks on tiles always take the
        /// popup path.
        /// </summary>
        private void HandleOnTileClicked(DraggbleObject worldTile)
        {
            if (!(worldTile is TileView tileView))
            {
                return;
            }
            
            TryGoToTile(tileView.Placement);
        }

        public void UpdateCoinsAmount(double coinsAmount)
        {
            GameManager.instance.UpdateCoinsAmount(coinsAmount);
            UpdateCoinsAmountView(coinsAmount);
        }

        public void UpdateCoinsAmountView(double coinsAmount)
        {
            _coinsView.CoinAmount = coinsAmount;
        }

        /// <summary>
        /// The view receives the amount read back from GameManager, not the argument.
        /// </summary>
        public void UpdateEnergyAmount(int updatedEnergyAmount, BlockEnergyType blockEnergyType, string triggeredBy)
        {
            GameManager.instance.UpdateBlockEnergyAmount(updatedEnergyAmount, blockEnergyType, triggeredBy);
            UpdateEnergyAmountView(GameManager.instance.GetBlockEnergy().Amount);
        }

        /// <summary>
        /// The cap check reads GameManager's stored amount rather than the parameter. When full,
        /// the timer text becomes "Full" and the stored timer is cleared to DateTime.MinValue.
        /// </summary>
        public void UpdateEnergyAmountView(int updatedEnergyAmount)
        {
            if (IsEnergyEqualOrMoreThenCap)
            {
                _blockBoxView.TimeValue = "Full";
                GameManager.instance.UpdateBlockEnergyTimer(DateTime.MinValue);
            }
            _blockBoxView.BlockEnergyAmount = updatedEnergyAmount;
        }

        private void UpdateEnergyView()
        {
            UpdateEnergyAmountView(GameManager.instance.GetBlockEnergy().Amount);
        }

        /// <summary>
        /// The total is clamped to 0..MaxEnergyAmount. For example, with a cap of 20, 18 + 5 stores
        /// 20 and clears the timer, while 10 + 5 stores 15 and restarts the timer a full period
        /// from now.
        /// </summary>
        private void AddBlockEnergy(int energy)
        {
            GameManager.instance.UpdateBlockEnergyAmount(
                Mathf.Clamp(GameManager.instance.GetBlockEnergy().Amount + energy, 0, MaxEnergyAmount),
                BlockEnergyType.Shared, "FreeEconomy/PackagesByFreeTimerReward");
            GameManager.instance.UpdateBlockEnergyTimer(IsEnergyEqualOrMoreThenCap
                ? DateTime.MinValue
                : DateTime.Now.AddHours(_gameResourcesConfig.EnergyTimerPeriod));

            UpdateEnergyView();
        }

        public void SetStars(int amount)
        {
            // Recomputed before the star view updates, which also refreshes NextUnlockWorld.
            GameUIManager.instance.IsNextWorldAvailable = CheckIsNextWorldAvailable();
            _starsView.SetStars(amount);
            UpdateCoinsPerTimeData();
        }

        /// <summary>
        /// After the coins are credited, the next collection is scheduled a full
        /// HarvestingCoinsUpdateUIPeriod from now. That date is written to GameManager and the
        /// controller, then pushed straight to the timer view. Its span is just under the period,
        /// so it passes the negative-span guard.
        /// </summary>
        private void OnCoinsRewarded(double rewardCoins)
        {
            GameManager.instance.RewardCoinsAmount(rewardCoins);
            _coinsView.CoinAmount = GameManager.instance.GetPaidCoins().Amount;
            _coinsView.SetReadyToCollect(false);
            UpdateCoinsPerTimeData();
            var date = DateTime.Now.AddHours(_gameResourcesConfig.HarvestingCoinsUpdateUIPeriod);
            GameManager.instance.UpdateLastAccumulationCoinsDate(date);
            _economyController.SetHarvestingUpdateDate(date);
            OnHarvestingTimerTick(date - DateTime.Now);
            TileManager.instance.AnimateAllHarvestingCoins();
        }

        private void OnEnergyRewarded(int energy)
        {
            AddBlockEnergy(energy);
        }

        /// <summary>
        /// At or above the cap, the countdown is not drawn, so the "Full" text stays in place.
        /// </summary>
        private void OnEnergyTimerTick(TimeSpan timeToNextEnergy)
        {
            if (!IsEnergyEqualOrMoreThenCap)
            {
                _blockBoxView.UpdateNextEnergyTimer(timeToNextEnergy);
            }
        }

        /// <summary>
        /// The same value goes to the rate display, to GameManager and to the ready-to-collect
        /// amount, so all three stay equal.
        /// </summary>
        private void UpdateCoinsPerTimeData()
        {
            var coinsPerMin = _economyController.CalculateRewardCoinsPerPeriod();
            _coinsView.CoinPerMin = coinsPerMin;
            GameManager.instance.UpdateCoinsPerMin(coinsPerMin);
            _coinsView.SetReadyToCollectValue(coinsPerMin);
        }

        /// <summary>
        /// A negative span is logged as an error and dropped. While coins are ready to collect, the
        /// countdown is not redrawn.
        /// </summary>
        private void OnHarvestingTimerTick(TimeSpan timeToCollectCoins)
        {
            if (timeToCollectCoins.TotalSeconds < 0)
            {
                Debug.LogError($"UpdateHarvestingTickTimer : {TimeSpanUtil.GetFormattedTime(timeToCollectCoins)}");
                return;
            }

            if (!IsCoinsBonusReadyToCollect)
            {
                _coinsView.UpdateTimerView(timeToCollectCoins);
            }
        }
        
        /// <summary>
        /// Reads the world state of the current map. The popup appears at most once per map,
        /// because IsMapUnlocked is saved as soon as it shows. The requiredStars argument is used
        /// only for the popup text; the star comparison uses the world state's RequiredStars.
        /// </summary>
        private bool TryToShowUnlockMapAnimation(int availableStars, int requiredStars)
        {
            var nextWorld = GameLogic.instance.GameModel.GetWorldState(GameLogic.instance.GameModel.CurrentMapDescription);

            if (nextWorld.IsMapUnlocked || _worldNavigationBarView.IsGallery || nextWorld.RequiredStars > availableStars)
            {
                return false;
            }

            OpenMapUnlockAnimationPopup?.Invoke(requiredStars.ToString());
            nextWorld.IsMapUnlocked = true;
            _gameModel.SaveWorldState(nextWorld);
            AnalyticsManager.SendMapUnlockEvent(nextWorld.MapId);

            return true;
        }
        
        /// <summary>
        /// Both lock views are hidden first, so only the one matching the current mode, gallery or
        /// world, is shown.
        /// </summary>
        private void ShowLockMapView(int availableStars, int requiredStars)
        {
            HideLockMapViews();
            var lockMapView = _worldNavigationBarView.IsGallery ? _galleryLockMapView : _lockMapView;

            lockMapView.SetStarsAmount(availableStars, requiredStars);
            lockMapView.SetActive(true);
        }
        
        private void HideLockMapViews()
        {
            _lockMapView.SetActive(false);
            _galleryLockMapView.SetActive(false);
        }
        
        /// <summary>
        /// Example: with 30 stars required and 20 collected, no animation plays and the lock view
        /// shows 20/30. With 35 collected on a map still marked locked, the unlock popup plays and
        /// the lock views are hidden.
        /// </summary>
        public void HandleLockedMap()
        {
            var isAnimationShown = TryToShowUnlockMapAnimation(
                GameManager.instance.StarsCollected,
                GameLogic.instance.GameModel.CurrentMapData.RequiredStarsAmount);

            if (GameLogic.instance.GameModel.CurrentMapData.RequiredStarsAmount > GameManager.instance.StarsCollected &&
                !isAnimationShown)
            {
                ShowLockMapView(GameManager.instance.StarsCollected,
                    GameLogic.instance.GameModel.CurrentMapData.RequiredStarsAmount);
                return;
            }

            GameUIManager.instance.IsNextWorldAvailable = CheckIsNextWorldAvailable();
            HideLockMapViews();
        }
        
        /// <summary>
        /// Collects every world that is still locked and needs no more stars than have been
        /// collected. The first one in list order becomes NextUnlockWorld.
        /// </summary>
        private bool CheckIsNextWorldAvailable()
        {
            var starsCollected = GameManager.instance.StarsCollected;
            var nextWorlds = GameLogic.instance.GameModel.GetWorldStates()
                .FindAll(worldState => !worldState.IsMapUnlocked && !(worldState.RequiredStars > starsCollected));
            NextUnlockWorld = nextWorlds.FirstOrDefault();
            return nextWorlds.Count > 0;
        }

        /// <summary>
        /// True once the scheduled collection date has been reached, and always true on the first
        /// launch.
        /// </summary>
        public bool IsCoinsBonusReadyToCollect =>
            GameManager.instance.GetPaidCoins().LastAccumulationCoinsDate <= DateTime.Now ||
            PlayerProgression.FirstLaunch;

        public int GetShareButtonReward()
        {
            return _gameResourcesConfig.SharePrizeAmount;
        }

        public AtoBDataExtended PrepareDataToAnimate(GameObject rewardPrefub, int count, RewardType type)
        {
            var data = new AtoBDataExtended();
            // Coin rewards fly to the coin counter, every other reward type to the energy counter.
            data.segment = AtoBUtiles.CalculateSegment(
                _startAnimationPoint,
                type == RewardType.Coins ? _finishCoinAnimationPoint : _finishEnergyAnimationPoint,
                Camera.main, 5f);
            data.count = count;
            data.movingObject = rewardPrefub;
            // motionData stays null when no preset is assigned.
            data.motionData = _flyingMotionPreset == null ? null : _flyingMotionPreset.Data;
            // Listeners receive the same instance that is returned, so any change they make shows
            // in the caller's data.
            TestAnimation?.Invoke(data);
            return data;
        }

        /// <summary>
        /// Required by MonoSingleton; this class needs no extra setup or teardown.
        /// </summary>
        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }
    }
}
