using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Ranch;
using BrateVo.DotRike.Pages.Startup;
using Game.Tests.Masters;
using GeneratedCommon.Serialization.Json;
using TaskNavigation.Behaviours;
using UnityEngine;
using UnityEngine.UI;
using WelneLio.Storage;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Title
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The title's own jobs, and the ranch page opened alone, as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class TitleTests
    {
        static void InRegion(string region, Action test)
        {
            Environment.SetEnvironmentVariable("GAME_REGION", region);
            try { test(); }
            finally { Environment.SetEnvironmentVariable("GAME_REGION", null); }
        }

        [Fact]
        public void TitleSettingsSaveTheGameToTheCloudAndRestoreIt()
        {
            // The cloud takes a game whose tutorial is cleared.
            var dir = Start();
            ToHome();
            Start(dir);
            Click("_settingButton");
            // Nothing to restore before a save.
            Click("クラウドから復帰する");
            Assert.Contains("クラウドにデータがありません。", Screen());
            Click("閉じる");

            Click("クラウドに保存する");
            Click("保存");
            Assert.Contains("クラウドに保存しました。", Screen());
            Assert.NotEmpty(File.ReadAllBytes(Path.Combine(dir, "savedgames", "dotrike_savedata.bin")));
            Click("閉じる");

            Click("クラウドから復帰する");
            Click("復帰");
            Assert.Contains("クラウドのデータで上書きしました。", Screen());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ChoosingAnotherLanguageShowsTheTitleAgainInIt()
        {
            var dir = Start();
            Click("_languageButton");
            Click("English");
            Click("決定");
            // Declined: the language stays.
            Click("いいえ");
            Assert.Contains("言語切り替え (日本語)", Screen());

            Click("_languageButton");
            Click("English");
            Click("決定");
            Click("はい");
            Assert.True(RunUntil(() => Screen().Contains("Language (English)")), Screen());

            // Kept for the next start; a term English lacks keeps its Japanese text.
            Start(dir);
            Assert.Contains("Language (English)", Screen());
            Click("_settingButton");
            Assert.Contains("Save to the cloud", Screen());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void InAListedRegionTheTitleAsksForConsentUntilGiven() => InRegion("DE", () =>
        {
            var dir = Start();
            Assert.NotNull(Dialog<GdprConsentRequestDialog>());
            // Closing without agreeing asks again.
            Click("閉じる");
            Assert.Contains("プレイを続けるには同意が必要です", Screen());
            Click("閉じる");
            Assert.NotNull(Dialog<GdprConsentRequestDialog>());
            Click("同意する");
            Assert.Null(Dialog<GdprConsentRequestDialog>());

            Start(dir);
            Assert.Null(Dialog<GdprConsentRequestDialog>());
            Assert.Empty(EngineLoop.Errors);
        });

        [Fact]
        public void TheAnalyticsOptOutIsOfferedWhereConsentIsAsked()
        {
            Start();
            Assert.Null(Find("_optOutButton"));

            InRegion("DE", () =>
            {
                Start();
                Click("同意する");
                Click("_optOutButton");
                Assert.Contains("データ収集の停止: ON", Screen());
                // The analytics service (stand-in) gives no privacy page to change it on.
                Click("データの収集を停止する");
                Assert.Contains("Failed to get data privacy page URL", Screen());
                Click("閉じる");
                Assert.NotNull(Dialog<OptOutDialog>());
                Click("閉じる");
                Assert.Null(Dialog<OptOutDialog>());
                Assert.Empty(EngineLoop.Errors);
            });
        }

        /// <summary>
        /// A run suspended from the dungeon menu: the title asks whether to go on with it; No stays
        /// on the title (and the title settings refuse the cloud while it waits), Yes goes on where
        /// it was.
        /// </summary>
        [Fact]
        public void ASuspendedRunGoesOnFromTheTitleWhenThePlayerWishes()
        {
            var sys = DungeonRun.DungeonDriver.EnterFirstFloor();
            var loc = sys.Player.Loc;
            Click("_menuButton");
            Click(TermDefinition.DungeonMenuDialog.Interupt);
            Click("はい");
            Assert.True(RunUntil(() => Find("_startButton") != null), Screen() + Errors());
            Settle();

            Click("_startButton");
            Assert.Contains(TermDefinition.StartupTitlePage.ConfirmContinueMessage, Screen());
            Click("いいえ");
            Click("_settingButton");
            Click("クラウドに保存する");
            Assert.Contains(TermDefinition.TitleSettingDialog.SaveToCloudIsDungeonSuspendedError, Screen());
            Click("閉じる");
            Click("閉じる");

            Click("_startButton");
            Click("はい");
            Assert.True(RunUntil(() => DungeonRun.DungeonDriver.System?.Floor != null), Screen() + Errors());
            Assert.Equal(1, DungeonRun.DungeonDriver.System.FloorNumber);
            Assert.Equal(loc, DungeonRun.DungeonDriver.System.Player.Loc);
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// An object of the page shown now: a page left behind is destroyed only on the engine's
        /// main thread (thread 1), which a test's is not.
        /// </summary>
        static GameObject InPage(string name) => ((Component)MainScene.Current.GroupNavigator.CurrentPage).GetComponentsInChildren<Transform>()
            .Select(x => x.gameObject).FirstOrDefault(x => x.name == name && x.activeInHierarchy);

        static void ClickInPage(string name)
        {
            EngineLoop.Click(InPage(name));
            Settle();
        }

        [Fact]
        public void TheRanchOpenedAloneShowsTheTamedMonstersByCategoryAndTheFavourites()
        {
            // A run tamed a slime (its crystal dropped).
            var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            var game = new GameModel(new LocalFolderStorage(dir), JsonSerializerFactory.Instance);
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            game.LoadSyncResult();
            game.GalleryModel.AddAchievements(new[] { new GalleryAchievementEnemy(1, 1, 1, 1) });
            int[] Favourites() => new GameModel(new LocalFolderStorage(dir), JsonSerializerFactory.Instance).GalleryModel.FavoriteMonsters.ToArray();

            try
            {
                Open("RanchPage", dir);
                Assert.True(RunUntil(() => Find("_editButton") != null), Screen() + Errors());
                Settle();
                // No favourites yet: the first category, beasts, where none is tamed.
                Assert.True(InPage("_enemyTypeToggles_0").GetComponent<Toggle>().isOn);
                Assert.Null(InPage("Button (Enemy_01)"));
                ClickInPage("_enemyTypeToggles_3");
                Assert.NotNull(InPage("Button (Enemy_01)"));

                ClickInPage("_editButton");
                // Closed without OK: nothing is kept.
                Click("スライム");
                Assert.Contains("1", Dialog<FavoriteMonstersDialog>().GetComponentsInChildren<Text>().Select(x => x.text));
                Click("閉じる");
                Assert.Empty(Favourites());

                ClickInPage("_editButton");
                Click("スライム");
                Click("はい");
                Assert.True(InPage("_enemyTypeToggles_5").GetComponent<Toggle>().isOn);
                Assert.NotNull(InPage("Button (Enemy_01)"));
                Assert.Equal(new[] { 1 }, Favourites());
                Assert.Empty(EngineLoop.Errors);
            }
            finally
            {
                // A page opened alone marks the process so (MainSceneBase.IsDebugNavigation).
                typeof(MainSceneBase).GetProperty("IsDebugNavigation", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            }
        }
    }
}
