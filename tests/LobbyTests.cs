/*
 * Tests the lobby screen and many small views and helpers of the game. Most tests start the full
 * game through StartLobby, click buttons by scene path, and check what opened. They also check
 * what the engine recorded: sounds played, animator triggers, opened URLs, haptic triggers and
 * vibrations. The rest build a single component in its own loaded scene with Make, set its fields,
 * step frames, and read the transform, colour or text it produced. Global settings such as screen
 * size, system language or platform are put back in finally blocks.
 */
using System.IO;
using System.Linq;
using System.Net;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts.UI;
using Example;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Game.CustomViews;
using Game.Scripts.UI;
using Game.Scripts.UI.GameTopPanel;
using StbImageSharp;
using TMPro;
using ToolShed.Android.OS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ColorGarden.Tests
{
    public class LobbyTests : GameTest
    {
        /// <summary>
        /// The first, one-frame start creates saved progress; clearing FirstLaunch makes the second
        /// start open the lobby as for a returning player.
        /// </summary>
        private void StartLobby()
        {
            StartGame(1);
            PlayerProgression.FirstLaunch = false;
            StartGame();
        }

        private static T Make<T>() where T : Component
        {
            T component = null;
            // The component is made inside a scene load so its object belongs to a loaded scene.
            // It is read after LoadScene returns, when the callback has set it.
            EngineHost.LoadScene(() => component = new GameObject(typeof(T).Name).AddComponent<T>());
            return component;
        }

        private static string Sprite(string path) => Find(path).GetComponent<Image>().sprite.name;

        [Theory]
        [InlineData("GalleryButton", "Gallery")]
        [InlineData("SettingsButton", "Settings")]
        [InlineData("StoreButton", "Store")]
        [InlineData("VipButton", "VipPopup")]
        public void LobbyButtonOpensItsScreenWithAClickSound(string button, string screen)
        {
            StartLobby();
            Click(button);

            Assert.True(Find(screen).activeInHierarchy);
            // Played must hold exactly the one click sound.
            Assert.Equal(new[] { "ButtonClicked" }, AudioSource.Played);
        }

        [Fact]
        public void GalleryShowsTheWorldsTilesAndOpensTheChosenTile()
        {
            StartLobby();
            Click("GalleryButton");
            Click("Gallery/closeButton");
            // Closing the gallery turns the bar's gallery mode off. Opening it again shows 12
            // tiles, and choosing GalleryTile_3_1 closes the gallery and opens the tile popup.
            Assert.False(Scene<WorldNavigationBar>().IsGallery);
            Click("GalleryButton");

            Assert.True(Scene<WorldNavigationBar>().IsGallery);
            Assert.Equal(12, EngineHost.AllGameObjects.Count(o => o.name.StartsWith("GalleryTile_") && o.activeInHierarchy));
            Click("GalleryTile_3_1");
            Assert.False(Find("Gallery").activeSelf);
            Assert.False(Scene<WorldNavigationBar>().IsGallery);
            Assert.True(Find("TilePopup").activeSelf);
        }

        [Fact]
        public void LobbyButtonsHideInATileAndShowOnTheWorldScreen()
        {
            StartLobby();
            // The list is held by reference, so triggers fired by the later clicks appear in it.
            var triggers = Find("BottomPanel/animator").GetComponent<Animator>().Triggers;
            Click("Tile_0_0");
            Click("TilePopup/spendButton");
            Assert.Equal(new[] { "Hide" }, triggers);
            Click("BackButton");
            Assert.Equal(new[] { "Hide", "Show" }, triggers);
        }

        [Fact]
        public void SoundButtonTurnsSoundOffAndTheNextStartKeepsIt()
        {
            StartLobby();
            Click("SettingsButton");
            Assert.Equal("SoundOn", Sprite("soundButtonImage"));
            Click("soundButton");
            // Turning sound off sets AudioListener.volume to 0 and swaps the sprite; a restart in
            // the same folder reads the setting back.
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("SoundOff", Sprite("soundButtonImage"));
            Click("exitButton");
            Assert.False(Scene<SettingsPopup>().IsActive);

            StartGame();
            Assert.Equal(0f, AudioListener.volume);
            Click("SettingsButton");
            Assert.Equal("SoundOff", Sprite("soundButtonImage"));
        }

        [Theory]
        [InlineData("rateButton", 1)]
        [InlineData("closeButton", 0)]
        public void RateUsFromSettingsPlaysItsSoundsAndOpensTheStorePageOnRate(string button, int urls)
        {
            StartLobby();
            Click("SettingsButton");
            // Sounds from opening settings are dropped so only the rate-us flow's sounds are
            // compared.
            AudioSource.Played.Clear();
            Click("rateUsButton");
            Assert.False(Scene<SettingsPopup>().IsActive);
            Assert.True(Find("RateUs").activeSelf);
            Click("RateUs/" + button);

            Assert.False(Find("RateUs").activeSelf);
            // Rating opens the store page once and adds a click sound between the open and close
            // sounds; closing opens nothing.
            Assert.Equal(Enumerable.Repeat("market://details?id=colorgarden", urls), Application.OpenedUrls);
            Assert.Equal(new[] { "PopupOpen" }.Concat(Enumerable.Repeat("ButtonClicked", urls)).Append("PopupClose"), AudioSource.Played);
        }

        [Fact]
        public void RateUsAsksOnceAfterSixStarsUnlessForced()
        {
            StartLobby();
            var rateUs = Scene<RateGameView>();
            // Below six collected stars nothing shows. At six the popup opens, after it is closed
            // it stays hidden, and only a forced call brings it back.
            rateUs.TriggerRating(false);
            Assert.False(rateUs.gameObject.activeSelf);
            PlayerProgression.Data.StarsCollected = 6;
            rateUs.TriggerRating(false);
            Assert.True(rateUs.gameObject.activeSelf);
            Click("RateUs/closeButton");
            rateUs.TriggerRating(false);
            Assert.False(rateUs.gameObject.activeSelf);
            rateUs.TriggerRating(true);
            Assert.True(rateUs.gameObject.activeSelf);
        }

        [Fact]
        public void DebugButtonTogglesThePanelAndResetClearsTheProgress()
        {
            StartLobby();
            TopPanelView.instance.UpdateEnergyAmount(TopPanelView.instance.MaxEnergyAmount, BlockEnergyType.Shared, null);
            StartGame();
            Assert.False(Find("adsButton").activeSelf);
            Click("debugButton");
            Assert.True(Find("DebugPanel/Panel").activeSelf);
            Click("debugButton");
            Assert.False(Find("DebugPanel/Panel").activeSelf);
            Click("resetButton");
            Frames(2);

            StartGame(20);
            // After the reset a new start finds FirstLaunch true again, shows the start amounts of
            // 500 coins and 5 packs, and shows fakeButton.
            Assert.True(PlayerProgression.Data.FirstLaunch);
            Assert.Equal(("500", "5"), (Text("Coins/coinAmountLabel"), Text("BlockBox/blockEnergyAmountTxt")));
            Assert.True(Find("fakeButton").activeSelf);
        }

        [Fact]
        public void AdsButtonTogglesTheAdsManagersDeliveryAndLabel()
        {
            // The data path is set by hand because GameScene.Build, unlike GameScene.Start, takes
            // no folder. The scene holds an IronSourceManager next to the game.
            Application.persistentDataPath = DataPath;
            EngineHost.LoadScene(() =>
            {
                new GameObject("Ads").AddComponent<IronSourceManager>();
                GameScene.Build();
            });
            Frames(1);
            var label = Find("adsBtnText/text").GetComponent<TMP_Text>();
            Assert.Equal("Ads On", label.text);
            Click("adsButton");
            // The click turns the manager's Deliver off, and the label follows.
            Assert.False(IronSourceManager.instance.Deliver);
            Assert.Equal("Ads Off", label.text);
        }

        [Theory]
        [InlineData("10.0.0.2", true, "10.0.0.2")]
        [InlineData("", false, "255.255.255.255")]
        [InlineData("proxy", false, "255.255.255.255")]
        public void ProxyFieldReportsAValidAddressOrNone(string text, bool enabled, string address)
        {
            var panel = Make<DebugPanel>();
            (bool, IPAddress) state = default;
            panel.OnProxyStateChanged += (on, ip) => state = (on, ip);
            panel.SetProxyIp("10.0.0.1");
            panel.SetProxyIp(text);
            Assert.Equal((enabled, IPAddress.Parse(address)), state);
        }

        [Fact]
        public void PhotoDoWritesAScreenSizedPng()
        {
            StartLobby();
            // InvokeContextMenu returns the method's result, here the path of the written
            // Icons/share.png under the data folder.
            var path = (string) EngineHost.InvokeContextMenu(Scene<PhotoshootHelper>(), "Do");

            Assert.Equal(Path.Combine(DataPath, "Icons", "share.png"), path);
            // StbImageSharp decodes the PNG so its size can be compared with the screen.
            var image = ImageResult.FromMemory(File.ReadAllBytes(path));
            Assert.Equal((Screen.width, Screen.height), (image.Width, image.Height));
        }

        [Fact]
        public void StoreButtonBreathesUntilItsFirstClickForGood()
        {
            StartLobby();
            // After 12 frames the breathing has grown the button past 1.01. The first click sets
            // it back to 1, and after a restart it stays there, also when deactivated.
            Frames(12);
            Assert.True(Find("StoreButton").transform.localScale.x > 1.01f);
            Click("StoreButton");
            Assert.Equal(Vector3.one, Find("StoreButton").transform.localScale);

            StartGame(12);
            Assert.Equal(Vector3.one, Find("StoreButton").transform.localScale);
            Find("StoreButton").SetActive(false);
            Assert.Equal(Vector3.one, Find("StoreButton").transform.localScale);
        }

        [Fact]
        public void PurchaseNoticeScalesInAndCoinsHitScale()
        {
            StartLobby();
            Click("StoreButton");
            Click("SmallCoins/BuyButton");
            var notice = Find("PurchaseNotice").transform;
            // The notice starts at zero scale, and the coin scaler jumps to 1.1 when the coin view
            // updates; 12 frames bring both to 1.
            Assert.Equal(Vector3.zero, notice.localScale);
            Scene<TopPanelView>().UpdateCoinsAmountView(600);
            var coin = Find("coinScaler").transform;
            Assert.Equal(Vector3.one * 1.1f, coin.localScale);
            Frames(12);
            Assert.Equal(Vector3.one, notice.localScale);
            Assert.Equal(Vector3.one, coin.localScale);
        }

        [Fact]
        public void GenericAnimationsFadeAlphaOnlyAndBumpBackToUnitScale()
        {
            var text = Make<TextAdapter>();
            var image = Make<Image>();
            var sprite = Make<SpriteRenderer>();
            // Each target starts opaque red, and the fades change only alpha: to 0 by default, and
            // to the 0.5 passed for the image. The bump starts at 1.5 and is back at 1 after 16
            // frames.
            text.color = image.color = sprite.color = new Color(1, 0, 0, 1);
            GenericAnimations.FadeText(text);
            GenericAnimations.FadeUIImage(image, 0.5f);
            GenericAnimations.FadeSpriteRenderer(sprite);
            var bump = new GameObject("bump");
            GenericAnimations.ScaleBump(bump, 1.5f, 0.5f);
            Assert.Equal(Vector3.one * 1.5f, bump.transform.localScale);
            Frames(16);

            Assert.Equal(new Color(1, 0, 0, 0), text.color);
            Assert.Equal(new Color(1, 0, 0, 0.5f), image.color);
            Assert.Equal(new Color(1, 0, 0, 0), sprite.color);
            Assert.Equal(Vector3.one, bump.transform.localScale);
        }

        [Fact]
        public void ScaleFadeGrowsWhileFadingAndHoverSways()
        {
            var fade = Make<ScaleFadeOnEnable>();
            var hover = Make<HoverMovement>();
            // SetField writes the private _direction so the sway runs along y only; 61 frames are
            // about two seconds.
            EngineHost.SetField(hover, "_direction", Vector3.up);
            Frames(61);

            Assert.Equal(Vector3.one * 3f, fade.transform.localScale);
            Assert.Equal(0f, Find("imageToFade").GetComponent<Image>().color.a);
            // The height follows 0.3 times the sine of Time.time, checked to five decimals.
            Assert.Equal(0.3f * Mathf.Sin(Time.time), hover.transform.localPosition.y, 5);
        }

        [Theory]
        [InlineData(0f, 0.25f)]
        [InlineData(0.6f, 0f)]
        public void DotProductAlphaFadesByTheAngleAndHidesBelowItsThreshold(float offset, float alpha)
        {
            Make<Camera>();
            var dot = Make<DotProductAlpha>();
            EngineHost.SetField(dot, "_offset", offset);
            // The compared object is turned -90° about x before the frames run. With offset 0 the
            // alpha is 0.25; with 0.6 it is 0.
            Find("comparedObject").transform.rotation = Quaternion.Euler(-90, 0, 0);
            Frames(2);
            Assert.Equal(alpha, dot.GetComponent<SpriteRenderer>().color.a, 5);
        }

        [Theory]
        [InlineData(1080, 1920, 0.47f)]
        [InlineData(1536, 2048, 0.65f)]
        public void TileFitterScalesByTheScreensAspect(int width, int height, float scale)
        {
            (Screen.width, Screen.height) = (width, height);
            try
            {
                var fitter = Make<TileToScreenFitter>();
                Frames(1);
                Assert.Equal(scale, fitter.transform.localScale.x, 2);
            }
            finally
            {
                (Screen.width, Screen.height) = (1080, 1920);
            }
        }

        [Fact]
        public void SwitchShowsItsLabelsAndReportsTheSlidersEnd()
        {
            var view = Make<SwitchView>();
            // done collects every SwitchDone value: false from InitializeSwitchView(false), then
            // true when the slider goes to 0, so a slider at 0 means on. The off label is then
            // cleared and the on label reads "on".
            var done = new System.Collections.Generic.List<bool>();
            view.SwitchDone += done.Add;
            view.InitializeSwitchView(false);
            Assert.Equal("off", Find("offLabel").GetComponent<TMP_Text>().text);
            Find("slider").GetComponent<Slider>().value = 0;

            Assert.Equal(new[] { false, true }, done);
            Assert.True(view.IsOn);
            Assert.Equal(("", "on"), (Find("offLabel").GetComponent<TMP_Text>().text, Find("onLabel").GetComponent<TMP_Text>().text));
        }

        [Theory]
        [InlineData(SystemLanguage.English, "Gallery", false)]
        [InlineData(SystemLanguage.Chinese, "画廊", true)]
        public void LanguagePicksTextsAndObjects(SystemLanguage language, string gallery, bool shown)
        {
            Application.systemLanguage = language;
            // The language matters only while the game starts, so it is put back right after; the
            // gallery label keeps the text chosen then.
            try
            {
                StartGame(1);
            }
            finally
            {
                Application.systemLanguage = SystemLanguage.English;
            }

            // This object, marked CN, is made after the start and shows its target only when the
            // game runs in Chinese.
            var local = Make<LocalizedGameObject>();
            local.Language = "CN";
            local.targets = new[] { new GameObject("cn") };
            Frames(1);
            Assert.Equal(gallery, Find("GalleryButton/Label/text").GetComponent<TMP_Text>().text);
            Assert.Equal(shown, local.targets[0].activeSelf);
        }

        [Theory]
        [InlineData(RuntimePlatform.IPhonePlayer, 0.2f, "ImpactLight")]
        [InlineData(RuntimePlatform.IPhonePlayer, 0.5f, "ImpactMedium")]
        [InlineData(RuntimePlatform.IPhonePlayer, 0.7f, "ImpactHeavy")]
        [InlineData(RuntimePlatform.Android, 0.5f, "(1, 128)")]
        [InlineData(RuntimePlatform.LinuxPlayer, 1f, "")]
        public void VibrateUsesThePlatformsFeedback(RuntimePlatform platform, float force, string expected)
        {
            Application.platform = platform;
            // On iPhone the force picks the impact strength: 0.2 light, 0.5 medium, 0.7 heavy.
            // Android records a vibration and Linux records nothing. The platform is restored even
            // if Vibrate throws.
            try
            {
                DeviceVibration.Vibrate(force);
            }
            finally
            {
                Application.platform = RuntimePlatform.LinuxPlayer;
            }

            // Both recorders are joined, so the expected text also shows that the other platform's
            // recorder stayed empty.
            Assert.Equal(expected, string.Join(",", iOSHapticFeedback.Instance.Triggered) + string.Join(",", Vibrator.Vibrations));
        }
    }
}
