/*
 * Keeps the player's saved progress in the injected game model up to date and reacts to
 * subscription changes, purchases, star prizes and the app lifecycle. Start subscribes to the
 * star-prize and subscription events, applies any subscription result that is already known, and
 * then runs StartGame, which sets up a one-shot tutorial loader on the map-loaded event.
 * Reward-video cooldowns and counters are kept per map id in one list, and each setter adds an
 * entry for the map if it has none. Most setters save at once, while pause, focus loss and destroy
 * save anything still pending.
 */
using System;
using System.Linq;
using Infra.AtoB;
using ColorGarden;
using Core.HyperEngine.Scripts.Engine;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Model;
using Game.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using Assets.Scripts;
using UnityEngine;
using Zenject;
using Assets.Game.Scripts.Data;
using Assets.Core.HyperEngine.Scripts.UnityObjects;
using Assets.Core.HyperEngine.Scripts.Meta;
using UnityEngine.Purchasing;

public class GameManager : HyperBehaviour<BELBERELConfig>, IGameManager
{
    
    [Inject]
    private IWorldNavigationBarView _worldNavigationBar;

    
    [Inject]
    private IUserModel _userModel;

    [Inject]
    private IGameModel _gameModel;

    [Inject]
    private ILoadingScreenView _loadingScreen;

    [Inject]
    private ITileProgressView _tileProgressView;

    /// <summary>
    /// Raised by ReloadAfterPurchase, after the new subscription flag and IsSubscribeProcessing
    /// have both been saved.
    /// </summary>
    public event Action VipPurchaseCompleted;

    #region Actions

    /// <summary>
    /// Raised once for each star that GrantStars hands out.
    /// </summary>
    public event Action<AtoBDataBase> AnimateStars;

    #endregion

    #region Properties

    public int StarsCollected => _gameModel.UserProgression.StarsCollected;

    #endregion

    /// <summary>
    /// Set in OnHyperAwake, so the most recently awakened instance is the one reachable here.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Lets a resume run the offline-economy sync only when a real pause came before it.
    /// </summary>
    private bool _didPause = false;
    /// <summary>
    /// Callback on Unity Start method
    /// </summary>      
    #region 

    private void Start() {
        // Removed again in OnHyperDestroy, so a destroyed manager no longer gets prizes.
        GameLogic.StarsPrizeReached += OnStarsPrizeReached;
        // Runs only when the IAP manager exists and has finished its check; otherwise the state
        // arrives later through the IsSubscribed event.
        if (IAPManager.instance != null && IAPManager.instance.IsSubscribeChecked)
        {
            // Compares the stored VIP state in the user model with the new result; the boost is
            // reset only when VIP was on and is now off.
            TryToResetBoostCoinsPerMin(IAPManager.instance.IsSubscribedAfterInit);
            _gameModel.UserProgression.IsSubscribed = IAPManager.instance.IsSubscribedAfterInit;
            _gameModel.SaveUserData();
        }

        IAPManager.IsSubscribed += SetSubscription;
        StartGame();
    }
    
    #endregion
    #region Methods

    /// <summary>
    /// Returns early when the value is unchanged, so a repeated event neither saves again nor
    /// raises VipPurchaseCompleted a second time. Otherwise it stores and saves the flag, grants
    /// VIP resources, then marks processing and raises the event.
    /// </summary>
    public void SetSubscription(bool subscribed) {
        if (subscribed == _gameModel.UserProgression.IsSubscribed) { return; }
        IAPManager.instance.IsSubscribedAfterInit = subscribed;
        _gameModel.UserProgression.IsSubscribed = subscribed;
        if (!subscribed) { MonoSingleton<TopPanelView>.instance.ResetBoostCoinsPerMin(); }
        
        

        _gameModel.SaveUserData();
        // Checks the user model's VIP flag, not the subscribed argument, to decide whether
        // resources are added.
        TryToUpgradeGameResources();
        ReloadAfterPurchase();
    }

    private void TryToResetBoostCoinsPerMin(bool isNowSubscribed) {
        if (_userModel.IsVIPSubscribed && !isNowSubscribed) {
            MonoSingleton<TopPanelView>.instance.ResetBoostCoinsPerMin();
        }
    }

    private void TryToUpgradeGameResources() {
        if (!_userModel.IsVIPSubscribed) {
            return;
        }
        MonoSingleton<TopPanelView>.instance.AddVipEnergyPacksInstantly();
        MonoSingleton<TopPanelView>.instance.BoostCoinsPerMin();
    }
    
    private void ReloadAfterPurchase() {
        // Saved before the event is raised, so listeners see the processing flag already
        // persisted.
        _gameModel.UserProgression.IsSubscribeProcessing = true;
        _gameModel.SaveUserData();

        VipPurchaseCompleted?.Invoke();
    }

    /// <summary>
    /// Hides the loading screen and then applies the subscription. If the player was already
    /// subscribed, SetSubscription does nothing, but the UI is still told the purchase succeeded.
    /// </summary>
    public void OnPurchaseCompleted(Product product) {
        _loadingScreen.SetActive(false);
        
        SetSubscription(true);
        MonoSingleton<GameUIManager>.instance.NotifyPurchase(true);
    }
    
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        _loadingScreen.SetActive(false);

        // Logs the store's failure reason; the UI is only told that the purchase did not succeed.
        Debug.LogError($"Purchase failed cause: {reason.ToString()}");
        MonoSingleton<GameUIManager>.instance.NotifyPurchase(false);
    }
    
   
    
    private void StartGame() {
        MonoSingleton<ColorGarden.Tutorial>.instance.InitializeTutorial();
        
        _gameModel.InitializeWorldsPersistence();
        if (MonoSingleton<ColorGarden.Tutorial>.instance.IsInTutorial) {
            // Declared as null first so the lambda can refer to itself and unsubscribe, which
            // limits it to the first MapLoaded after start.
            Action loadTutorial = null;
            loadTutorial = () => {                    
                _worldNavigationBar.SetActive(false);
                // Loads tile (3, 2), then marks the same tile of the last-played map as bought by
                // energy and saves it, before the tutorial starts.
                MonoSingleton<GameLogic>.instance.LoadTile(new Vector2Int(3, 2));
                MonoSingleton<TileManager>.instance.MapLoaded -= loadTutorial;
                var tile = _gameModel.GetTileState(_gameModel.UserProgression.LastMapPlayed, 3, 2);
                tile.IsBoughtByEnergy = true;
                _gameModel.SaveTile(tile);
                MonoSingleton<ColorGarden.Tutorial>.instance.StartTutorial();
            };
            MonoSingleton<TileManager>.instance.MapLoaded += loadTutorial;
        }
    }

    /// <summary>
    /// The block's transform becomes the point the star animations start from.
    /// </summary>
    private void OnStarsPrizeReached(int stars, TileBlockView block) {
        GrantStars(stars, block.transform);
    }

    /// <summary>
    /// With stars = 3 and EarnedStars = 2, data is prepared for star indices 2, 3 and 4, and one
    /// event is raised for each. EarnedStars is not changed here, so every index counts up from the
    /// same base. A value of zero or less raises nothing.
    /// </summary>
    public void GrantStars(int stars, Transform origin)
    {
        for (var i = 0; i < stars; i++)
        {
            var data = _tileProgressView.PrepareDataToAnimate(_gameModel.CurrentLevelState.EarnedStars + i, origin);
            AnimateStars?.Invoke(data);
        }
    }
    
    
    /// <summary>
    /// Uses the first entry whose MapId equals mapId; with no entry it returns 0. The getters below
    /// fall back the same way, with DateTime.MinValue for dates.
    /// </summary>
    public int GetCoinsRVCounter(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        return result?.CoinsRVCounter ?? 0;
    }

    public DateTime GetNextRVCoinsDate(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) => {
            return rv.MapId.Equals(mapId);
        });
        
        return result?.NextCoinsRVDate ?? DateTime.MinValue;
    }
    
    /// <summary>
    /// When the map has no entry yet, one is added with this counter, the other counter at 0 and
    /// both dates at DateTime.MinValue.
    /// </summary>
    public void UpdateCoinsRVCounter(int coinsRVCounter, string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        if (result == null)
        {
            _gameModel.UserProgression.RewardVideoDates.Add(new RewardVideoData
            {
                MapId = mapId,
                CoinsRVCounter = coinsRVCounter,
                EnergyRVCounter = 0,
                NextCoinsRVDate = DateTime.MinValue,
                NextEnergyRVDate = DateTime.MinValue
            });
        }
        else
        {
            result.CoinsRVCounter = coinsRVCounter;
        }
        
        _gameModel.SaveUserData();
    }

    /// <summary>
    /// First resets the coins counter to 0 and saves it, adding an entry if needed, so each new
    /// cooldown starts from a zero count.
    /// </summary>
    public void UpdateNextCoinsRVDate(DateTime nextCoinsRVDate, string mapId)
    {
        ResetCoinsCounter(mapId);
        
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        if (result == null)
        {
            _gameModel.UserProgression.RewardVideoDates.Add(new RewardVideoData
            {
                MapId = mapId,
                CoinsRVCounter = 0,
                EnergyRVCounter = 0,
                NextCoinsRVDate = nextCoinsRVDate,
                NextEnergyRVDate = DateTime.MinValue
            });
        }
        else
        {
            result.NextCoinsRVDate = nextCoinsRVDate;
        }
        
        _gameModel.SaveUserData();
    }

    public int GetEnergyRVCounter(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        return result?.EnergyRVCounter ?? 0;
    }

    public DateTime GetNextRVEnergyDate(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });
        
        return result?.NextEnergyRVDate ?? DateTime.MinValue;
    }
    
    public void UpdateEnergyRVCounter(int energyRVCounter, string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) => {
            return rv.MapId.Equals(mapId);
        });

        if (result == null)
        {
            _gameModel.UserProgression.RewardVideoDates.Add(new RewardVideoData
            {
                MapId = mapId,
                CoinsRVCounter = 0,
                EnergyRVCounter = energyRVCounter,
                NextCoinsRVDate = DateTime.MinValue,
                NextEnergyRVDate = DateTime.MinValue
            });
        }
        else
        {
            result.EnergyRVCounter = energyRVCounter;
        }
        
        _gameModel.SaveUserData();
    }

    /// <summary>
    /// Like the coins version, it zeroes and saves the energy counter before storing the date.
    /// </summary>
    public void UpdateNextEnergyRVDate(DateTime nextEnergyRVDate, string mapId)
    {
        UpdateEnergyRVCounter(0, mapId);
        
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        if (result == null)
        {
            _gameModel.UserProgression.RewardVideoDates.Add(new RewardVideoData
            {
                MapId = mapId,
                CoinsRVCounter = 0,
                EnergyRVCounter = 0,
                NextCoinsRVDate = DateTime.MinValue,
                NextEnergyRVDate = nextEnergyRVDate
            });
        }
        else
        {
            result.NextEnergyRVDate = nextEnergyRVDate;
        }
        _gameModel.SaveUserData();
    }
    
    /// <summary>
    /// True when the map has no entry, its date was never set (DateTime.MinValue), or the local
    /// time DateTime.Now has reached that date.
    /// </summary>
    public bool IsCoinsRVAvailable(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        return result == null || result.NextCoinsRVDate == DateTime.MinValue ||
               result.NextCoinsRVDate <= DateTime.Now;
    }

    public bool IsEnergyRVAvailable(string mapId)
    {
        var result = _gameModel.UserProgression.RewardVideoDates.FirstOrDefault((rv) =>
        {
            return rv.MapId.Equals(mapId);
        });

        return result == null || result.NextEnergyRVDate == DateTime.MinValue ||
               result.NextEnergyRVDate <= DateTime.Now;
    }
    
    /// <summary>
    /// Shown only once, after at least 6 stars: 5 stars gives false, and 6 gives true until
    /// SaveRateUsStatus records that the popup appeared.
    /// </summary>
    public bool NeedToShowRateUsPopup()
    {
        return !_gameModel.UserProgression.RateUsAppeared && _gameModel.UserProgression.StarsCollected >= 6;
    }

    public void SaveRateUsStatus()
    {
        _gameModel.UserProgression.RateUsAppeared = true;
        _gameModel.SaveUserData();
    }
    
    private void ResetCoinsCounter(string mapId) => UpdateCoinsRVCounter(0, mapId);
    
    #region NotifyUser

    public bool GetIsNotifyMe()
    {
        return _gameModel.UserProgression.IsNotifyMe;
    }

    public void UpdateIsNotifyMe(bool isNotify)
    {
        _gameModel.UserProgression.IsNotifyMe = isNotify;
        _gameModel.SaveUserData();
    }

    
    #endregion
    
    #endregion

    #region GameWealth

    public GameWealth GetGameWealth()
    {
        return _gameModel.UserProgression.GameWealth;
    }
    
    public PaidCoins GetPaidCoins()
    {
        return _gameModel.UserProgression.GameWealth.PaidCoins;
    }

    public double GetPaidCoinsAmount()
    {
        return _gameModel.UserProgression.GameWealth.PaidCoins.Amount;
    }

    public double GetCoinsPerMin()
    {
        return _gameModel.UserProgression.GameWealth.PaidCoins.CoinsPerMin;
    }

    #region PaidCoins

    /// <summary>
    /// Does not save by itself; the value is written on the next SaveUserData from another update,
    /// a pause, loss of focus or destroy.
    /// </summary>
    public void SaveLastMapLoaded(string map)
    {
        _gameModel.UserProgression.LastMapPlayed = map;
    }

    public void UpdateLastAccumulationCoinsDate(DateTime lastAccumulationDate)
    {
        _gameModel.UserProgression.GameWealth.PaidCoins.LastAccumulationCoinsDate = lastAccumulationDate;
        _gameModel.SaveUserData();
    }

    public void UpdateCoinsAmount(double amount)
    {
        _gameModel.UserProgression.GameWealth.PaidCoins.Amount = amount;
        _gameModel.SaveUserData();
    }

    /// <summary>
    /// Adds to the stored amount, while UpdateCoinsAmount replaces it.
    /// </summary>
    public void RewardCoinsAmount(double reward)
    {
        _gameModel.UserProgression.GameWealth.PaidCoins.Amount += reward;
        _gameModel.SaveUserData();
    }

    public void UpdateCoinsPerMin(double coinsPerMin)
    {
        _gameModel.UserProgression.GameWealth.PaidCoins.CoinsPerMin = coinsPerMin;
        _gameModel.SaveUserData();
    }
    #endregion

    #region BlockEnergy
    
    public BlockEnergy GetBlockEnergy()
    {
        return _gameModel.UserProgression.GameWealth.BlockEnergy;
    }

    public void UpdateBlockEnergyAmount(int amount, BlockEnergyType blockEnergyType, string triggeredBy, bool spendEnergy = false)
    {
        // Computed before the amount is overwritten. Example: stored 10, new amount 7 and
        // spendEnergy true gives -3. The sign comes only from spendEnergy, so the same change with
        // the flag false reports +3.
        var delta = Math.Abs(_gameModel.UserProgression.GameWealth.BlockEnergy.Amount - amount);
        if (spendEnergy)
        {
            delta = -delta;
        }
        
        _gameModel.UserProgression.GameWealth.BlockEnergy.Amount = amount;
        _gameModel.SaveUserData();

        // Analytics are sent only when a trigger name is given; the amount is saved either way.
        if (triggeredBy != null)
        {
            AnalyticsManager.SendEnergyUpdateEvent(blockEnergyType.ToString(), triggeredBy, delta);
        }
    }

    public void UpdateBlockEnergyTimer(DateTime nextUpdateTime)
    {
        _gameModel.UserProgression.GameWealth.BlockEnergy.UpdateDate = nextUpdateTime;
        _gameModel.SaveUserData();
    }

    #endregion
    
    public void SaveGameWealth(GameWealth gameWealth)
    {
        _gameModel.UserProgression.GameWealth = gameWealth;
        _gameModel.SaveUserData();
    }
    
    
    /// <summary>
    /// Adds StarsHarvestingAmount over every saved tile state, which gives 0 when there are none.
    /// </summary>
    public int GetHarvestingAmout()
    {
        var result = 0;
        
        foreach (var tileState in _gameModel.UserProgression.TilesPersistency.TileEnumerable)
        {
            result += tileState.StarsHarvestingAmount;
        }

        return result;
    }

    #endregion

    private void SendLevelCompletedEvent(TileState state)
    {
    }

    public int GetAllStars() => _gameModel.UserProgression.StarsCollected;

    /// <summary>
    /// Registers the tile state, adds the block's coordinate only if it is not already there, and
    /// records the completed row count. Nothing is saved here until the next SaveUserData.
    /// </summary>
    public void SaveBlockState(TileState state, TileBlockView block, int completedRows)
    {
        _gameModel.UserProgression.TilesPersistency.AddTile(state);
        var coord = block.Coord;

        if (!state.ContainsBlock(coord))
        {
            state.AddBlock(coord);
        }

        state.CompletedHight = completedRows;
    }

    protected override void OnHyperDestroy()
    {
        // Both events are static, so without this a destroyed manager would still be called.
        GameLogic.StarsPrizeReached -= OnStarsPrizeReached;
        IAPManager.IsSubscribed -= SetSubscription;

        if (MonoSingleton<TileManager>.instance != null) { }
    }

    protected override void OnHyperAwake()
    {
        instance = this;
    }

    #region OnDestroy & and onFocusChange

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Runs after the base teardown and writes any progress not yet saved.
        _gameModel.SaveUserData();
    }

    /// <summary>
    /// Saves when the app loses focus.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            _gameModel.SaveUserData();
        }
    }

    /// <summary>
    /// A pause saves and sets the flag; the next resume clears it and syncs the offline economy
    /// once, while a resume without a pause does nothing.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if (!pause)
        {
            if (_didPause)
            {
                _didPause = false;
                MonoSingleton<TopPanelView>.instance.SyncOfflineEconomic();
            }
        }
        else
        {
            _didPause = pause;
            _gameModel.SaveUserData();
        }
    }

    #endregion
}
