/*
 * Each test instance gets its own temp folder, and StartAsync builds a GameModel over it, loading
 * the shipped masters and then the sync result. After each write, new managers are created over
 * the same storages, so each check reads what was stored rather than what one object holds in
 * memory. The replay test needs no storage: it records acts, turns them into replay data and plays
 * them back through a second ReplayManager.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization.Json;
using Game.Tests.Masters;
using InGame;
using WelneLio.Storage;
using Xunit;
using Assert = Xunit.Assert;

namespace Game.Tests.Pages
{
    using GameModel = BrateVo.DotRike.Game.GameModel;

    /// <summary>
    /// The run's storages as DungeonPage uses them: a suspended run, a finished run's result and
    /// the replays, written through the game's own storages and read back by new managers.
    /// </summary>
    public class RunManagersTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder, and Dispose
        /// deletes it with everything inside.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "runmanagers-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        async Task<GameModel> StartAsync()
        {
            var game = new GameModel(new LocalFolderStorage(_folder), JsonSerializerFactory.Instance);
            await game.LoadMastersAsync(new MasterApi(MasterData.Core(MasterData.ShippedJson)), CancellationToken.None);
            game.LoadSyncResult();
            return game;
        }

        /// <summary>
        /// Each call makes a new manager over the same two storages, the run's data and its replay.
        /// </summary>
        static InterruptionManager Interruption(GameModel game) =>
            new InterruptionManager(game.DungeonModel.DungeonInterruptionStorage, game.DungeonModel.DungeonReplayInterruptionStorage);

        [Fact]
        public async Task ASuspendedRunIsReadBackWithItsReplayAndThenRemoved()
        {
            var game = await StartAsync();
            // A fresh folder holds no suspended run.
            Assert.False(Interruption(game).Exists());

            var recording = new ReplayManager();
            recording.Record(new PlayerActRecord(PlayerActType.Move, Dir.E));
            // The run's data and the replay recorded so far are written together.
            Interruption(game).Write(new DungeonInterruptionData(dungeonId: 1, playerCharacterMasterId: 1), recording);

            var resumed = Interruption(game);
            Assert.True(resumed.Exists());
            var data = resumed.Read();
            Assert.Equal(1, data.DungeonId);
            Assert.Equal(1, data.PlayerCharacterMasterId);
            // The replay manager built from storage starts with the stored Move. Recording Attack
            // appends to it, so the buffer holds 2 acts with the Move first, and it is not
            // replaying.
            var replay = resumed.CreateReplayManager();
            replay.Record(new PlayerActRecord(PlayerActType.Attack, Dir.S));
            Assert.False(replay.IsReplaying);
            Assert.Equal(2, replay.Buffer.Count);
            Assert.Equal(PlayerActType.Move, replay.Buffer.GetRecord(0).Type);

            // Deleting removes the replay along with the data: a new manager finds no run and an
            // empty buffer.
            resumed.Delete();
            Assert.False(Interruption(game).Exists());
            Assert.Equal(0, Interruption(game).CreateReplayManager().Buffer.Count);
        }

        [Fact]
        public async Task AFinishedRunsResultStaysUntilItsEndProcessingDeletesIt()
        {
            var game = await StartAsync();
            var manager = new DungeonResultManager(game.DungeonModel.DungeonResultStorage, game.Masters);
            Assert.False(manager.Exists());
            manager.Write(new DungeonResultData(resultType: DungeonResultType.GameOver, dungeonId: 1, playerCharacterMasterId: 1));

            // Read back by a new manager, the result is GameOver and not a tutorial run.
            var resumed = new DungeonResultManager(game.DungeonModel.DungeonResultStorage, game.Masters);
            Assert.True(resumed.Exists());
            resumed.Resume();
            Assert.Equal(DungeonResultType.GameOver, resumed.ResultData.ResultType);
            Assert.False(resumed.ResultData.IsTutorial);
            // The overwrite is stored, so a third manager resumes with Salvation.
            resumed.OverwriteResultType(DungeonResultType.Salvation);

            var again = new DungeonResultManager(game.DungeonModel.DungeonResultStorage, game.Masters);
            again.Resume();
            Assert.Equal(DungeonResultType.Salvation, again.ResultData.ResultType);
            again.Delete();
            Assert.False(again.Exists());
        }

        [Fact]
        public void AReplayKeepsTheActsSinceItsSnapshotAndPlaysTheLastTurnsShown()
        {
            var recording = new ReplayManager();
            recording.Record(new PlayerActRecord(PlayerActType.Move, Dir.N));
            // The Move recorded before the snapshot isn't played back; the snapshot and the item
            // sort are recorded ahead of the acts that follow.
            recording.TakeSnapshot(new DungeonInterruptionData(dungeonId: 2));
            recording.SortItems();
            recording.Record(new PlayerActRecord(PlayerActType.UseOwnItem, Dir.W, 7, 1));
            recording.Record(PlayerActRecord.Discard);
            recording.Record(new PlayerActRecord(PlayerActType.Move, Dir.E));
            recording.Record(new PlayerActRecord(PlayerActType.Attack, Dir.E));

            // The recording is turned into replay data and a buffer for a new manager to play
            // from.
            var playback = new ReplayManager(2, ReplayBuffer.From(recording.ToReplayData()), null, null, false, false);
            Assert.Equal(2, playback.Snapshot.DungeonId);
            PlayerActRecord record;
            Assert.True(playback.IsSkipping);
            Assert.True(playback.TryGetNext(out record));
            Assert.Equal(new PlayerActRecord(PlayerActType.UseOwnItem, Dir.W, 7, 1), record);
            // ItemSorted is set when the act after the sort is returned and cleared on the next
            // one.
            Assert.True(playback.ItemSorted);
            Assert.False(playback.IsSkipping);
            Assert.True(playback.TryGetNext(out record));
            Assert.False(playback.ItemSorted);
            Assert.True(playback.TryGetNext(out record));
            Assert.Equal(PlayerActType.Attack, record.Type);
            // After the Attack the playback is finished and gives no more acts.
            Assert.True(playback.IsFinished);
            Assert.False(playback.TryGetNext(out record));
        }
    }
}
