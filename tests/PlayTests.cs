/*
 * Tests for playing tiles on the world map: paying an energy pack to open a tile, colouring its
 * blocks layer by layer to earn stars, running out of packs, VIP-gated tiles, and panning the map
 * by dragging. Each test starts a world after the tutorial with a chosen energy amount through
 * StartWithEnergy. It then drives the UI with Click, EngineHost presses and Frames, and checks
 * results through the live State, Energy, Buttons and Analytics.Sent readers. The helper
 * properties query the singletons again on every read, so they always show the state after the
 * latest action.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Core.HyperEngine.Scripts.Meta;
using Assets.Scripts;
using Example;
using ColorGarden.TileBuilder;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.UI.Game;
using Game.Scripts.UI.GameTopPanel;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using Xunit;

namespace ColorGarden.Tests
{
    public class PlayTests : GameTest
    {
        private static int Energy => GameManager.instance.GetBlockEnergy().Amount;

        /// <summary>
        /// Materialises the matching blocks into a list when called, so the loops that press them
        /// iterate a fixed set.
        /// </summary>
        private static IEnumerable<TileBlockView> Blocks(int id) => BlockManager.instance.Blocks.Where(block => block.Id == id).ToList();

        /// <summary>
        /// Each selector button is cast to BlockButton, so a button of any other type would throw
        /// InvalidCastException here.
        /// </summary>
        private static IEnumerable<int> Buttons => Scene<BlockSelector>().GetTileButtons().Select(button => ((BlockButton) button).BlockId);

        /// <summary>
        /// Every test in this class works in World1; x is the column and z the row, matching the
        /// Tile_x_z object names.
        /// </summary>
        private static TileState State(int x, int z) => GameLogic.instance.GameModel.GetTileState("World1", x, z);

        /// <summary>
        /// Returns the distinct material names drawn into the tile's render texture; the tests use
        /// it to tell grayscale on from grayscale off.
        /// </summary>
        private static IEnumerable<string> Materials(string tile) =>
            ((RenderTexture) Find(tile).GetComponent<TileView>().tileTexture.texture).Draws.Select(draw => draw.material.name).Distinct();

        /// <summary>
        /// Energy is set only after StartAfterTutorial, once the top panel instance exists for the
        /// started world.
        /// </summary>
        private void StartWithEnergy(int energy)
        {
            StartAfterTutorial();
            TopPanelView.instance.UpdateEnergyAmount(energy, BlockEnergyType.Shared, null);
        }

        /// <summary>
        /// Spending one of two packs on Tile_0_0 opens it straight into the Game screen with only
        /// block id 1 left to colour. Pressing all of its blocks earns one star, records 64 drawn
        /// blocks, starts coin income and empties the selector. Leaving the tile removes the
        /// grayscale, and after a restart the tile opens directly without the popup and costs no
        /// energy.
        /// </summary>
        [Fact]
        public void ATappedTileCostsAPackAndColouringItsGroundEarnsAStar()
        {
            StartWithEnergy(2);
            var screens = new List<ScreenStates>();
            // Records every screen change so the test can check that the popup path goes straight
            // to Game with no other screen in between.
            GameUIManager.instance.GameSceneChanged += screens.Add;
            Assert.Equal(new[] { "grayScaleMaterialOn" }, Materials("Tile_0_0"));

            Click("Tile_0_0");
            Click("TilePopup/spendButton");

            Assert.False(Find("TilePopup").activeSelf);
            Assert.Equal("1", Text("blockEnergyAmountTxt"));
            var spent = Analytics.Sent.Last(e => e.Key == "Energy_Update").Value;
            // The analytics delta of -1 with trigger TileAccess shows that opening a tile costs
            // exactly one pack.
            Assert.Equal(("TileAccess", -1), (spent["TriggeredBy"], spent["Delta"]));
            Assert.True(State(0, 0).IsBoughtByEnergy);
            Assert.Equal(new[] { ScreenStates.Game }, screens);
            // Counting distinct coordinates at y 0 gives the size of the ground layer: 64
            // positions.
            Assert.Equal(64, Blocks(1).Select(block => block.Coord).Distinct().Count(coord => coord.y == 0));
            Assert.Equal(new[] { 1 }, Buttons);

            Click("BlockButton_1/button");
            foreach (var block in Blocks(1))
            {
                EngineHost.Press(block.gameObject);
            }

            Assert.Equal("1", Text("starsView/starsText"));
            Assert.Equal(64, State(0, 0).BlocksAlreadyDrawn.Count());
            Assert.True(GameManager.instance.GetCoinsPerMin() > 0);
            Assert.Empty(Buttons);

            Click("BackButton");
            // Two frames pass before checking the screen, giving the back transition time to
            // finish.
            Frames(2);
            Assert.Equal(ScreenStates.World, screens.Last());
            Assert.Equal(new[] { "grayScaleMaterialOff" }, Materials("Tile_0_0"));

            // Restarting with the same DataPath reloads the saved progress; three frames let the
            // reload settle before the checks.
            GameScene.Start(DataPath);
            Frames(3);
            Assert.Equal(new[] { "grayScaleMaterialOff" }, Materials("Tile_0_0"));
            Click("Tile_0_0");
            Assert.False(Find("TilePopup").activeSelf);
            Assert.True(Find("BackButton").activeSelf);
            Assert.Equal(1, Energy);
        }

        /// <summary>
        /// Tile (1,1) has three colours. Ids 2, then 1, then the single 176 block raise EarnedStars
        /// to 1, 2, 3 and CompletedHight to 0, 2, 3. DecorationsCompleted fires only on the last
        /// step, and AnimateStars fires once per star.
        /// </summary>
        [Fact]
        public void EachCompletedLayerEarnsAStarAndTheTopOneCompletesTheTile()
        {
            StartWithEnergy(1);
            var animatedStars = 0;
            var decorated = 0;
            GameManager.instance.AnimateStars += _ => animatedStars++;
            GameLogic.instance.DecorationsCompleted += () => decorated++;
            // With one pack, TryGoToTile spends it, so Energy drops to 0 and the selector lists
            // ids 1, 2 and 176.
            TopPanelView.instance.TryGoToTile(new Vector2Int(1, 1), false);
            Frames(1);
            Assert.Equal(0, Energy);
            Assert.Equal(new[] { 1, 2, 176 }, Buttons);

            var selector = Scene<BlockSelector>();
            // Id 1 is selected but a block of id 2 is clicked, so nothing is drawn: a block only
            // takes its own colour.
            selector.PressBlockWithId(1);
            EngineHost.Click(Blocks(2).First().gameObject);
            Assert.Empty(State(1, 1).BlocksAlreadyDrawn);

            selector.PressBlockWithId(2);
            foreach (var block in Blocks(2))
            {
                EngineHost.Click(block.gameObject);
            }

            Assert.Equal((1, 0, 1), (State(1, 1).EarnedStars, State(1, 1).CompletedHight, animatedStars));
            Click("BackButton");
            Click("Tile_1_1");
            // Reopening the tile shows only the ids still to colour; the id 2 blocks stay drawn
            // and only the first star is lit.
            Assert.Equal(new[] { 1, 176 }, Buttons);
            Assert.All(Blocks(2), block => Assert.True(block.IsDrawn));
            Assert.True(Find("starComponent/firstStar").activeSelf);
            Assert.False(Find("starComponent/secondStar").activeSelf);

            selector.PressBlockWithId(1);
            foreach (var block in Blocks(1))
            {
                EngineHost.Press(block.gameObject);
            }

            Assert.Equal((2, 2, 0), (State(1, 1).EarnedStars, State(1, 1).CompletedHight, decorated));
            selector.PressBlockWithId(176);
            EngineHost.Press(Blocks(176).Single().gameObject);

            // The single 176 block finishes the tile: three stars, height 3, one decoration event
            // and three star animations in total.
            Assert.Equal((3, 3, 1, 3), (State(1, 1).EarnedStars, State(1, 1).CompletedHight, decorated, animatedStars));
            Assert.True(State(1, 1).AllLevelsCompleted(3));
            Assert.Equal("3", Text("starsView/starsText"));
            Assert.Empty(Buttons);
        }

        /// <summary>
        /// Starts with 12 packs, backdates the energy update time by one second, and spends one
        /// pack; after two frames the energy is still 11, so the spent pack is not replaced at
        /// once.
        /// </summary>
        [Fact]
        public void APackSpentFromAFullBarIsNotRefilledAtOnce()
        {
            StartWithEnergy(12);
            TopPanelView.instance.EconomyController.SetEnergyUpdateDate(System.DateTime.Now.AddSeconds(-1));

            Click("Tile_0_0");
            Click("TilePopup/spendButton");
            Frames(2);

            Assert.Equal(11, Energy);
        }

        /// <summary>
        /// With zero packs the spend button opens the Store with trigger
        /// TileAccess/NotEnoughPackages. The tile is not bought, and the game view is never
        /// entered, so BackButton stays hidden.
        /// </summary>
        [Fact]
        public void SpendingWithoutAPackOpensTheStoreInsteadOfTheTile()
        {
            StartWithEnergy(0);

            Click("Tile_0_0");
            Click("TilePopup/spendButton");

            Assert.True(Find("Store").activeSelf);
            Assert.Equal("TileAccess/NotEnoughPackages", Analytics.Sent.Last(e => e.Key == "Store_Open").Value["TriggeredBy"]);
            Assert.False(State(0, 0).IsBoughtByEnergy);
            Assert.False(Find("BackButton").activeSelf);
        }

        /// <summary>
        /// Tile_0_2 is VIP-gated. At completed height 0 it shows VipPopup, and at height 3 it shows
        /// the usual TilePopup. Closing either one leaves the player on the map with the single
        /// pack unspent.
        /// </summary>
        [Theory]
        [InlineData(0, "VipPopup")]
        [InlineData(3, "TilePopup")]
        public void AVipTileAsksForTheSubscriptionUntilItIsFinished(int completedHeight, string popup)
        {
            StartWithEnergy(1);
            // The model is changed directly before the click, so the popup choice depends only on
            // CompletedHight.
            State(0, 2).CompletedHight = completedHeight;

            Click("Tile_0_2");
            Assert.True(Find(popup).activeSelf);
            Click($"{popup}/closeButton");

            Assert.False(Find(popup).activeSelf);
            Assert.False(Find("BackButton").activeSelf);
            Assert.Equal(1, Energy);
        }

        /// <summary>
        /// A drag of (30, 40) moves the panner by that same offset. A click that arrives while
        /// IsPanning is true is dropped, so no TilePopup opens.
        /// </summary>
        [Fact]
        public void DraggingATilePansTheMapAndDropsTheClickThatEndsTheDrag()
        {
            StartWithEnergy(1);
            var start = Panner.instance.transform.localPosition;
            var tile = Find("Tile_0_0").GetComponent<TileView>();
            var drag = new PointerEventData { delta = new Vector2(30, 40) };

            tile.OnBeginDrag(drag);
            tile.OnDrag(drag);
            Assert.True(Panner.IsPanning);
            Click("Tile_0_0");
            tile.OnEndDrag(drag);
            Frames(2);

            Assert.False(Panner.IsPanning);
            Assert.Equal(new Vector3(30, 40), Panner.instance.transform.localPosition - start);
            Assert.False(Find("TilePopup").activeSelf);
        }

        /// <summary>
        /// At delta 100 the released block keeps coasting, IsPanning stays true and it travels past
        /// 100. At delta 2500 the drag goes past the max distance, IsOverflowMaxDistance is set,
        /// there is no coasting, and the move is exactly 2500.
        /// </summary>
        [Theory]
        [InlineData(100f, false)]
        [InlineData(2500f, true)]
        public void ADraggedBlockCoastsUntilStoppedUnlessPastTheMaxDistance(float delta, bool overflow)
        {
            StartWithEnergy(1);
            TopPanelView.instance.TryGoToTile(new Vector2Int(0, 0), false);
            var start = Panner.instance.transform.localPosition.x;

            EngineHost.Drag(Find("Block_0_0_0"), new Vector2(delta, 0));
            Frames(2);

            Assert.Equal(overflow, Panner.instance.IsOverflowMaxDistance);
            Assert.Equal(!overflow, Panner.IsPanning);
            // StopDragCoroutine freezes the x position; the next two frames must not move it.
            Panner.instance.StopDragCoroutine();
            var stopped = Panner.instance.transform.localPosition.x;
            Frames(2);
            Assert.False(Panner.IsPanning);
            Assert.Equal(stopped, Panner.instance.transform.localPosition.x);
            Assert.True(overflow ? stopped - start == delta : stopped - start > delta);
        }
    }
}
