using GeneratedCommon.Dependency;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;

namespace InGame
{
    /// <summary>
    /// Keeps the result of a finished run until its end processing (the result dialogs, the
    /// saving of the adventure result) is done, so that a run stopped in between is only
    /// processed again; or tells that the run was suspended instead.
    /// </summary>
    public class DungeonResultManager
    {
        readonly RecordStorage _storage;
        readonly MasterRepository _masters;

        public DungeonResultManager(RecordStorage storage, MasterRepository masters)
        {
            _storage = storage;
            _masters = masters;
        }

        public DungeonResultData ResultData { get; private set; }

        /// <summary>
        /// The run was suspended: there is no result to process.
        /// </summary>
        public bool IsInterrupted { get; private set; }

        public bool Exists()
        {
            return _storage.Exists();
        }

        /// <summary>
        /// Reads the kept result back.
        /// </summary>
        public void Resume()
        {
            ResultData = _storage.Read<DungeonResultData>();
            ResultData.SetRepository(_masters);
        }

        public void Write(DungeonResultData resultData)
        {
            resultData.SetRepository(_masters);
            ResultData = resultData;
            _storage.Write(resultData);
        }

        public void Interrupt()
        {
            IsInterrupted = true;
        }

        public void OverwriteResultType(DungeonResultType resultType)
        {
            ResultData.ResultType = resultType;
            _storage.Write(ResultData);
        }

        /// <summary>
        /// The result's replay, for saving it (with the adventure result).
        /// </summary>
        public ReplayManager CreateReplayManager(int replayTurns)
        {
            return new ReplayManager(replayTurns, ReplayBuffer.From(ResultData.DungeonReplayData), null, null, false, false);
        }

        public void Delete()
        {
            _storage.Delete();
        }
    }
}
