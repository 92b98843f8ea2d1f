/*
 * Tests for the store and purchase flow. They cover opening the store from three buttons with
 * regular prices, the VIP store for a subscriber who is out of packs, declined and completed
 * purchases, and a subscription's effect on packs and coin rate. They also check the loading
 * overlay's fade. StartWorld begins after the tutorial with 5 packs and, optionally, an active
 * subscription; the assertions expect 500 paid coins at the start. StoreEvents pulls the Store
 * analytics events in the order they were sent, with their StoreType and TriggeredBy values.
 */
using System.IO;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Example;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

namespace ColorGarden.Tests
{
    public class StoreTests : GameTest
    {
        /// <summary>
        /// Item order shared by both stores; the price arrays in the assertions follow this order.
        /// </summary>
        private static readonly string[] Items = { "SmallCoins", "MediumCoins", "LargeCoins", "SmallPacks", "MediumPacks", "LargePacks" };

        private static TopPanelView Top => TopPanelView.instance;
        private static GameManager Game => GameManager.instance;

        private void StartWorld(bool vip = false)
        {
            StartAfterTutorial();
            if (vip)
            {
                Game.SetSubscription(true);
            }

            Top.UpdateEnergyAmount(5, BlockEnergyType.Shared, null);
        }

        /// <summary>
        /// Keeps every event whose key starts with Store, in send order, as (key, StoreType,
        /// TriggeredBy).
        /// </summary>
        private static (string, object, object)[] StoreEvents() => Analytics.Sent.Where(e => e.Key.StartsWith("Store"))
            .Select(e => (e.Key, e.Value["StoreType"], e.Value["TriggeredBy"])).ToArray();

        [Theory]
        [InlineData("StoreButton", "Lobby/GetBlocksClicked")]
        [InlineData("Coins/addMoreButton", "TopPanel/AddMoreCoins")]
        [InlineData("BlockBox/addMoreButton", "TopPanel/AddMorePackages")]
        public void StoreOpensWithTheWorldPricesAndCloses(string button, string trigger)
        {
            StartWorld();
            Click(button);

            // Regular prices; the VIP store shows twice each of these amounts.
            Assert.Equal(new[] { "500", "1,500", "5,000", "5", "15", "50" }, Items.Select(item => Text($"Store/{item}/amountLabel")));
            Assert.Equal("10 PACKS INSTANTLY", Text("Store/vipPacksInstantLable"));
            Assert.Equal("50% More coins per hour", Text("Store/coinsPerMinBoostLabel"));
            Click("Store/closeButton");

            Assert.False(Find("Store").activeSelf);
            // The open and close events both carry the trigger of the button that opened the
            // store.
            Assert.Equal(new[] { ("Store_Open", (object) "RegularStore", (object) trigger), ("Store_Closed", "RegularStore", trigger) }, StoreEvents());
        }

        [Fact]
        public void SubscriberOutOfPacksOpeningATileGetsTheVipStore()
        {
            StartWorld(true);
            // Energy is dropped to zero after start, so going to a tile opens the VipStore instead
            // of the regular Store.
            Top.UpdateEnergyAmount(0, BlockEnergyType.Shared, null);
            Top.TryGoToTile(new Vector2Int(0, 0), false);

            Assert.False(Find("Store").activeSelf);
            Assert.Equal(new[] { "1,000", "3,000", "10,000", "10", "30", "100" }, Items.Select(item => Text($"VipStore/{item}/amountLabel")));
            Assert.Equal(("Store_Open", (object) "VipStore", (object) "TileAccess/NotEnoughPackages"), StoreEvents().Single());
        }

        [Theory]
        [InlineData("StoreButton", "Store/MediumCoins/BuyButton")]
        [InlineData("StoreButton", "Store/vipButton")]
        [InlineData("VipButton", "VipPopup/SubscribeButton")]
        public void DeclinedPurchaseHidesTheOverlayAndTellsThePlayer(string opener, string buy)
        {
            StartWorld();
            Click(opener);
            Assert.True(EngineHost.Click(Find(buy)));
            Assert.Equal("Processing", Text("LoadingScreen/loadingLabel"));
            Assert.True(Find("LoadingScreen").activeSelf);

            Frames(2);

            Assert.False(Find("LoadingScreen").activeSelf);
            Assert.Equal("Purchase failed", Text("PurchaseNotice/message"));
            // After a failed purchase, the Store stays open only for vipButton and VipPopup stays
            // only when the purchase started there. In every case the coins stay at 500 and no
            // subscription is recorded.
            Assert.Equal(buy == "Store/vipButton", Find("Store").activeSelf);
            Assert.Equal(buy.StartsWith("VipPopup"), Find("VipPopup").activeSelf);
            Assert.Equal(500, Game.GetPaidCoinsAmount());
            Assert.False(PlayerProgression.Data.IsSubscribed);
        }

        [Theory]
        [InlineData(false, "colorgarden.coins.medium", RewardType.Coins, 1500)]
        [InlineData(false, "colorgarden.packs.large", RewardType.Energy, 50)]
        [InlineData(true, "colorgarden.coins.small.vip", RewardType.Coins, 1000)]
        public void CompletedPurchaseCreditsTheProductAndCloses(bool vip, string id, RewardType type, long amount)
        {
            StartWorld(vip);
            Click("StoreButton");
            // For a subscriber, StoreButton opens VipStore, so that is the store looked up here.
            var store = Find(vip ? "VipStore" : "Store").GetComponent<PurchaseStoreUI>();
            (RewardType, long)? purchased = null;
            store.Purchased += (rewardType, reward) => purchased = (rewardType, reward);

            // Completion is called directly with the product id, skipping the buy button and the
            // loading screen.
            store.OnPurchaseCompleted(new Product(id));

            Assert.Equal((type, amount), purchased);
            // Worked example: medium coins give 500+1500=2000 coins; large packs give 5+50=55
            // energy; VIP small coins give 500+1000=1500 coins.
            Assert.Equal(500 + (type == RewardType.Coins ? amount : 0), Game.GetPaidCoinsAmount());
            Assert.Equal(5 + (type == RewardType.Energy ? amount : 0), Game.GetBlockEnergy().Amount);
            Assert.Equal(Game.GetPaidCoinsAmount().ToString("#,0"), Text("Coins/coinAmountLabel"));
            Assert.Equal(Game.GetBlockEnergy().Amount.ToString(), Text("BlockBox/blockEnergyAmountTxt"));
            // The saved file holds the coin amount with one decimal place, for example
            // "Amount":2000.0.
            Assert.Contains($"\"Amount\":{Game.GetPaidCoinsAmount():0.0}", File.ReadAllText(Path.Combine(DataPath, "PlayerProgress.json")));
            Assert.Equal("Purchase completed", Text("PurchaseNotice/message"));
            Assert.False(store.gameObject.activeSelf);
        }

        [Fact]
        public void CompletedSubscriptionGrantsPacksAndBoostUntilLost()
        {
            StartWorld();
            GameLogic.instance.GameModel.GetTileState("World1", 0, 0).EarnedStars = 1;
            Top.SetStars(0);
            Click("VipButton");

            Game.OnPurchaseCompleted(new Product(GameScene.VipProductId));

            Assert.Contains("\"IsSubscribed\":true", File.ReadAllText(Path.Combine(DataPath, "PlayerProgress.json")));
            // Subscribing raises 5 packs to 15 and the maximum to 24, and lifts the coin rate to
            // 1.5. Losing the subscription drops the rate back to 1, shown as "1 / HOUR".
            Assert.Equal((15, 24), (Game.GetBlockEnergy().Amount, Top.MaxEnergyAmount));
            Assert.Equal(1.5, Game.GetCoinsPerMin(), 3);
            Assert.False(Find("VipPopup").activeSelf);
            Assert.Equal("Purchase completed", Text("PurchaseNotice/message"));

            Game.SetSubscription(false);

            Assert.Equal(1, Game.GetCoinsPerMin(), 3);
            Assert.Equal("1 / HOUR", Text("Coins/infoCoinPerMin"));
        }

        /// <summary>
        /// Showing fades the overlay in, with alpha between 0.2 and 0.8 after 8 frames.
        /// ShowProcessing during a running hide cancels the hide and reaches full alpha. A plain
        /// hide completes within 16 frames, deactivating the overlay and turning off raycast
        /// blocking.
        /// </summary>
        [Fact]
        public void LoadingScreenFadesInAndAShowCancelsARunningHide()
        {
            StartWorld();
            var loading = Scene<LoadingScreenView>();
            var canvas = Find("LoadingScreen/blockCanvas").GetComponent<CanvasGroup>();
            loading.SetActiveAnimated(true);
            Frames(8);
            Assert.InRange(canvas.alpha, 0.2f, 0.8f);

            loading.SetActiveAnimated(false);
            Frames(8);
            loading.ShowProcessing();
            Frames(30);

            Assert.True(loading.gameObject.activeSelf);
            Assert.Equal(1f, canvas.alpha);
            loading.SetActiveAnimated(false);
            Frames(16);
            Assert.False(loading.gameObject.activeSelf);
            Assert.False(canvas.blocksRaycasts);
        }
    }
}
