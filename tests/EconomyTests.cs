/*
 * Drives the game's coin and energy-pack economy end to end: starting amounts, what a restart
 * keeps, energy grants each period up to a cap, collecting the coin harvest, catch-up after time
 * away, and rewarded-video counters kept per world. Each test starts the game through GameTest and
 * changes state through the TopPanelView and GameManager singletons. It then moves stored dates
 * into the past so a period is due, steps frames, and compares model values with the labels found
 * by scene path.
 */
using System;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using Xunit;

namespace ColorGarden.Tests
{
    public class EconomyTests : GameTest
    {
        private static TopPanelView Top => TopPanelView.instance;
        private static GameManager Game => GameManager.instance;

        /// <summary>
        /// Starts on the world screen past the tutorial, with the subscription for the vip cases,
        /// and gives World1's tile (0, 0) earned stars. The collect test expects only that tile to
        /// show a harvested-coin pin and a coin animation, while its neighbour (0, 1) shows
        /// neither.
        /// </summary>
        private void StartWorld(bool vip, int stars = 1)
        {
            StartAfterTutorial();
            if (vip)
            {
                Game.SetSubscription(true);
            }

            GameLogic.instance.GameModel.GetTileState("World1", 0, 0).EarnedStars = stars;
            Top.SetStars(0);
        }

        /// <summary>
        /// Measures how many seconds the date lies ahead of now; for example, a coin date read
        /// right after a collect must be 55 to 60 seconds ahead.
        /// </summary>
        private static void InRange(DateTime date, double fromSeconds, double toSeconds) =>
            Assert.InRange((date - DateTime.Now).TotalSeconds, fromSeconds, toSeconds);

        [Fact]
        public void NewPlayerGetsStartCoinsAndPacksWithACountingTimer()
        {
            // Thirty-one frames of the default 1/30 s step pass about a second of game time before
            // the labels are read.
            StartGame(31);

            Assert.Equal("500", Text("Coins/coinAmountLabel"));
            Assert.Equal("5", Text("BlockBox/blockEnergyAmountTxt"));
            Assert.Matches("^00:3[0-6]$", Text("BlockBox/timer"));
            InRange(Game.GetPaidCoins().LastAccumulationCoinsDate, 55, 60);
        }

        [Theory]
        [InlineData(true, 5)]
        [InlineData(false, 2)]
        public void NextStartKeepsTheWealthAndRefillsPacksOnlyWhileFirstLaunch(bool firstLaunch, int packs)
        {
            // The first start creates saved progress. Coins and packs are then changed and
            // FirstLaunch is set before the second start in the same data folder. Per the cases,
            // that start keeps the 42 coins, puts packs back to 5 while FirstLaunch is still true,
            // and otherwise keeps the 2.
            StartGame();
            Top.UpdateCoinsAmount(42);
            Top.UpdateEnergyAmount(2, BlockEnergyType.Shared, null);
            PlayerProgression.FirstLaunch = firstLaunch;

            StartGame();

            Assert.Equal(42, Game.GetPaidCoinsAmount());
            Assert.Equal(packs, Game.GetBlockEnergy().Amount);
        }

        [Theory]
        [InlineData(5, false, 8)]
        [InlineData(11, false, 12)]
        [InlineData(5, true, 11)]
        public void EachEnergyPeriodGrantsItsPacksUpToTheCap(int packs, bool vip, int expected)
        {
            StartWorld(vip);
            Top.UpdateEnergyAmount(packs, BlockEnergyType.Shared, null);
            // Moving the energy date a second into the past makes a period due, and 31 frames let
            // the top panel grant it. The cases show 3 packs per period without the subscription
            // (5 to 8) and 6 with it (5 to 11), while 11 stops at 12 instead of 14.
            Top.EconomyController.SetEnergyUpdateDate(DateTime.Now.AddSeconds(-1));
            Frames(31);

            Assert.Equal(expected, Game.GetBlockEnergy().Amount);
            Assert.Equal(expected.ToString(), Text("BlockBox/blockEnergyAmountTxt"));
            // At the cap the timer reads Full; below it a new countdown is shown.
            Assert.Matches(expected == Top.MaxEnergyAmount ? "^Full$" : "^00:3[0-6]$", Text("BlockBox/timer"));
        }

        [Theory]
        [InlineData(false, "1 / HOUR", 501)]
        [InlineData(true, "1.5 / HOUR", 501.5)]
        public void CollectPaysOneHarvestPeriodAtTheShownRate(bool vip, string rate, double coins)
        {
            StartWorld(vip);
            // With the accumulation date a second back, one harvest period is due, so the collect
            // state and the pin on the starred tile show after a frame.
            Game.UpdateLastAccumulationCoinsDate(DateTime.Now.AddSeconds(-1));
            Frames(1);
            Assert.Equal(rate, Text("Coins/infoCoinPerMin"));
            Assert.True(Find("Coins/collectState").activeSelf);
            Assert.Equal((true, false), (Find("Tile_0_0/harvestedCoinPin").activeSelf, Find("Tile_0_1/harvestedCoinPin").activeSelf));

            // Start coins 500 plus one period at the shown rate, 1 or 1.5 per hour, give 501 or
            // 501.5, checked to three decimals. The label shows the value through the "#,0"
            // format.
            Click("collectState/collectButton");

            Assert.Equal(coins, Game.GetPaidCoinsAmount(), 3);
            Assert.Equal(coins.ToString("#,0"), Text("Coins/coinAmountLabel"));
            Assert.False(Find("Coins/collectState").activeSelf);
            // Once collected, the button is hidden, so a direct click on it is not handled.
            Assert.False(EngineHost.Click(Find("collectState/collectButton")));
            Assert.False(Find("Tile_0_0/harvestedCoinPin").activeSelf);
            InRange(Game.GetPaidCoins().LastAccumulationCoinsDate, 55, 60);
            Assert.True(Find("Tile_0_0/animatedCoinPrefub(Clone)").activeSelf);
            Assert.False(Find("Tile_0_1/animatedCoinPrefub(Clone)").activeSelf);
        }

        [Theory]
        [InlineData(5, false, 11, 1.6)]
        [InlineData(10, false, 12, 1.6)]
        [InlineData(20, false, 20, 1.6)]
        [InlineData(5, true, 17, 2.4)]
        public void TimeAwayPaysEnergyAndCoinPeriodsOnReturn(int packs, bool vip, int expected, double coins)
        {
            StartWorld(vip);
            Top.UpdateEnergyAmount(packs, BlockEnergyType.Shared, null);
            var before = Game.GetPaidCoinsAmount();

            // The dates are moved back while paused, so the catch-up runs on resume: energy 0.015
            // h (54 s) back, coins 90 s back. Without the subscription 5 packs become 11, two
            // grants of 3; with it they become 17, two of 6. Ten packs stop at 12, and 20, already
            // above the cap, stays 20.
            EngineHost.SendApplicationMessage("OnApplicationPause", true);
            Game.UpdateBlockEnergyTimer(DateTime.Now.AddHours(-0.015));
            Game.UpdateLastAccumulationCoinsDate(DateTime.Now.AddMinutes(-1.5));
            EngineHost.SendApplicationMessage("OnApplicationPause", false);

            Assert.Equal(expected, Game.GetBlockEnergy().Amount);
            Assert.Equal(before + coins, Game.GetPaidCoinsAmount(), 3);
            // The next coin date 29 to 30 s ahead and energy date 17 to 18 s ahead fit a 60 s coin
            // period (90 s back leaves 30 s) and a 36 s energy period (54 s back, two grants, 18 s
            // left).
            InRange(Game.GetPaidCoins().LastAccumulationCoinsDate, 29, 30);
            if (expected < Top.MaxEnergyAmount)
            {
                InRange(Game.GetBlockEnergy().UpdateDate, 17, 18);
            }
        }

        [Fact]
        public void RewardedVideoCountersAndDatesAreSavedPerWorld()
        {
            StartWorld(false);
            Game.UpdateCoinsRVCounter(3, "World1");
            Game.UpdateEnergyRVCounter(2, "World1");
            Game.UpdateNextEnergyRVDate(DateTime.Now.AddHours(1), "World1");
            Game.UpdateEnergyRVCounter(1, "World2");
            Game.UpdateNextCoinsRVDate(DateTime.Now.AddHours(1), "World2");

            // Restarting in the same data folder reloads counters and dates from the save. A date
            // set an hour ahead makes that world's video unavailable, while World3, never touched,
            // is available.
            StartGame();

            Assert.Equal((3, 0, true, false), (Game.GetCoinsRVCounter("World1"), Game.GetEnergyRVCounter("World1"),
                Game.IsCoinsRVAvailable("World1"), Game.IsEnergyRVAvailable("World1")));
            Assert.Equal((0, 1, false, true), (Game.GetCoinsRVCounter("World2"), Game.GetEnergyRVCounter("World2"),
                Game.IsCoinsRVAvailable("World2"), Game.IsEnergyRVAvailable("World2")));
            Assert.True(Game.IsCoinsRVAvailable("World3"));
        }
    }
}
