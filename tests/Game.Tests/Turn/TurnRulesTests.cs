/*
 * Tests rules around a dungeon run outside the engine loop: the byte form of a player-act record,
 * the turn limits that raise a squall, gallery achievements counted during a run, what a finished
 * run keeps and the round trip of a suspended run. Tests that need a game build a GameModel over
 * their own folder under the temp path, with masters loaded from the shipped JSON. The folder is
 * deleted when xUnit disposes the test class.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using InGame;
using WelneLio.Storage;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Turn
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    public class TurnRulesTests : IDisposable
    {
        /// <summary>
        /// Gets a fresh name per instance; xUnit creates one instance per test, so tests never
        /// share stored files.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "turnrules-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Builds a game on the test's folder, loads the shipped masters into it and then loads the
        /// sync result, in that order.
        /// </summary>
        async Task<GameModel> StartAsync()
        {
            var game = new GameModel(new LocalFolderStorage(_folder), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            return game;
        }

        [Fact]
        public void ARecordComesBackFromItsBytes()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            new PlayerActRecord(PlayerActType.ApplyOwnItemByOwnItem, Dir.SW, 12, -3).Write(writer);
            // The discard record follows the first one in the same stream, so reading both back in
            // turn also checks that each Read stops at the end of its own record.
            PlayerActRecord.Discard.Write(writer);
            stream.Position = 0;
            var reader = new BinaryReader(stream);

            var record = PlayerActRecord.Read(reader);
            Assert.Equal((PlayerActType.ApplyOwnItemByOwnItem, Dir.SW, 12, -3), (record.Type, record.Dir, record.ItemId, record.Value));
            Assert.False(record.IsDiscard);
            Assert.True(PlayerActRecord.Read(reader).IsDiscard);
            // Both records together take 20 bytes, so any change to the layout fails here.
            Assert.Equal(20, stream.Length);
        }

        [Fact]
        public void TheSquallComesOnItsTurnAndNeverOnADebugFloor()
        {
            // Sets two limits: a warning at 500 turns and, at 1000, one that moves on to the next
            // floor.
            var squall = new SquallEventManager(new[] { new ActionLimitInfo(500, "warn", false), new ActionLimitInfo(1000, "blow", true) });

            // Below the first limit there is nothing to report; from 500 the warning applies.
            Assert.Null(squall.FindActionLimitInfo(499, 2));
            Assert.Equal("warn", squall.FindActionLimitInfo(500, 2).Message);
            Assert.True(squall.FindActionLimitInfo(1000, 2).IsMoveNextFloor);
            // With 0 as the second argument no limit is found even at 1000 turns, and a manager
            // built with no limits finds none.
            Assert.Null(squall.FindActionLimitInfo(1000, 0));
            Assert.Null(new SquallEventManager(null).FindActionLimitInfo(500, 2));
        }

        [Fact]
        public async Task ARunsGalleryRecordsCountTheKillsByGalleryAndTheItemsOnce()
        {
            var masters = await MasterData.LoadAsync(MasterData.ShippedJson);
            var recorder = new DungeonAchievementRecorder(masters);
            // Enemy 2 is killed twice and drops a crystal once; item 4 is acquired twice.
            recorder.RecordKilled(2);
            recorder.RecordKilled(2);
            recorder.RecordCrystalDropped(2);
            recorder.RecordAcquiredItem(4);
            recorder.RecordAcquiredItem(4);

            var enemy = recorder.Achievements.OfType<GalleryAchievementEnemy>().Single();
            // The kills fold into one enemy entry that carries both counts, and the repeated item
            // folds into one item entry.
            Assert.Equal((2, 2, 2, 1), (enemy.GalleryMasterId, enemy.EnemyMasterId, enemy.KilledCount, enemy.CrystalDroppedCount));
            Assert.Equal(4, recorder.Achievements.OfType<GalleryAchievementItem>().Single().ItemMasterId);
        }

        [Fact]
        public async Task TheResultKeepsWhatItsKindBringsHomeAndCursedEquipmentComesOff()
        {
            var game = await StartAsync();
            // Items 1 and 2 are the equipped ones; item 2 is built with its last flag set, and the
            // clear result reports it as cursed equipment.
            var items = new[] { new Item(1, 1, 2), new Item(2, 2, 0, null, true), new Item(3, 4), new Item(4, 10) };
            var player = new PlayerInterruptionData(exp: 30, gold: 120, items: items.Select(e => new ItemInterruptionData(e)).ToArray(), equipmentItemIds: new[] { 1, 2 });
            var manager = new DungeonResultManager(game.DungeonModel.DungeonResultStorage, game.Masters);
            // The result is stored as a game over, but each GetDungeonResult call below passes its
            // own result type, and that type decides what the run brings home.
            manager.Write(new DungeonResultData(1, DungeonResultType.GameOver, 1, 40, 7, 2, 90, playerCharacterMasterId: 1, playerInterruptionData: player));
            var master = game.Masters.GetDungeon(1);

            var clear = MainSystem.GetDungeonResult(game.Masters, DungeonResultType.GameClear, manager, master);
            // A clear keeps items 1 to 3 but not item 4. It lists only item 1 as still equipped
            // and item 2 as cursed equipment taken off.
            Assert.Equal(new[] { 1, 2, 3 }, clear.BaggageItems.Select(e => e.Id));
            Assert.Equal(new[] { 1 }, clear.EquippedItemIds);
            Assert.Equal(new[] { 2 }, clear.CursedEquippedItemIds);
            Assert.Equal((2, 150, 2), (clear.AdventureResult.CompletedFloorNumber, clear.AdventureResult.Score, clear.AdventureResult.Weapon.Value));
            // Escaping with only weapon and shield keeps just the two equipped items.
            Assert.Equal(new[] { 1, 2 }, MainSystem.GetDungeonResult(game.Masters, DungeonResultType.EscapeWithOnlyWeaponAndShield, manager, master).BaggageItems.Select(e => e.Id));
            var over = MainSystem.GetDungeonResult(game.Masters, DungeonResultType.GameOver, manager, master);
            // A game over keeps no baggage and reports one completed floor, against two for the
            // clear.
            Assert.Empty(over.BaggageItems);
            Assert.Equal((1, DungeonResultType.GameOver, 40), (over.AdventureResult.CompletedFloorNumber, over.ResultType, over.AdventureResult.ElapsedTurns));
        }

        [Fact]
        public async Task ASuspendedRunKeepsItsFloorAndClock()
        {
            var game = await StartAsync();
            var interruption = new InterruptionManager(game.DungeonModel.DungeonInterruptionStorage, game.DungeonModel.DungeonReplayInterruptionStorage);
            var data = new DungeonInterruptionData(dungeonId: 1, playerCharacterMasterId: 1)
            {
                FloorNumber = 2,
                FloorGenerationRandomSeed = 77,
                FloorTurnCount = 5,
                DungeonTurnCount = 60,
                ElapsedSeconds = 301,
                FieldItems = new[] { new ItemInterruptionData(new Item(8, 4)) },
                FieldItemLocs = new[] { new Loc(3, 4).ToInterruptionData() },
                Traps = new[] { new TrapInterruptionData(1, new Loc(2, 2).ToInterruptionData(), true) },
                Minimap = new[] { 1, 2 },
                IsStartFromCheckpoint = true,
            };
            // A fresh ReplayManager is written alongside the data; only the interruption data is
            // read back here.
            interruption.Write(data, new ReplayManager());

            // Every field set above comes back, including the checkpoint flag and the trap's
            // discovered state.
            var read = interruption.Read();
            Assert.Equal((2, 77, 5, 60, 301, true), (read.FloorNumber, read.FloorGenerationRandomSeed, read.FloorTurnCount, read.DungeonTurnCount, read.ElapsedSeconds, read.IsStartFromCheckpoint));
            Assert.Equal(4, read.FieldItems.Single().Item.ItemMasterId);
            Assert.Equal(new Loc(3, 4), Loc.From(read.FieldItemLocs.Single()));
            Assert.True(read.Traps.Single().IsDiscovered);
            Assert.Equal(new[] { 1, 2 }, read.Minimap);
        }
    }
}
