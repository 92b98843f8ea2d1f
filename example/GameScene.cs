// The host's part of the game scene: the objects a scene file would hold, their serialized references and configs.
using System.Collections.Generic;
using Assets.Core.HyperEngine.Scripts.Engine.Localization;
using Assets.Scripts;
using ColorGarden;
using ColorGarden.JsonBuilder;
using ColorGarden.Lobby.Views;
using ColorGarden.TileBuilder;
using Game.ElroTec.Scripts.Common;
using Game.ElroTec.Scripts.EtoE2Migration;
using Game.Scripts.Data;
using Game.Scripts.Game;
using Game.Scripts.Game.Popups;
using Game.Scripts.UI;
using Game.Scripts.UI.Game;
using Game.Scripts.UI.GameTopPanel;
using Infra.AtoB;
using Infra.AudioManager;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Zenject;

namespace Example
{
    public static class GameScene
    {
        /// <summary>
        /// Each pair names a private item field on PurchaseStoreUI and the product id that item
        /// sells. Store builds one item per pair, and the VIP store adds ".vip" to each id.
        /// </summary>
        private static readonly (string Field, string ProductId)[] StoreItems =
        {
            ("_smallCoinsPackage", PurchasePackages.SMALL_COINS_ID),
            ("_mediumCoinsPackage", PurchasePackages.MEDIUM_COINS_ID),
            ("_largeCoinsPackage", PurchasePackages.LARGE_COINS_ID),
            ("_smallPacksPackage", PurchasePackages.SMALL_PACKS_ID),
            ("_mediumPacksPackage", PurchasePackages.MEDIUM_PACKS_ID),
            ("_largePacksPackage", PurchasePackages.LARGE_PACKS_ID)
        };

        /// <summary>
        /// Used by the VIP popup's subscribe button and by both stores' VIP and subscription
        /// buttons, whatever the store's isVip flag.
        /// </summary>
        public const string VipProductId = "colorgarden.vip";

        /// <summary>
        /// Starts the game as Unity would: the start-up methods, then the scene, injected before Awake.
        /// </summary>
        public static void Start(string persistentDataPath)
        {
            EngineHost.Reset();
            // The path is set before any start-up method runs, so those methods and the scene both
            // use the given folder.
            Application.persistentDataPath = persistentDataPath;
            // Every type in GameManager's assembly is scanned. Methods run in the order reflection
            // returns them.
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
            {
                foreach (var method in type.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
                {
                    // Only static methods that carry the attribute themselves are picked up.
                    if (method.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                    {
                        // The methods are invoked with no target and no arguments. A marked method
                        // that takes parameters would throw TargetParameterCountException and end
                        // Start.
                        method.Invoke(null, null);
                    }
                }
            }

            // Build is passed to the host as a callback, so the scene objects are created during
            // the host's scene load, after every start-up method has run.
            EngineHost.LoadScene(Build);
        }

        /// <summary>
        /// Creates every object of the scene and fills private serialized fields through
        /// EngineHost.SetField. Each field name string must match a field of the target type
        /// exactly. The configs and BlocksLib are made first because several later components are
        /// given the same instances.
        /// </summary>
        public static void Build()
        {
            // Each config is created once and passed to the installer, the top panel and both
            // stores, so all of them share one object.
            var gameResourcesConfig = ScriptableObject.CreateInstance<GameResourcesConfig>();
            var vipSubscriptionConfig = ScriptableObject.CreateInstance<VipSubscriptionConfig>();
            var blocksLib = ScriptableObject.CreateInstance<BlocksLib>();
            blocksLib.name = "BlocksLib";
            // FromJson must be assigned before DeserializeFromJson, which reads it. The same
            // library is later given to BlockManager and JsonBlocksBuilder.
            blocksLib.FromJson = Text("Blocks");
            blocksLib.DeserializeFromJson();
            var prefabs = new GameObject("Prefabs");
            // An inactive parent keeps every template placed under it inactive in the hierarchy.
            // Find therefore ranks templates below active copies, and PrintScreen skips them.
            prefabs.SetActive(false);

            new GameObject("Main Camera").AddComponent<Camera>();
            var localization = Add<LocalizationManager>("Localization");
            // Each language's text comes from a Resources text asset named after it.
            localization.EN = Text("EN");
            localization.CN = Text("CN");
            Add<StartupManager>("Startup");
            var iapManager = Add<IAPManager>("IAPManager");
            Add<TestingIAP>("TestingIAP").manager = iapManager;

            var installer = Add<GameInstaller>("Installer");
            // Registering the installer with SceneContext makes its InstallBindings part of the
            // scene's injection. Its serialized fields are filled by later lines, including the
            // VIP button and both stores.
            Add<SceneContext>("SceneContext").Installers.Add(installer);
            EngineHost.SetField(installer, "_gameResourcesConfig", gameResourcesConfig);
            EngineHost.SetField(installer, "_vipSubscriptionConfig", vipSubscriptionConfig);

            var gameLogic = Add<GameLogic>("GameLogic");
            gameLogic._gameData = Text("GameData");
            // Each world's id is also the name of its JSON asset, so "World1" loads the asset
            // "World1".
            gameLogic.WorldsAccess = new[] { World("World1"), World("World2") };
            var gameManager = Add<GameManager>("GameManager");
            Add<AtoBAnimator>("AtoBAnimator");
            Add<PopupManager>("PopupManager");
            var audioManager = Add<ViewAudioManager>("Audio");
            // Each clip holds one sample on one channel at 44100 Hz and is not streamed. They
            // exist so the audio manager can find clips by these names.
            EngineHost.SetField(audioManager, "_clips", new List<AudioClip>
            {
                AudioClip.Create(ClassicAudioNames.ButtonClicked, 1, 1, 44100, false),
                AudioClip.Create("PopupOpen", 1, 1, 44100, false),
                AudioClip.Create("PopupClose", 1, 1, 44100, false)
            });

            var garden = Add<Panner>("Garden");
            // The fitter's GameObject also receives the TileManager, so both components share the
            // Map object under Garden.
            var map = Add<TileToScreenFitter>("Map", garden.transform).gameObject;
            var tileManager = map.AddComponent<TileManager>();
            // The tile template lives under the inactive Prefabs object.
            EngineHost.SetField(tileManager, "_tilePrefab", Add<TileView>("Tile", prefabs.transform));
            var blockManager = Add<BlockManager>("BlockManager", garden.transform);
            EngineHost.SetField(blockManager, "_blocksLib", blocksLib);
            EngineHost.SetField(blockManager, "_blockPrefab", Add<TileBlockView>("Block", prefabs.transform));
            var blockSelector = Add<BlockSelector>("BlockSelector");
            EngineHost.SetField(blockSelector, "_buttonPrefab", Add<BlockButton>("BlockButton", prefabs.transform));

            var topPanel = Add<TopPanelView>("TopPanel");
            // Gets the same config instances as the installer.
            EngineHost.SetField(topPanel, "_gameResourcesConfig", gameResourcesConfig);
            EngineHost.SetField(topPanel, "_vipSubscriptionConfig", vipSubscriptionConfig);
            var coins = Add<CoinsView>("Coins", topPanel.transform);
            // Add<Transform> returns the object's own transform, so this is a bare child object
            // used only as a container for the collect controls.
            var collectState = Add<Transform>("collectState", coins.transform).gameObject;
            EngineHost.SetField(coins, "_collectState", collectState);
            EngineHost.SetField(coins, "_collectButton", Add<Button>("collectButton", collectState.transform));
            EngineHost.SetField(coins, "_readyToCollectCoinsAmount", Add<TextMeshProUGUI>("readyToCollectCoinsAmount", collectState.transform));
            Add<BlockBoxView>("BlockBox", topPanel.transform);
            var worldNavigationBar = Add<WorldNavigationBar>("WorldNavigationBar");
            var galleryCheckpoint = new GameObject("GalleryCheckpoint");
            // Only the transform of this empty object is used, as a point 800 units below the
            // origin.
            galleryCheckpoint.transform.position = new Vector3(0, -800);
            EngineHost.SetField(worldNavigationBar, "_checkpoint", galleryCheckpoint.transform);

            var bottomPanel = Add<BottomPanelView>("BottomPanel");
            var lobbyButtons = Add<LobbyButtons>("LobbyButtons", bottomPanel.transform);
            var galleryButton = Add<Button>("GalleryButton", lobbyButtons.transform);
            EngineHost.SetField(lobbyButtons, "_collectionButton", galleryButton);
            // The label's LocalizedText uses the key "gallery".
            Add<TextAdapter>("Label", galleryButton.transform).gameObject.AddComponent<LocalizedText>().key = "gallery";
            EngineHost.SetField(lobbyButtons, "_settingsButton", Add<Button>("SettingsButton", lobbyButtons.transform));
            var storeButton = Add<Button>("StoreButton", lobbyButtons.transform);
            // Breather with UntilClicked set to true is added to the store button only.
            storeButton.gameObject.AddComponent<Breather>().UntilClicked = true;
            EngineHost.SetField(lobbyButtons, "_storeButton", storeButton);
            // The VIP button sits among the lobby buttons, but its reference goes to the
            // installer, which binds it under the id "VipButton".
            EngineHost.SetField(installer, "_vipButton", Add<Button>("VipButton", lobbyButtons.transform));
            EngineHost.SetField(bottomPanel, "_lobbyButtons", lobbyButtons);
            // The bottom panel gets the LobbyButtons component and also the gallery button's
            // transform.
            EngineHost.SetField(bottomPanel, "_galleryButton", galleryButton.transform);

            // Views created with active false are hidden at start.
            var backButton = Add<TileBackButtonView>("BackButton", null, false);
            // The Button sits on the back button view's own object.
            EngineHost.SetField(backButton, "_button", backButton.gameObject.AddComponent<Button>());
            Add<TileProgressView>("TileProgress", null, false);
            Add<LoadingScreenView>("LoadingScreen", null, false);
            Add<MainUI>("MainUI");
            Add<Tutorial>("Tutorial");

            var gallery = Add<GalleryUI>("Gallery", null, false);
            EngineHost.SetField(gallery, "_tileButtonPrefab", Add<Button>("GalleryTileButton", prefabs.transform));
            var settings = Add<SettingsPopup>("Settings", null, false);
            // The sprites carry only names, which PrintScreen prints in brackets when an image
            // shows one.
            EngineHost.SetField(settings, "_soundBtnStates", new List<Sprite> { new Sprite { name = "SoundOff" }, new Sprite { name = "SoundOn" } });
            var rateUs = Add<RateGameView>("RateUs", null, false);
            EngineHost.SetField(rateUs, "_storePageURL", "market://details?id=colorgarden");
            var debugPanel = Add<DebugPanel>("DebugPanel");
            // The panel's content starts inactive, while the DebugPanel object itself is active.
            EngineHost.SetField(debugPanel, "_panel", Add<Transform>("Panel", debugPanel.transform, false).gameObject);

            // Both stores come from one helper. The second one sells the ".vip" product variants
            // and fills the installer's VIP store field.
            Store(installer, "Store", false, vipSubscriptionConfig, gameManager);
            Store(installer, "VipStore", true, vipSubscriptionConfig, gameManager);
            var gameUI = Add<GameUIManager>("GameUI");
            EngineHost.SetField(gameUI, "_tilePopup", Add<TilePopup>("TilePopup", null, false));
            var vipPopup = Add<VipPopup>("VipPopup", null, false);
            // The subscribe button reports to GameManager's purchase handlers, not to a store's.
            BuyButton(vipPopup.transform, "SubscribeButton", VipProductId, gameManager.OnPurchaseCompleted, gameManager.OnPurchaseFailed);
            EngineHost.SetField(gameUI, "_vipPopup", vipPopup);
            EngineHost.SetField(gameUI, "_mapUnlockPopup", Add<MessagePopup>("MapUnlockPopup", null, false));
            var purchaseNotice = Add<MessagePopup>("PurchaseNotice", null, false);
            // Only the purchase notice gets ScaleAppearance. The map unlock popup is a plain
            // MessagePopup.
            purchaseNotice.gameObject.AddComponent<ScaleAppearance>();
            EngineHost.SetField(gameUI, "_purchaseNotice", purchaseNotice);

            var photoshootHelper = Add<PhotoshootHelper>("Photoshoot");
            EngineHost.SetField(photoshootHelper, "_camera", Camera.main);
            var jsonBlocksBuilder = Add<JsonBlocksBuilder>("JsonBlocksBuilder");
            jsonBlocksBuilder._mapToBuild = Text("World1");
            // The builder gets the first world's map asset and the same block library as
            // BlockManager.
            jsonBlocksBuilder._blocksLib = blocksLib;
        }

        /// <summary>
        /// Builds an inactive PurchaseStoreUI with one child item per StoreItems entry, each with
        /// its own buy button, plus two VIP buttons. Each created part is stored in the store's
        /// matching field, and the store is finally given to the installer.
        /// </summary>
        private static void Store(GameInstaller installer, string name, bool isVip, VipSubscriptionConfig vipSubscriptionConfig, GameManager gameManager)
        {
            var store = Add<PurchaseStoreUI>(name, null, false);
            EngineHost.SetField(store, "_vipSubscriptionConfig", vipSubscriptionConfig);
            EngineHost.SetField(store, "_viewAudioLink", store.gameObject.AddComponent<ViewAudioLink>());
            foreach (var (field, productId) in StoreItems)
            {
                // The object name drops the leading underscore, capitalises the next letter and
                // removes "Package". For example, "_smallCoinsPackage" becomes "SmallCoins".
                var item = Add<PurchaseStoreItem>(field.Substring(1, 1).ToUpper() + field.Substring(2).Replace("Package", ""), store.transform);
                EngineHost.SetField(store, field, item);
                // Item purchases report to this store's own handlers. With isVip, a product id
                // gains the ".vip" suffix.
                BuyButton(item.transform, "BuyButton", isVip ? productId + ".vip" : productId, store.OnPurchaseCompleted, store.OnPurchaseFailed);
            }

            // Each outer button calls the store's handler when clicked. Its child "BuyButton" buys
            // VipProductId through GameManager, and it is this inner buy button, not the outer
            // one, that goes into the store field.
            foreach (var (field, handler) in new (string, UnityEngine.Events.UnityAction)[] { ("_vipButton", store.OnVIPButtonPressed), ("_subcriptionButton", store.OnSubscriptionButtonPressed) })
            {
                // The object is named after the field without its underscore, for example
                // "vipButton".
                var button = Add<Button>(field.Substring(1), store.transform);
                button.onClick.AddListener(handler);
                EngineHost.SetField(store, field, BuyButton(button.transform, "BuyButton", VipProductId, gameManager.OnPurchaseCompleted, gameManager.OnPurchaseFailed));
            }

            // The flag decides which of the installer's two store fields receives this store.
            EngineHost.SetField(installer, isVip ? "_purchaseVipStore" : "_purchaseStore", store);
        }

        /// <summary>
        /// Creates a Button child named name, with an IAPButton set to the product and listening to
        /// the given handlers. ProcessingPurchaseButton is added last, and the Button is returned
        /// so callers can store it in a field.
        /// </summary>
        private static Button BuyButton(Transform parent, string name, string productId,
            UnityEngine.Events.UnityAction<Product> onCompleted,
            UnityEngine.Events.UnityAction<Product, PurchaseFailureReason> onFailed)
        {
            var button = Add<Button>(name, parent);
            var iapButton = button.gameObject.AddComponent<IAPButton>();
            iapButton.productId = productId;
            iapButton.onPurchaseComplete.AddListener(onCompleted);
            iapButton.onPurchaseFailed.AddListener(onFailed);
            button.gameObject.AddComponent<ProcessingPurchaseButton>();
            return button;
        }

        private static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            var gameObject = new GameObject(name);
            // A null parent leaves the object at the scene root.
            gameObject.transform.SetParent(parent);
            // The active flag is set before the component is added, so on an inactive object Awake
            // waits until the object becomes active.
            gameObject.SetActive(active);
            // Every GameObject already has a Transform and one cannot be added, so a request for
            // Transform returns the existing one.
            return typeof(T) == typeof(Transform) ? (T) (Component) gameObject.transform : gameObject.AddComponent<T>();
        }

        private static TextAsset Text(string name)
        {
            // Returns null when no TextAsset of that name exists under a Resources folder.
            return Resources.Load<TextAsset>(name);
        }

        private static GameLogic.WorldAccess World(string id)
        {
            // The id also names the world's JSON asset.
            return new GameLogic.WorldAccess { Id = id, JsonAsset = Text(id) };
        }
    }
}
