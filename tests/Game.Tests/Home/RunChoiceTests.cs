using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.UI;
using Game.Tests.DungeonRun;
using Game.Tests.Masters;
using GeneratedCommon.Serialization.Json;
using UnityEngine;
using WelneLio.Storage;
using Xunit;
using static Game.Tests.Jobs.GameDriver;

namespace Game.Tests.Home
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// Choosing a run beyond the plain one: a cleared dungeon's achievements, seals, reward headgear
    /// and checkpoint; a puzzle dungeon's floors.
    /// </summary>
    [Collection("Engine")]
    public class RunChoiceTests
    {
        /// <summary>
        /// The cave cleared once to its last floor without a weapon: its detail shows the
        /// achievement and the seals kept, its reward hat can be put on, and the run may start
        /// from the checkpoint at its level.
        /// </summary>
        [Fact]
        public void AClearedDungeonShowsItsAchievementsAndSealsAndStartsFromItsCheckpoint()
        {
            var dir = Start();
            ToHome();
            var game = new GameModel(new LocalFolderStorage(dir), JsonSerializerFactory.Instance);
            Task.Run(() => game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None)).Wait();
            game.LoadSyncResult();
            game.DungeonModel.SaveAdventureResult(new AdventureResult(dungeonMasterId: 1, characterMasterId: 1, resultType: DungeonResultType.Clear,
                completedFloorNumber: 3, elapsedSeconds: 60, date: DateTimeOffset.Now, @sealed: SealType.All & ~SealType.Weapon));
            Start(dir);
            ToHome();

            Click(TermDefinition.HomePage.Dungeon);
            Click("はじまりの洞窟");
            Click(TermDefinition.DungeonDetailDialog.AcquisitionCondition);
            Assert.Contains(DungeonAchievementType.Clear.Format(), Screen());
            Click(TermDefinition.Common.Close);
            Click("_sealedDetailButton");
            Assert.Equal(new[] { false, true, true, true, true, true, true }, Dialog<SealedDetailDialog>().GetComponentsInChildren<CommonToggle>().Select(x => x.IsOn));
            Click(TermDefinition.Common.Back);

            Click(TermDefinition.Common.Confirmation);
            Click(TermDefinition.Common.Change);
            Click(TermDefinition.Common.Headgear);
            Click("羽根の帽子");
            Assert.Contains("獲得経験値アップx1.1", Screen());
            Click(TermDefinition.Common.Equipment);
            Click(TermDefinition.Common.Back);
            Click(TermDefinition.DungeonConfirmationDialog.GoDungeon);
            Click(string.Format(TermDefinition.DungeonCheckpointDialog.CheckpointStartFormat, 2));

            Assert.True(RunUntil(() => DungeonDriver.System?.Floor != null));
            Assert.Equal((2, 2, 12), (DungeonDriver.System.FloorNumber, DungeonDriver.System.Player.LevelValue, DungeonDriver.System.Player.Headgear?.Id));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// A puzzle dungeon offers its floors instead of the confirmation: a floor not reached yet
        /// is refused, the first starts with the tutorial character.
        /// </summary>
        [Fact]
        public void APuzzleDungeonStartsOnAnOpenFloorOnly()
        {
            Start();
            ToHome();
            Click(TermDefinition.HomePage.Dungeon);
            Click("からくりの洞窟");
            Click(TermDefinition.Common.Confirmation);
            Click(string.Format(TermDefinition.PuzzleFloorSelectionContent.FloorNumberFormat, 2));
            Assert.Contains(TermDefinition.PuzzleFloorSelectionDialog.Locked, Screen());
            Click(TermDefinition.Common.Close);
            Assert.NotNull(Dialog<PuzzleFloorSelectionDialog>());

            Click(string.Format(TermDefinition.PuzzleFloorSelectionContent.FloorNumberFormat, 1));
            Click(TermDefinition.Common.Ok);
            Assert.True(RunUntil(() => DungeonDriver.System?.Floor != null));
            Assert.True(DungeonDriver.System.IsPuzzleDungeon);
            Assert.Equal((1, "アリス"), (DungeonDriver.System.FloorNumber, DungeonDriver.System.Player.Name));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
