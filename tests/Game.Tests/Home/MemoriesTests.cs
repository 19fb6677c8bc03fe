using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using UnityEngine;
using WelneLio.Storage;
using Xunit;
using static Game.Tests.Jobs.GameDriver;
using DungeonDriver = Game.Tests.DungeonRun.DungeonDriver;

namespace Game.Tests.Home
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The memories of Home (records of runs, galleries, play record, achievements and
    /// leaderboards), as the start runs them.
    /// </summary>
    [Collection("Engine")]
    public class MemoriesTests
    {
        [Fact]
        public void TheMemoriesShowTheRecordsGalleriesAndPlayRecordOfANewPlayer()
        {
            Start();
            ToHome();
            Click(TermDefinition.MemoriesDialog.Title);
            Assert.NotNull(Dialog<MemoriesDialog>());

            // A new player's only run: the tutorial.
            Click(TermDefinition.HomePage.Ranking);
            Assert.Contains("チュートリアル", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.AdventureResultSelectionDialog.History);
            Assert.Contains("チュートリアル", Screen());
            Click(TermDefinition.Common.Close);

            // A monster never met is not shown.
            Click(TermDefinition.GallerySelectionDialog.EnemyGallery);
            Assert.Contains("？？？", Screen());
            Click("001");
            Assert.Contains(TermDefinition.GallerySelectionDialog.UnacquiredEnemy, Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);

            // The play record lists the gallery's reward and the count it needs.
            Click(TermDefinition.MemoriesDialog.BattleRecord);
            Assert.NotNull(Dialog<PlayRecordDialog>());
            Assert.Contains("ギャラリーのごほうび", Screen());
            Assert.Contains(string.Format(TermDefinition.PlayRecordGalleryRewardContent.AchievementCountFormat, 2), Screen());
            Click(TermDefinition.Common.Close);

            // The platform's achievements sign the local player in.
            Click(TermDefinition.RankingSelectionDialog.Achievement);
            Assert.True(RunUntil(() => Social.localUser.authenticated));
            Click(TermDefinition.RankingSelectionDialog.Leaderbord);
            Assert.NotNull(Dialog<MemoriesDialog>());
            Click(TermDefinition.Common.Close);
            Assert.Null(Dialog<MemoriesDialog>());
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// A run given up after a fight (the arrows, the wand and the scroll picked up first) joins
        /// the dungeon's ranking and the history; the monster fought and every kind of item found
        /// join their galleries (the arrows the equipment gallery), whose detail then shows them;
        /// the play record's progress counts the monster galleries as the monster gallery does.
        /// </summary>
        [Fact]
        public void ARunGivenUpJoinsTheRankingAndTheHistoryAndWhatItMetAndFoundTheGalleries()
        {
            var sys = DungeonDriver.EnterFirstFloor();
            for (var i = 0; i < 4; i++) DungeonDriver.Step(Dir.S);
            var enemy = sys.GetEnemies().First();
            DungeonDriver.WalkTo(enemy.Loc);
            Assert.DoesNotContain(enemy, sys.GetEnemies());
            Click("_menuButton");
            Click(TermDefinition.DungeonMenuDialog.GiveUp);
            Click(TermDefinition.Common.Ok);
            Click(TermDefinition.Common.Ok);
            Assert.True(RunUntil(() => Dialog<AdventureResultSelectionDialog>() != null, 60));
            DungeonDriver.CloseDialogs();
            Assert.True(RunUntil(() => Find(TermDefinition.MemoriesDialog.Title) != null, 60));
            DungeonDriver.CloseDialogs();

            Click(TermDefinition.MemoriesDialog.Title);
            Click(TermDefinition.HomePage.Ranking);
            Click("はじまりの洞窟");
            Assert.Contains("はじまりの洞窟の1Fから", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.AdventureResultSelectionDialog.History);
            Assert.Contains("はじまりの洞窟の1Fから", Screen());
            Click(TermDefinition.Common.Close);

            Click(TermDefinition.GallerySelectionDialog.ItemGallery);
            Assert.Contains("2/7", Screen());
            Assert.Contains("眠りの杖", Screen());
            Assert.Contains("鑑定の書", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.GallerySelectionDialog.EquipmentGallery);
            Assert.Contains("木の矢", Screen());
            Click(TermDefinition.Common.Close);
            Click(TermDefinition.MemoriesDialog.BattleRecord);
            Assert.Contains(TermDefinition.PlayRecordDialog.GalleryProgressLabel + "\n1/3", Screen());
            Click(TermDefinition.Common.Close);

            Click(TermDefinition.GallerySelectionDialog.EnemyGallery);
            Assert.Contains("1/3", Screen());
            Click(enemy.Master.Name);
            Assert.NotNull(Dialog<EnemyGalleryDetailDialog>());
            Assert.Contains(enemy.Master.Description, Screen());
        }

        /// <summary>
        /// The time attack's ranking orders its clears by their time, fastest first, above a run
        /// that did not clear, whatever its score.
        /// </summary>
        [Fact]
        public void TheTimeAttacksRankingOrdersItsClearsByTime()
        {
            var dir = Start();
            ToHome();
            var game = new GameModel(new LocalFolderStorage(dir), JsonSerializerFactory.Instance);
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            game.LoadSyncResult();
            foreach (var (type, seconds, score) in new[] { (DungeonResultType.GameOver, 100, 50), (DungeonResultType.Clear, 300, 10), (DungeonResultType.Clear, 200, 5) })
                game.DungeonModel.SaveAdventureResult(new AdventureResult(dungeonMasterId: 3, characterMasterId: 1, resultType: type, elapsedSeconds: seconds, score: score, date: DateTimeOffset.Now.AddSeconds(seconds)));
            Start(dir);
            ToHome();

            Click(TermDefinition.MemoriesDialog.Title);
            Click(TermDefinition.HomePage.Ranking);
            Click("とけいの洞窟");
            var screen = Screen();
            var at = new[] { 200, 300, 100 }.Select(x => screen.IndexOf(TimeSpan.FromSeconds(x).FormatDigital())).ToArray();
            Assert.True(0 <= at[0] && at[0] < at[1] && at[1] < at[2], screen);
        }
    }
}
