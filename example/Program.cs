// The host example: starts the game as Unity would, drives frames and delivers input, one command a line.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Thirty frames per second of simulated time, each also slept in real time.
        /// </summary>
        private const float FrameTime = 1f / 30f;

        /// <summary>
        /// Returns 2 with a usage line when no data folder is given. Otherwise one frame runs after
        /// start-up and one after each command until input ends or quit is read, then the host is
        /// reset and 0 is returned.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Example <persistent data folder> [input file]");
                return 2;
            }

            // A relative folder is resolved against the current directory at start.
            GameScene.Start(Path.GetFullPath(args[0]));
            RunFrames(FrameTime);
            // Commands come from the optional file, or from standard input if no file is given.
            var input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            string line;
            // At end of input ReadLine returns null and TryExecute is not called. After quit the
            // loop ends without running another frame.
            while ((line = input.ReadLine()) != null && TryExecute(line))
            {
                RunFrames(FrameTime);
            }

            EngineHost.Reset();
            return 0;
        }

        /// <summary>
        /// These three exception types print their message and keep the loop going; any other
        /// exception ends the program. A command missing its argument makes the list indexer throw
        /// ArgumentOutOfRangeException, an ArgumentException, so it is only reported.
        /// </summary>
        private static bool TryExecute(string line)
        {
            try
            {
                return Execute(line);
            }
            catch (Exception exception) when (exception is ArgumentException or MissingMethodException or FormatException)
            {
                Console.WriteLine(exception.Message);
                return true;
            }
        }

        /// <summary>
        /// Runs one command; false on quit.
        /// </summary>
        public static bool Execute(string line)
        {
            // A quoted run becomes one word without its quotes, and anything else splits on
            // whitespace. For example, click "Store/Buy Button" gives ["click", "Store/Buy
            // Button"].
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
            // Empty lines and lines starting with # are skipped without being echoed.
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                return true;
            }

            Console.WriteLine($"> {line.Trim()}");
            switch (words[0])
            {
                case "click":
                    // Find throws when the path matches nothing. This message covers an object
                    // that exists but that the host reports as not clicked.
                    if (!EngineHost.Click(Find(words[1])))
                    {
                        Console.WriteLine($"no clickable object {words[1]}");
                    }

                    break;
                case "press":
                    EngineHost.Press(Find(words[1]));
                    break;
                case "wait":
                    // The argument is in seconds. "wait 1" runs about 30 frames, and "wait 0" runs
                    // none.
                    RunFrames(float.Parse(words[1]));
                    break;
                case "pause":
                    // Focus is lost before pausing and regained after resuming. No frames run
                    // during the real-time sleep, so the game's clock moves on without any
                    // updates.
                    EngineHost.SendApplicationMessage("OnApplicationFocus", false);
                    EngineHost.SendApplicationMessage("OnApplicationPause", true);
                    Thread.Sleep(TimeSpan.FromSeconds(float.Parse(words[1])));
                    EngineHost.SendApplicationMessage("OnApplicationPause", false);
                    EngineHost.SendApplicationMessage("OnApplicationFocus", true);
                    break;
                case "menu":
                    // Searches all objects, inactive ones included, for the first whose type has
                    // this short name. No match throws ArgumentException, which is only reported.
                    var target = UnityEngine.Object.FindObjectsOfType<UnityEngine.Object>(true).FirstOrDefault(o => o.GetType().Name == words[1]) ?? throw new ArgumentException($"no component {words[1]}");
                    var result = EngineHost.InvokeContextMenu(target, words[2]);
                    // A null result prints "done".
                    Console.WriteLine(result ?? "done");
                    // Then prints as JSON every public field of the target whose type implements
                    // ICollection, such as lists and arrays.
                    foreach (var list in target.GetType().GetFields().Where(f => typeof(ICollection).IsAssignableFrom(f.FieldType)))
                    {
                        Console.WriteLine($"{list.Name}: {JsonConvert.SerializeObject(list.GetValue(target))}");
                    }

                    break;
                case "screen":
                    PrintScreen();
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine($"unknown command {words[0]}");
                    break;
            }

            return true;
        }

        /// <summary>
        /// Frames in real time, since the game's timers read the clock.
        /// </summary>
        public static void RunFrames(float seconds)
        {
            // Each step sleeps one frame time of real time and then advances the host by the same
            // amount, so game time and the clock stay close.
            for (var elapsed = 0f; elapsed < seconds; elapsed += FrameTime)
            {
                Thread.Sleep(TimeSpan.FromSeconds(FrameTime));
                EngineHost.Step(FrameTime);
            }
        }

        /// <summary>
        /// The active object whose path ends with the given names, e.g. "Store/closeButton".
        /// </summary>
        public static GameObject Find(string path)
        {
            // Matches a path suffix. "Store/closeButton" matches any object whose path ends with
            // those two names.
            var names = path.Split('/');
            return EngineHost.AllGameObjects
                .Where(o => EngineHost.PathOf(o).Split('/').TakeLast(names.Length).SequenceEqual(names))
                .OrderByDescending(o => o.activeInHierarchy)
                .FirstOrDefault() ?? throw new ArgumentException($"no object {path}");
        }

        public static void PrintScreen()
        {
            // Only objects active in the hierarchy are listed, so hidden popups and templates
            // never appear.
            var shown = EngineHost.AllGameObjects.Where(o => o.activeInHierarchy).ToList();
            foreach (var gameObject in shown)
            {
                var text = gameObject.GetComponent<TMP_Text>();
                // Empty text is skipped.
                if (text != null && !string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine($"{EngineHost.PathOf(gameObject)}: {text.text}");
                }

                var image = gameObject.GetComponent<Image>();
                if (image != null && image.sprite != null)
                {
                    Console.WriteLine($"{EngineHost.PathOf(gameObject)}: [{image.sprite.name}]");
                }
            }

            // An object is listed only if it has a Button that is both interactable and enabled.
            Console.WriteLine("buttons: " + string.Join(", ", shown.Where(o => o.GetComponent<Button>() is { interactable: true, enabled: true }).Select(o => o.name)));
            // Objects that take pointer clicks without a Button, which the click command can still
            // target.
            Console.WriteLine("clickable: " + string.Join(", ", shown.Where(o => o.GetComponent<Button>() == null && o.GetComponent<IPointerClickHandler>() != null).Select(o => o.name)));
        }
    }
}
