/*
 * Starts the main scene the way the game's start does, then waits frame by frame for the title
 * page to show its START text. Saved data goes to a new temp folder. The dummy API data is put on
 * the scene object before it is instantiated, so the copy starts with it. The page model, the
 * languages and the current group are then checked, along with the engine having logged no errors.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Startup;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Navigation
{
    /// <summary>
    /// Tests in the Engine collection share the engine loop, and xUnit runs the tests of one
    /// collection one after another.
    /// </summary>
    [Collection("Engine")]
    public class MainSceneTests
    {
        /// <summary>
        /// Frames with real time between them, since the API client answers from other threads.
        /// </summary>
        static bool RunUntil(Func<bool> condition)
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (DateTime.UtcNow < until)
            {
                if (condition()) return true;
                EngineLoop.RunFrame();
                Thread.Sleep(1);
            }
            // After 20 seconds the condition is checked once more, so a state reached in the last
            // frame still counts.
            return condition();
        }

        /// <summary>
        /// The declaring type is passed separately because GetField with NonPublic doesn't find a
        /// base class's private fields through a derived type.
        /// </summary>
        static void SetField(object target, Type type, string name, object value)
            => type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        [Fact]
        public void MainSceneStartsOnTheTitleWithTheMastersLoaded()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            EngineLoop.Reset();

            // As the start does: the scene's values on the scene object, then it comes alive.
            var prefab = Resources.Load<GameObject>("MainScene");
            var scene = prefab.GetComponent<MainScene>();
            SetField(scene, typeof(MainScene), "_serverData", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "DummyApi.json"))));
            SetField(scene, typeof(TaskNavigation.Behaviours.CachedPageMainSceneBase), "_isPreferPrefab", true);
            UnityEngine.Object.Instantiate(prefab);

            StartupTitlePage page = null;
            Assert.True(RunUntil(() =>
            {
                page = UnityEngine.Object.FindObjectOfType<StartupTitlePage>();
                // The page existing isn't enough; the wait goes on until one of its texts reads
                // START.
                return page != null && page.GetComponentsInChildren<Text>().Any(x => x.text == "START");
            }));

            Assert.IsType<StartupTitlePageModel>(page.DataContext);
            Assert.Contains(page.GetComponentsInChildren<Button>(), x => x.name == "_startButton");
            Assert.NotEmpty(MainScene.Current.LocalizationManager.LanguageMasters);
            Assert.Equal("StartupTitle", MainScene.Current.GroupNavigator.CurrentGroupKey);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
