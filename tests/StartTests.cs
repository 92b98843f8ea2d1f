/*
 * Tests for game start. A first start loads the menu scene and the first world, Spring Meadow,
 * with its 12 tiles. After EngineHost.Reset, a second start restores the saved coins and the last
 * world the player visited.
 */
using System.Linq;
using Assets.Scripts;
using Game.ElroTec.Scripts.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ColorGarden.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartLoadsTheFirstWorldMapThroughTheInstaller()
        {
            StartGame(1);

            Assert.Contains("MenuScreen", SceneManager.LoadedScenes);
            Assert.Equal("Spring Meadow", Scene<WorldNavigationBar>().WorldTitle);
            // Only TileViews that have a parent are counted, so a TileView at the scene root does
            // not add to the 12.
            var tiles = UnityEngine.Object.FindObjectsOfType<TileView>().Where(tile => tile.transform.parent != null).ToList();
            Assert.Equal(12, tiles.Count);
            Assert.Equal("World1", GameLogic.instance.GameModel.CurrentMapDescription.id);
        }

        [Fact]
        public void SecondStartContinuesTheSavedProgress()
        {
            StartGame();
            GameManager.instance.UpdateCoinsAmount(1234);
            GameLogic.instance.NavigateWorld(NavigationButtonSign.Right);
            Frames(2);
            // Reset happens between the two starts; the coins and world read afterwards must come
            // from saved progress.
            EngineHost.Reset();

            StartGame(1);

            Assert.Equal(1234, GameManager.instance.GetPaidCoinsAmount());
            Assert.Equal("Summer Orchard", Scene<WorldNavigationBar>().WorldTitle);
        }
    }
}
