/*
 * Tests for moving between worlds and unlocking them with stars. Stars are added through the
 * IUserModel resolved from the scene's Zenject container. The tests then check the navigation bar,
 * the lock view, the unlock popup and the Map_Unlocked analytics event. World states and the last
 * world played must survive a restart through GameScene.Start with the same DataPath.
 */
using System.Linq;
using Assets.Scripts;
using Example;
using Game.ElroTec.Scripts.Common;
using Game.Scripts.Model;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using Zenject;

namespace ColorGarden.Tests
{
    public class WorldsTests : GameTest
    {
        private static GameModel Model => GameLogic.instance.GameModel;

        private static WorldNavigationBar NavBar => Scene<WorldNavigationBar>();

        private static void Navigate(string button)
        {
            Click(button);
            Frames(2);
        }

        /// <summary>
        /// Goes through the model resolved from the container, so the star count and unlock
        /// notifier update as they would in play.
        /// </summary>
        private static void AddStars(int amount) => Scene<SceneContext>().Container.Resolve<IUserModel>().AddStars(amount);

        /// <summary>
        /// Counts the active Tile_ objects, which is how many tiles the shown world has.
        /// </summary>
        private static int Tiles() => EngineHost.AllGameObjects.Count(o => o.activeInHierarchy && o.name.StartsWith("Tile_"));

        [Fact]
        public void NavBarButtonsGoBetweenWorldsAndShowTheLockWhileStarsAreShort()
        {
            StartAfterTutorial();
            AddStars(2);
            var loads = 0;
            Model.OnMapDataIsLoaded += _ => loads++;

            Navigate("rightNavButton");

            Assert.Equal("Summer Orchard", NavBar.WorldTitle);
            Assert.Equal(4, Tiles());
            Assert.Equal("2", Text("starsView/starsText"));
            Assert.True(Find("TopPanel/lockMapView").activeInHierarchy);
            // World2 needs 3 stars and the player has 2, so the lock view stays up and the world
            // remains locked.
            Assert.Equal("3", Text("lockMapView/starsAmount"));
            Assert.False(Find("MapUnlockPopup").activeSelf);
            Assert.False(NavBar.IsVisibleNotifyIndicator);
            Assert.False(Model.GetWorldStates()[1].IsMapUnlocked);

            Navigate("rightNavButton");
            Navigate("leftNavButton");
            Navigate("leftNavButton");

            // With two worlds, the second right press and the second left press go nowhere, so
            // only two map loads are counted.
            Assert.Equal(2, loads);
            Assert.Equal("Spring Meadow", NavBar.WorldTitle);
            Assert.Equal(12, Tiles());
            Assert.False(Find("TopPanel/lockMapView").activeInHierarchy);
        }

        [Fact]
        public void WorldStatesAndTheLastPlayedWorldAreKeptForTheNextStart()
        {
            StartAfterTutorial();
            Navigate("rightNavButton");
            var orchard = Model.GetWorldState(Model.GameData.maps[1]);
            orchard.IsMapUnlocked = true;
            Model.SaveWorldState(orchard);

            GameScene.Start(DataPath);
            Frames(3);

            Assert.Equal("Summer Orchard", NavBar.WorldTitle);
            // World1 needs 0 stars and World2 needs 3; both are unlocked after the saved change.
            Assert.Equal(new[] { ("World1", "Spring Meadow", 0, true), ("World2", "Summer Orchard", 3, true) },
                Model.GetWorldStates().Select(w => (w.MapId, w.MapName, w.RequiredStars, w.IsMapUnlocked)));
        }

        [Fact]
        public void EnoughStarsUnlockTheNextWorldOnceWithItsPopup()
        {
            StartAfterTutorial();
            AddStars(3);

            Assert.Equal("3", Text("starsView/starsText"));
            Assert.True(NavBar.IsVisibleNotifyIndicator);

            Navigate("rightNavButton");

            Assert.True(Find("MapUnlockPopup").activeSelf);
            Assert.Contains("3", Text("MapUnlockPopup/message"));
            Assert.False(Find("TopPanel/lockMapView").activeInHierarchy);
            Assert.False(NavBar.IsVisibleNotifyIndicator);
            Assert.True(Model.GetWorldStates()[1].IsMapUnlocked);
            // Map_Unlocked is sent exactly once, carrying World2 as its MapId.
            Assert.Equal("World2", Assert.Single(Analytics.Sent, e => e.Key == "Map_Unlocked").Value["MapId"]);

            Click("MapUnlockPopup/closeButton");
            Navigate("leftNavButton");
            Navigate("rightNavButton");
            Assert.False(Find("MapUnlockPopup").activeSelf);

            GameScene.Start(DataPath);
            Frames(3);

            Assert.Equal("3", Text("starsView/starsText"));
            Assert.False(Find("MapUnlockPopup").activeSelf);
            Assert.False(Find("TopPanel/lockMapView").activeInHierarchy);
            // The restart leaves no earlier Map_Unlocked event in Analytics.Sent, so this checks
            // that loading the saved unlock sends no new event.
            Assert.DoesNotContain(Analytics.Sent, e => e.Key == "Map_Unlocked");
        }
    }
}
