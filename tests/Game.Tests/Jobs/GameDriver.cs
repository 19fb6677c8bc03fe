using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrateVo.DotRike.Pages;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// Plays the game as the start does: MainScene with the shipped server data and a fresh (or the
    /// given) saved-data folder, frames with real time between them (the API client answers from
    /// other threads), clicks by button label or object name.
    /// </summary>
    public static class GameDriver
    {
        /// <summary>
        /// Starts MainScene on a new saved-data folder (or on dataDir, for a second start) and waits
        /// for the title.
        /// </summary>
        public static string Start(string dataDir = null)
        {
            dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            EngineLoop.Reset();
            var prefab = Resources.Load<GameObject>("MainScene");
            var scene = prefab.GetComponent<MainScene>();
            SetField(scene, typeof(MainScene), "_serverData", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "DummyApi.json"))));
            SetField(scene, typeof(TaskNavigation.Behaviours.CachedPageMainSceneBase), "_isPreferPrefab", true);
            var root = UnityEngine.Object.Instantiate(prefab);
            root.GetComponentInChildren<Camera>().tag = "MainCamera";
            if (!RunUntil(() => Find("_startButton") != null)) throw new TimeoutException("no title: " + Errors());
            Settle();
            return dataDir;
        }

        static void SetField(object target, Type type, string name, object value)
            => type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        public static bool RunUntil(Func<bool> condition, double seconds = 20)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                if (condition()) return true;
                EngineLoop.RunFrame();
                Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>
        /// Runs frames until nothing has changed on the screen for 30 frames and half a second, as
        /// the start does.
        /// </summary>
        public static void Settle()
        {
            var screen = Screen();
            var since = DateTime.UtcNow;
            var frames = 0;
            RunUntil(() =>
            {
                var now = Screen();
                if (now != screen) { screen = now; since = DateTime.UtcNow; frames = 0; }
                return ++frames >= 30 && DateTime.UtcNow - since > TimeSpan.FromMilliseconds(500);
            });
        }

        /// <summary>
        /// The active button (by its label, or else its object name) or object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            var objects = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Transform>()).Select(x => x.gameObject).Where(x => x.activeInHierarchy).ToArray();
            return objects.FirstOrDefault(x => x.GetComponent<Button>() != null && Label(x) == name) ?? objects.FirstOrDefault(x => x.name == name);
        }

        static string Label(GameObject button) => button.GetComponentsInChildren<Text>().Select(x => x.text).FirstOrDefault(x => !string.IsNullOrEmpty(x));

        /// <summary>
        /// Clicks the button, waiting for it to show first, then lets the screen settle.
        /// </summary>
        public static void Click(string name)
        {
            if (!RunUntil(() => Find(name) != null)) throw new InvalidOperationException("nothing to click named " + name + " on\n" + Screen() + Errors());
            EngineLoop.Click(Find(name));
            Settle();
        }

        public static T Dialog<T>() where T : DialogBase => EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<T>()).FirstOrDefault(x => x.gameObject.activeInHierarchy);

        /// <summary>
        /// The visible texts and button labels, one a line.
        /// </summary>
        public static string Screen() => string.Join("\n", EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Text>())
            .Where(x => x.gameObject.activeInHierarchy && !string.IsNullOrEmpty(x.text)).Select(x => x.text));

        public static string Errors() => string.Join("\n", EngineLoop.Errors);
    }
}
