/*
 * Tests for the first-launch tutorial. It walks through colouring the ground, placing two
 * decorations, leaving the tile and visiting the gallery, and it ends with the player on tile
 * (3,1). fakeButton advances each step, and waits measured in Frames cover the animated pauses
 * between steps. The tests also check that leaving the tile early ends first launch, and where the
 * hint hand points.
 */
using System.Linq;
using Assets.Scripts;
using ColorGarden;
using ColorGarden.TileBuilder;
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

namespace ColorGarden.Tests
{
    public class TutorialTests : GameTest
    {
        private static TutorialScreenBlocker Blocker => MainUI.instance.TutorialBlocker;

        private static GameObject Hand => Blocker.TutorialHand.gameObject;

        /// <summary>
        /// The assertion message names the block whose press failed; one frame then lets the press
        /// take effect.
        /// </summary>
        private static void PressBlock(string name)
        {
            Assert.True(EngineHost.Press(Find(name)), name);
            Frames(1);
        }

        private static void PressGround()
        {
            // Presses every block at y 0 from a snapshot list, which completes the ground layer.
            foreach (var block in BlockManager.instance.Blocks.Where(b => b.Coord.y == 0).ToList())
            {
                EngineHost.Press(block.gameObject);
            }
        }

        /// <summary>
        /// Plays the ground layer and the first decoration (Block_3_2_6), then advances once more
        /// so id 177 is selected, stopping before the last decoration is placed.
        /// </summary>
        private void PlayUntilLastDecoration()
        {
            StartGame(20);
            Click("fakeButton");
            PressGround();

            Frames(125);
            Click("fakeButton");
            PressBlock("Block_3_2_6");
            Click("fakeButton");
        }

        [Fact]
        public void FirstLaunchWalksThroughTheTileToTheGallery()
        {
            StartGame(20);
            Assert.True(Tutorial.instance.IsInTutorial);
            Assert.True(GameLogic.instance.GameModel.CurrentLevelState.IsBoughtByEnergy);
            Assert.True(Find("fakeButton").activeSelf);
            Assert.False(Find("BackButton").activeSelf);
            Assert.Contains("Point", Find("tutorialHand/animator").GetComponent<Animator>().Triggers);
            Click("fakeButton");
            Assert.Equal(1, Scene<BlockSelector>().SelectedBlockId);
            Assert.Contains("Swipe", Find("tutorialHand/animator").GetComponent<Animator>().Triggers);

            PressGround();

            Assert.Equal(1, PlayerProgression.Data.StarsCollected);
            // For 110 frames after the ground is done the fakeButton is hidden; 15 more frames
            // bring it back.
            Frames(110);
            Assert.False(Find("fakeButton").activeSelf);
            Frames(15);
            Click("fakeButton");
            Assert.Equal(176, Scene<BlockSelector>().SelectedBlockId);
            PressBlock("Block_3_2_6");
            Click("fakeButton");
            Assert.Equal(177, Scene<BlockSelector>().SelectedBlockId);
            PressBlock("Block_3_2_3");
            Frames(12);
            Assert.False(Find("fakeButton").activeSelf);
            Click("BackButton");
            // Leaving the tile clears FirstLaunch, even though the gallery steps are still ahead.
            Assert.False(PlayerProgression.FirstLaunch);
            Frames(35);
            Click("fakeButton");
            Assert.True(Scene<WorldNavigationBar>().IsGallery);
            // Tutorial_End is sent only on the second fakeButton in the gallery, exactly once.
            Assert.DoesNotContain(Analytics.Sent, e => e.Key == "Tutorial_End");
            Frames(35);
            Click("fakeButton");

            Assert.Single(Analytics.Sent, e => e.Key == "Tutorial_End");
            Assert.False(Tutorial.instance.IsInTutorial);
            Assert.False(Blocker.gameObject.activeSelf);
            Assert.Equal((3, 1), (GameLogic.instance.GameModel.CurrentLevelState.X, GameLogic.instance.GameModel.CurrentLevelState.Z));
        }

        /// <summary>
        /// After the last decoration FirstLaunch is still set; only BackButton clears it, so a
        /// restart shows no tutorial or blocker.
        /// </summary>
        [Fact]
        public void LeavingTheTutorialTileEndsFirstLaunchSoTheNextStartHasNoBlocker()
        {
            PlayUntilLastDecoration();
            PressBlock("Block_3_2_3");
            Frames(12);
            Assert.True(PlayerProgression.FirstLaunch);
            Click("BackButton");

            StartGame(20);
            Assert.False(Tutorial.instance.IsInTutorial);
            Assert.False(Blocker.gameObject.activeSelf);
            Assert.False(Find("BackButton").activeSelf);
        }

        /// <summary>
        /// An extra click on the placed decoration must not leave the tile twice; the gallery steps
        /// still end the tutorial and remove the blocker.
        /// </summary>
        [Fact]
        public void ATapOnTheLastDecorationLeavesTheTileOnceSoTheTutorialEndsUnblocked()
        {
            PlayUntilLastDecoration();
            PressBlock("Block_3_2_3");
            Frames(4);
            Click("Block_3_2_3");
            Frames(6);
            Click("BackButton");
            Frames(35);
            Click("fakeButton");
            Frames(35);
            Click("fakeButton");
            Frames(35);

            Assert.False(Tutorial.instance.IsInTutorial);
            Assert.False(Blocker.gameObject.activeSelf);
        }

        /// <summary>
        /// After a ground block is pressed the hand stays hidden while id 1 is selected. After id
        /// 176 is selected and 80 frames pass, the hand appears 0.75 above BlockButton_1. A drag
        /// hides it, and it shows again 125 frames after the ground is finished.
        /// </summary>
        [Fact]
        public void HintHandPointsAtTheUnselectedUncompletedButtonAndHidesOnPressAndPan()
        {
            StartGame(20);
            Click("fakeButton");
            PressBlock("Block_7_0_1");
            Assert.False(Hand.activeSelf);
            Frames(80);
            Assert.False(Hand.activeSelf);

            Click("BlockButton_176/button");
            Frames(80);
            Assert.True(Hand.activeSelf);
            Assert.Equal(Find("BlockButton_1").transform.position + new Vector3(0, 0.75f), Hand.transform.position);
            EngineHost.Drag(Find("Block_7_0_3"), Vector2.one);
            Frames(2);
            Assert.False(Hand.activeSelf);

            Click("BlockButton_1/button");
            PressGround();
            Frames(125);
            Assert.True(Hand.activeSelf);
        }
    }
}
