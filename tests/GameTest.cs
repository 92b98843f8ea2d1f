/*
 * Base for the game tests: each instance gets its own temporary data folder and starts the example
 * GameScene in it. It steps the engine frame by frame and finds, reads and clicks scene objects by
 * path. Dispose resets the engine and deletes the folder.
 */
using System;
using System.IO;
using Example;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ColorGarden.Tests
{
    /// <summary>
    /// Starts the game through the example's scene on a fresh data folder and drives its frames.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets a new folder and starts
        /// without saved data.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "colorgarden-tests", Guid.NewGuid().ToString("N"));

        protected void StartGame(int frames = 3)
        {
            GameScene.Start(DataPath);
            Frames(frames);
        }

        /// <summary>
        /// Starts on fresh progress whose tutorial is already done, so the world screen shows.
        /// </summary>
        protected void StartAfterTutorial()
        {
            Application.persistentDataPath = DataPath;
            PlayerProgression.ResetPlayerProgress();
            PlayerProgression.FirstLaunch = false;
            StartGame();
        }

        /// <summary>
        /// Each step advances the engine by deltaTime, 1/30 s unless given, so 30 frames make one
        /// second of game time.
        /// </summary>
        protected static void Frames(int count, float deltaTime = 1f / 30f)
        {
            for (var i = 0; i < count; i++)
            {
                EngineHost.Step(deltaTime);
            }
        }

        protected static GameObject Find(string path) => Program.Find(path);

        protected static string Text(string path) => Find(path).GetComponent<TMP_Text>().text;

        protected static void Click(string path)
        {
            // Fails naming the path when no handler took the click, then runs a frame so the
            // click's effects show.
            Assert.True(EngineHost.Click(Find(path)), $"nothing handled a click on {path}");
            Frames(1);
        }

        protected static T Scene<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>(true);

        public virtual void Dispose()
        {
            // Engine state is reset before the folder is deleted, since tests run one after
            // another and share it.
            EngineHost.Reset();
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
