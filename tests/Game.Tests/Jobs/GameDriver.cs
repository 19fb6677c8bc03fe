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
        /// for the title; serverData, if given, changes the server's answers (the data file's text).
        /// </summary>
        public static string Start(string dataDir = null, Func<string, string> serverData = null)
        {
            dataDir = Open(null, dataDir, serverData);
            if (!RunUntil(() => Find("_startButton") != null)) throw new TimeoutException("no title: " + Errors());
            Settle();
            return dataDir;
        }

        /// <summary>
        /// Opens scene 0 as the start does (MainScene with the shipped server data and its language
        /// folders), or the named scene alone (a page's own scene, which asks for scene 0), on a new
        /// saved-data folder or on dataDir.
        /// </summary>
        public static string Open(string sceneName, string dataDir = null, Func<string, string> serverData = null)
        {
            dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            EngineLoop.Reset();
            // Each start is a new launch of the app: the store that the last one joined (kept in
            // the purchase manager's statics) is not there yet.
            foreach (var name in new[] { "_storeController", "_storeExtensionProvider" })
                typeof(BrateVo.DotRike.IAPManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            EngineLoop.SetBuildScene(0, () => LoadMainScene(serverData));
            if (sceneName != null) UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
            else LoadMainScene(serverData);
            return dataDir;
        }

        static void LoadMainScene(Func<string, string> serverData)
        {
            var prefab = Resources.Load<GameObject>("MainScene");
            var scene = prefab.GetComponent<MainScene>();
            var folder = Path.Combine(AppContext.BaseDirectory, "data");
            SetField(scene, typeof(MainScene), "_serverData", new TextAsset((serverData ?? (x => x))(File.ReadAllText(Path.Combine(folder, "DummyApi.json")))));
            SetField(scene, typeof(MainScene), "_languageServerData", Directory.GetDirectories(folder)
                .Select(x => new TextAsset(File.ReadAllText(Path.Combine(x, "DummyApi.json"))) { name = Path.GetFileName(x) }).ToArray());
            SetField(scene, typeof(TaskNavigation.Behaviours.CachedPageMainSceneBase), "_isPreferPrefab", true);
            var root = UnityEngine.Object.Instantiate(prefab);
            root.GetComponentInChildren<Camera>().tag = "MainCamera";
        }

        /// <summary>
        /// Starts the game on the title's START (a new player's opening and tutorial first) and
        /// closes what Home shows on arrival (its help the first time, the gifts not received yet),
        /// one dialog after the other.
        /// </summary>
        public static void ToHome()
        {
            Click("_startButton");
            // The title leaves first (a slow settle may see it still there): for the opening, or Home.
            RunUntil(() => Find(BrateVo.DotRike.TermDefinition.DramaView.Skip) != null || MainScene.Current.GroupNavigator.CurrentPage is BrateVo.DotRike.Pages.Home.HomePage);
            if (Find(BrateVo.DotRike.TermDefinition.DramaView.Skip) != null) PlayOpeningAndTutorial();
            Settle();
            while (Dialog<DialogBase>() != null)
                Click(Dialog<BrateVo.DotRike.Pages.Home.OneTimeGiftItemDialog>() != null ? "_closeButton" : BrateVo.DotRike.TermDefinition.Common.Close);
        }

        /// <summary>
        /// A new player's opening, skipped, and the tutorial it leads into: its floor walked to the
        /// stairs, down them, the clear's result dialogs closed; Home's arrival comes next.
        /// </summary>
        public static void PlayOpeningAndTutorial()
        {
            Click(BrateVo.DotRike.TermDefinition.DramaView.Skip);
            RunUntil(() => DungeonRun.DungeonDriver.System?.FloorNumber == 1);
            DungeonRun.DungeonDriver.WalkTo(DungeonRun.DungeonDriver.System.Floor.StairsLoc);
            Click("はい");
            Click(BrateVo.DotRike.TermDefinition.Common.Close);
            Click(BrateVo.DotRike.TermDefinition.Common.Close);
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
            var objects = EngineLoop.GetRootGameObjects().SelectMany(x => x.GetComponentsInChildren<Transform>()).Select(x => x.gameObject).Where(x => x.activeInHierarchy && Shown(x)).ToArray();
            // The dialog opened last lies over the rest: a button of the same name there comes first.
            var top = objects.Select(x => x.GetComponent<DialogBase>()).LastOrDefault(x => x != null);
            objects = objects.OrderBy(x => top != null && x.GetComponentInParent<DialogBase>() == top ? 0 : 1).ToArray();
            var found = objects.FirstOrDefault(x => x.GetComponent<Button>() != null && Label(x) == name) ?? objects.FirstOrDefault(x => x.name == name);
            // A row's label may lie beside its button (not inside it): the nearest button around the label.
            var text = found == null ? objects.FirstOrDefault(x => x.GetComponent<Text>()?.text == name) : null;
            for (var t = text?.transform.parent; t != null && found == null; t = t.parent)
                found = t.GetComponentsInChildren<Button>().FirstOrDefault(x => x.gameObject.activeInHierarchy)?.gameObject;
            return found;
        }

        /// <summary>
        /// The button's first text as the screen shows it (rich text without its tags).
        /// </summary>
        static string Label(GameObject button) => button.GetComponentsInChildren<Text>().Select(x => System.Text.RegularExpressions.Regex.Replace(x.text, "</?(color|b|i|size)(=[^>]*)?>", "")).FirstOrDefault(x => !string.IsNullOrEmpty(x));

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
            .Where(x => x.gameObject.activeInHierarchy && Shown(x.gameObject) && !string.IsNullOrEmpty(x.text)).Select(x => x.text));

        /// <summary>
        /// Not on a page that the navigation has left: the game destroys those only on Unity's main
        /// thread (managed id 1), which a test does not run on, so here they stay.
        /// </summary>
        static bool Shown(GameObject x)
        {
            var page = x.GetComponentInParent<TaskNavigation.Behaviours.PageViewBase>();
            return page == null || MainScene.Current == null || page == (object)MainScene.Current.GroupNavigator.CurrentPage;
        }

        public static string Errors() => string.Join("\n", EngineLoop.Errors);
    }
}
