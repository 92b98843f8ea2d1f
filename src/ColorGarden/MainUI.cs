/*
 * Scene singleton that exposes the tutorial blocker and opens the purchase store. When the
 * injected user model reports a VIP subscription at the time of the call, it opens the VIP store
 * instead.
 */
using Zenject;

namespace ColorGarden
{
    public class MainUI : MonoSingleton<MainUI>
    {
        public TutorialScreenBlocker TutorialBlocker;
        
        [Inject(Id = "PurchaseStore")]
        private IPurchaseStoreUI _purchaseStore;

        [Inject(Id = "PurchaseVIPStore")]
        private IPurchaseStoreUI _purchaseVipStore;

        [Inject]
        private Game.Scripts.Model.IUserModel _userModel;

        private IPurchaseStoreUI PurchaseStore => _userModel.IsVIPSubscribed ? _purchaseVipStore : _purchaseStore;

        protected override void InternalInit()
        {
        }

        protected override void InternalOnDestroy()
        {
        }

        public void OpenStore(string triggeredBy)
        {
            PurchaseStore.Open(triggeredBy);
        }
    }
}
