/*
 * Runs the in-app purchase store popup. Open records what triggered it, fills the VIP benefit
 * labels and package amounts from the last unlocked map's product prices, shows the panel and
 * sends an analytics open event. Amounts and rewards are looked up by product id, and VIP
 * subscribers see the ".vip" ids. On a completed purchase the id decides whether coins or pack
 * energy are granted, Purchased is raised and the store closes; a failed purchase only closes it.
 * On iPhone, the VIP and subscription buttons close the store and raise VipPopupShown instead.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Game.Scripts.Model;
using Infra.AudioManager;
using UnityEngine;
using UnityEngine.Purchasing;
using Zenject;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Game.ElroTec.Scripts.Common;

namespace ColorGarden
{
    public class PurchaseStoreUI : MonoBehaviour, IPurchaseStoreUI, IViewAudioRequester,Game.Scripts.UI.GameTopPanel.IVipPopupEvent
    {
        /// <summary>
        /// Supplies the VIP flag that picks between regular and ".vip" product ids and sets the
        /// store type sent to analytics.
        /// </summary>
        [Inject] private IUserModel _userModel;
        
        private const string VIP_INSTANT_FORMAT = "{0} PACKS INSTANTLY";
        private const string PACKS_PER_DAY_FORMAT = "{0}% More packs per day";
        private const string COINS_PER_MIN_BOOST = "{0}% More coins per hour";
        private const string VIP_DECRIPTION_FORMAT = "{0}% More packs per day | unlock all vip scenery | {1}% More coins per hour | up to {2}% more on each store purchase | remove all ads";
        private const string COINS_AMOUNT_FORMAT = "{0}";
        private const string PACKS_AMOUNT_FORMAT = "{0}";
        
        [SerializeField] private TextMeshProUGUI _vipPacksInstantLable;
        [SerializeField] private TextMeshProUGUI _packsPerDayLabel;
        [SerializeField] private TextMeshProUGUI _coinsPerMinBoostLabel;

        [SerializeField] private Button _vipButton;
        [SerializeField] private Button _subcriptionButton;
        [SerializeField] private Button _closeButton;
        
        [SerializeField] private VipSubscriptionConfig _vipSubscriptionConfig;

        [SerializeField] private PurchaseStoreItem _smallCoinsPackage;
        [SerializeField] private PurchaseStoreItem _mediumCoinsPackage;
        [SerializeField] private PurchaseStoreItem _largeCoinsPackage;
        
        [SerializeField] private PurchaseStoreItem _smallPacksPackage;
        [SerializeField] private PurchaseStoreItem _mediumPacksPackage;
        [SerializeField] private PurchaseStoreItem _largePacksPackage;

        [SerializeField] private ViewAudioLink _viewAudioLink;
        [Inject] private IWorldNavigationBarView _worldNavigationBarView;
        [Inject] private ILoadingScreenView _loadingScreen;
        /// <summary>
        /// Taken from the GameLogic singleton in Setup. Purchase handling reads it, so Setup must
        /// have run first, which Open ensures.
        /// </summary>
        private GameModel _gameModel;

        public event Action Closed;
        public event Action<RewardType, long> Purchased;
        public event Action<string> VipPopupShown;
        /// <summary>
        /// Kept from Open so the close analytics event reports the same trigger.
        /// </summary>
        private string _triggeredBy;
        public IViewAudioManager ViewAudioManager
        {
            set
            {
                _viewAudioLink.ViewAudioManager = value;
            }
        }

        private void Awake()
        {
            // Close is wired here, so invoking this button's onClick from elsewhere runs the full
            // close path, including analytics and the Closed event.
            _closeButton.onClick.AddListener(Close);
        }

        public void Setup()
        {
            _gameModel = MonoSingleton<GameLogic>.instance.GameModel;
            // Shares the current map's price list with analytics before anything is shown.
            AnalyticsManager.CurrentProductPrices = _gameModel.LastUnlockedMapData.ProductPrices;
            if (_vipPacksInstantLable != null)
            {
                _vipPacksInstantLable.text = String.Format(VIP_INSTANT_FORMAT,
                    _vipSubscriptionConfig.EnergyInstantly);
            }
            if (_packsPerDayLabel != null)
            {
                 // Turns a multiplier into a percentage gain; for example 1.5 gives 1.5 × 100 −
                 // 100 = 50, shown as "50% More packs per day".
                 _packsPerDayLabel.text = String.Format(PACKS_PER_DAY_FORMAT,
                  (_vipSubscriptionConfig.VipEnergyPerDurationMultiplier * 100 - 100) );
            }
            if (_coinsPerMinBoostLabel != null)
            {
                // Rounds before subtracting so float error does not appear in the label; 1.25
                // gives 125 − 100 = 25.
                _coinsPerMinBoostLabel.text = String.Format(COINS_PER_MIN_BOOST,
                   (Mathf.Round(_vipSubscriptionConfig.BoostCoinsPerMinMultiplier * 100f) - 100f) );
            }

            // Each package shows the reward of the id that matches the user's VIP state, with
            // group separators; for example 12000 shows as "12,000" in cultures that group with
            // commas.
            _smallCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.coins.small.vip" : "colorgarden.coins.small")).ProductReward.ToString("N0")));
            _mediumCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.coins.medium.vip" : "colorgarden.coins.medium")).ProductReward.ToString("N0")));
            _largeCoinsPackage.SetAmount(string.Format(COINS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.coins.large.vip" : "colorgarden.coins.large")).ProductReward.ToString("N0")));

            _smallPacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.packs.small.vip" : "colorgarden.packs.small")).ProductReward.ToString("N0")));
            _mediumPacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.packs.medium.vip" : "colorgarden.packs.medium")).ProductReward.ToString("N0")));
            _largePacksPackage.SetAmount(string.Format(PACKS_AMOUNT_FORMAT, _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                                p.ProducId == ( _userModel.IsVIPSubscribed ? "colorgarden.packs.large.vip" : "colorgarden.packs.large")).ProductReward.ToString("N0")));
        }

        public void OnVIPButtonPressed()
        {
            // The click reaches the serialized button's own handlers only when no redirect
            // happened.
            if (!HandleRedirectToVIPPopup())
            {
                if(_vipButton != null)
                {
                    _vipButton.onClick.Invoke();
                }
            }
        }
        public void OnSubscriptionButtonPressed()
        {
            if (!HandleRedirectToVIPPopup())
            {
                if (_subcriptionButton != null)
                {
                    _subcriptionButton.onClick.Invoke();
                }
            }
        }

        private bool HandleRedirectToVIPPopup()
        {
            // On iPhone only, the store closes through its close button and then the VIP popup
            // event is raised with "PurchaseShop" as the source. Returning true tells the caller
            // the click was consumed.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                _closeButton.onClick.Invoke();
                VipPopupShown?.Invoke("PurchaseShop");
                return true;
            }

            return false;
        }

        public void OnPurchaseCompleted(Product product)
        {
            // Hides the loading screen and notifies the UI manager before the switch, so both
            // happen even for an unknown product id.
            _loadingScreen.SetActive(false);
            MonoSingleton<GameUIManager>.instance.NotifyPurchase(true);
            // VIP and regular ids share a branch, but the reward comes from the price entry of the
            // exact id bought, so the two can differ.
            switch (product.definition.id)
            {
                case "colorgarden.coins.small.vip":
                case "colorgarden.coins.small":
                case "colorgarden.coins.medium.vip":
                case "colorgarden.coins.medium":
                case "colorgarden.coins.large.vip":
                case "colorgarden.coins.large":
                    var amount = _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                        p.ProducId == product.definition.id).ProductReward;
                    AddCoins(amount);
                    Purchased?.Invoke(RewardType.Coins, amount);
                    break;
                case "colorgarden.packs.small.vip":
                case "colorgarden.packs.small":
                case "colorgarden.packs.medium.vip":
                case "colorgarden.packs.medium":
                case "colorgarden.packs.large.vip":
                case "colorgarden.packs.large":
                     amount = _gameModel.LastUnlockedMapData.ProductPrices.FirstOrDefault(p =>
                        p.ProducId == product.definition.id).ProductReward;
                    AddEnergy(amount);
                    Purchased?.Invoke(RewardType.Energy, amount);
                    break;
                default:
                    Debug.LogError("Did not find product with id " + product.definition.id);
                    break;
            }


            // The gallery is rebuilt only when it is the current view.
            if (_worldNavigationBarView.IsGallery)
            {
                MonoSingleton<GalleryUI>.instance.UpdateGallery();
            }

            Close();
        }

        private void AddCoins(long amount)
        {
            // Adds the reward directly to the paid-coins balance.
            GameManager.instance.GetPaidCoins().Amount += amount;
        }

        private void AddEnergy(long amount)
        {
            // Sets block energy to its current amount plus the reward, tagged as Free energy with
            // a purchase source label.
            GameManager.instance.UpdateBlockEnergyAmount(
                GameManager.instance.GetBlockEnergy().Amount + (int) amount,
                Assets.Core.HyperEngine.Scripts.Meta.BlockEnergyType.Free, "Purchase/PurchaseStore/Package");
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            // Same cleanup as on success, except the UI manager gets false, the reason is logged
            // and no reward is granted.
            _loadingScreen.SetActive(false);
            MonoSingleton<GameUIManager>.instance.NotifyPurchase(false);
            Debug.LogError("Failed purchase for reason : " + reason.ToString());
            Close();
        }

        public void Open(string triggeredBy)
        {
            // Order matters: the trigger is stored before Setup, and the labels are filled before
            // the panel becomes visible.
            _triggeredBy = triggeredBy;
            Setup();
            gameObject.SetActive(true);
            
            AnalyticsManager.SendPurchaseStorePopupEvent(AnalyticsPurchaseStorePopupAction.Open,
                _userModel.IsVIPSubscribed ? PurchaseStoreType.VipStore : PurchaseStoreType.RegularStore, triggeredBy);
        }

        public void Close()
        {
            gameObject.SetActive(false);
            // Store type is read again here, so if VIP status changed while the store was open,
            // the close event reports the new type.
            AnalyticsManager.SendPurchaseStorePopupEvent(AnalyticsPurchaseStorePopupAction.Close,
                _userModel.IsVIPSubscribed ? PurchaseStoreType.VipStore : PurchaseStoreType.RegularStore, _triggeredBy);
            Closed?.Invoke();
        }
    }
}
