using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;

namespace InGame
{
    /// <summary>
    /// Suspends a run and resumes it: its state and its replay so far are kept in two storages
    /// until the run is resumed and over, or given up.
    /// </summary>
    public class InterruptionManager
    {
        readonly RecordStorage _storage;
        readonly RecordStorage _replayStorage;

        public InterruptionManager(RecordStorage interruptionStorage, RecordStorage replayInterruptionStorage)
        {
            _storage = interruptionStorage;
            _replayStorage = replayInterruptionStorage;
        }

        public bool Exists()
        {
            return _storage.Exists();
        }

        /// <summary>
        /// The suspended run's state (its masters are still to be set); null when there is none.
        /// </summary>
        public DungeonInterruptionData Read()
        {
            return _storage.Read<DungeonInterruptionData>();
        }

        public void Write(DungeonInterruptionData data, ReplayManager replayManager)
        {
            _storage.Write(data);
            _replayStorage.Write(replayManager.ToReplayData());
        }

        /// <summary>
        /// Goes on recording the replay of the suspended run.
        /// </summary>
        public ReplayManager CreateReplayManager()
        {
            return new ReplayManager(0, ReplayBuffer.From(_replayStorage.Read<DungeonReplayData>()), null, null, true, false);
        }

        public void Delete()
        {
            _storage.Delete();
            _replayStorage.Delete();
        }
    }
}
