using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Dungeon;
using Game.Tests.Jobs;
using Game.Tests.Masters;
using GeneratedCommon.Serialization.Json;
using InGame;
using WelneLio.Storage;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.DungeonRun
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// What a finished run brings home, as the dungeon page saves it.
    /// </summary>
    [Collection("Engine")]
    public class DungeonResultTests
    {
        /// <summary>
        /// The gold carried comes home with a clear, not with a defeat; what the run met joins the
        /// galleries either way.
        /// </summary>
        [Fact]
        public async Task TheRunsGoldComesHomeUnlessItWasLostAndItsFindsJoinTheGalleries()
        {
            var game = new GameModel(new LocalFolderStorage(Path.Combine(Path.GetTempPath(), "result-tests-" + Guid.NewGuid().ToString("N"))), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            var model = new DungeonGroupModel(game, 1, 1).GetDungeon();
            var manager = new DungeonResultManager(game.DungeonModel.DungeonResultStorage, game.Masters);
            var recorder = new DungeonAchievementRecorder(game.Masters);
            recorder.RecordKilled(1);
            manager.Write(new DungeonResultData(1, DungeonResultType.GameClear, 1, 40, 7, 3, 90, playerCharacterMasterId: 1,
                playerInterruptionData: new PlayerInterruptionData(gold: 35), galleryAchievements: recorder.Achievements.ToArray()));
            var social = new SocialController(game, null);
            var gold = game.ItemModel.Gold.Item;

            Assert.True(model.SaveAdventureResult(MainSystem.GetDungeonResult(game.Masters, DungeonResultType.GameClear, manager, model.Masters.GetDungeon(1)), social));
            Assert.Equal(gold + 35 + 100, game.ItemModel.Gold.Item);
            Assert.Equal(1, game.GalleryModel.Achievements.OfType<GalleryAchievementEnemy>().Single().KilledCount);

            model.SaveAdventureResult(MainSystem.GetDungeonResult(game.Masters, DungeonResultType.GameOver, manager, model.Masters.GetDungeon(1)), social);
            Assert.Equal(gold + 135, game.ItemModel.Gold.Item);
            Assert.Equal(2, game.GalleryModel.Achievements.OfType<GalleryAchievementEnemy>().Single().KilledCount);
        }

        /// <summary>
        /// The time attack made one floor long (the tutorial's, two steps to the stairs): its clear
        /// is saved as a clear, so the lap record shows that floor's row alone, with no row for a
        /// floor the run ended on.
        /// </summary>
        [Fact]
        public void ATimeAttacksClearShowsItsLapsAsCleared()
        {
            GameDriver.Start(serverData: json => json.Replace("{\"id\":3,\"floor_id\":1,", "{\"id\":3,\"floor_id\":100,")
                .Replace("はやさをきそう洞窟。\",\"floor_count\":3", "はやさをきそう洞窟。\",\"floor_count\":1"));
            GameDriver.ToHome();
            GameDriver.Click(TermDefinition.HomePage.Dungeon);
            GameDriver.Click("とけいの洞窟");
            GameDriver.Click(TermDefinition.Common.Confirmation);
            GameDriver.Click(TermDefinition.DungeonConfirmationDialog.GoDungeon);
            GameDriver.RunUntil(() => DungeonDriver.System?.Floor != null);
            DungeonDriver.Step(Dir.E);
            DungeonDriver.Step(Dir.E);
            GameDriver.Click(TermDefinition.Common.Ok);

            Assert.True(GameDriver.RunUntil(() => GameDriver.Dialog<AdventureResultLapRecordDialog>() != null, 60), GameDriver.Screen());
            Assert.Contains("1F", GameDriver.Screen());
            Assert.DoesNotContain("2F", GameDriver.Screen());
        }
    }
}
