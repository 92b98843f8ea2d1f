/*
 * Loads the saved progress once and feeds it to a new UserModel and a new GameModel. Those models,
 * the configs, both stores and the VIP button are bound as fixed instances taken from serialized
 * fields. Three economy-related classes are bound as shared singles created by the container. Each
 * view contract is bound to a component found in the scene hierarchy. The two stores share one
 * contract and are told apart only by their ids.
 */
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Data;
using Game.Scripts.Game;
using Game.Scripts.Model;
using Game.Scripts.UI;
using Game.Scripts.UI.Game;
using Game.Scripts.UI.GameTopPanel;
using ColorGarden.Lobby.Views;
using ColorGarden.TileBuilder;
using Infra.AudioManager;
using Infra.Controllers.Core;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ColorGarden
{
    /// <summary>
    /// Binds the saved progress, the models, the economy controllers and every view of the scene
    /// the game's classes are injected with.
    /// </summary>
    public class GameInstaller : MonoInstaller
    {
        [SerializeField] private GameResourcesConfig _gameResourcesConfig;
        [SerializeField] private VipSubscriptionConfig _vipSubscriptionConfig;
        [SerializeField] private PurchaseStoreUI _purchaseStore;
        [SerializeField] private PurchaseStoreUI _purchaseVipStore;
        [SerializeField] private Button _vipButton;

        public override void InstallBindings()
        {
            // Progress is loaded while bindings are made, so both models hold data before anything
            // is injected.
            var playerProgress = PlayerProgression.LoadPlayerProgress();
            var userModel = new UserModel();
            userModel.SetUserData(playerProgress);
            var gameModel = new GameModel();
            gameModel.SetUserData(playerProgress);

            Container.Bind<IUserModel>().FromInstance(userModel);
            Container.Bind<IGameModel>().FromInstance(gameModel);
            Container.Bind<GameResourcesConfig>().FromInstance(_gameResourcesConfig);
            Container.Bind<VipSubscriptionConfig>().FromInstance(_vipSubscriptionConfig);
            // AsSingle makes the container create one instance of each class and share it with
            // every class that asks for it.
            Container.Bind<ControllerFactory>().AsSingle();
            Container.Bind<EconomyController>().AsSingle();
            Container.Bind<OfflineGameWealthEconomyController>().AsSingle();
            // Both stores are bound under the same contract, so anything injecting a store must
            // name the id, "PurchaseStore" or "PurchaseVIPStore".
            Container.Bind<IPurchaseStoreUI>().WithId("PurchaseStore").FromInstance(_purchaseStore);
            Container.Bind<IPurchaseStoreUI>().WithId("PurchaseVIPStore").FromInstance(_purchaseVipStore);
            Container.Bind<Button>().WithId("VipButton").FromInstance(_vipButton);

            BindView<IGameManager, GameManager>();
            BindView<ITopPanelView, TopPanelView>();
            BindView<IWorldNavigationBarView, WorldNavigationBar>();
            BindView<ILoadingScreenView, LoadingScreenView>();
            BindView<ITileProgressView, TileProgressView>();
            BindView<IBlockBoxView, BlockBoxView>();
            BindView<ICoinsView, CoinsView>();
            BindView<IBottomPanelView, BottomPanelView>();
            BindView<ITileBackButtonView, TileBackButtonView>();
            // One view type can back several contracts. TileBackButtonView serves two interfaces,
            // and BlockSelector is bound to its own class as well, since BlockManager injects it
            // by class.
            BindView<ITileBackButtonTutorial, TileBackButtonView>();
            BindView<IBlockSelectorTutorial, BlockSelector>();
            BindView<BlockSelector, BlockSelector>();
            BindView<IGalleryView, GalleryUI>();
            BindView<ISettingsPopup, SettingsPopup>();
            BindView<IRateGameView, RateGameView>();
            BindView<IDebugPanelView, DebugPanel>();
            BindView<IViewAudioManager, ViewAudioManager>();
        }

        private void BindView<TContract, TView>() where TView : MonoBehaviour, TContract
        {
            // The view is not created by the container. A component of type TView must already
            // exist in the scene's hierarchy to be bound.
            Container.Bind<TContract>().To<TView>().FromComponentInHierarchy().AsSingle();
        }
    }
}
