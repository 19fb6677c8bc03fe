using System;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Records a run's acts for its replay, or plays a replay back. A replay starts from the
    /// snapshot taken when the player last entered a floor (or a floor event began), so it shows
    /// the end of the run; in playback the acts before the last replayTurns are skipped through.
    /// </summary>
    public class ReplayManager
    {
        readonly int _replayTurns;
        readonly Action<PlayerActRecord> _onPlay;
        readonly Action _onFinished;
        int _position;

        /// <summary>
        /// Records a new run.
        /// </summary>
        public ReplayManager()
            : this(0, new ReplayBuffer(), null, null, true, false)
        {
        }

        /// <param name="onPlay">Called with each act given out in playback (may be null).</param>
        /// <param name="onFinished">Called once when playback has given out every act (may be null).</param>
        /// <param name="isRecording">True: the buffer is recorded on (a resumed run); false: it is played back.</param>
        public ReplayManager(int replayTurns, ReplayBuffer buffer, Action<PlayerActRecord> onPlay, Action onFinished, bool isRecording, bool isEveryplayStartRecording)
        {
            _replayTurns = replayTurns;
            Buffer = buffer;
            _onPlay = onPlay;
            _onFinished = onFinished;
            IsReplaying = !isRecording;
            IsEveryplayStartRecording = isEveryplayStartRecording;
        }

        public ReplayBuffer Buffer { get; private set; }

        public bool IsReplaying { get; private set; }

        /// <summary>
        /// Whether the playback is filmed (shared after the replay).
        /// </summary>
        public bool IsEveryplayStartRecording { get; private set; }

        /// <summary>
        /// Whether the items were sorted in this turn: while recording, since the last recorded
        /// act; in playback, before the act last given out.
        /// </summary>
        public bool ItemSorted { get; private set; }

        /// <summary>
        /// The state the playback starts from.
        /// </summary>
        public DungeonInterruptionData Snapshot { get { return Buffer.Snapshot; } }

        /// <summary>
        /// In playback, whether more than replayTurns acts remain (they are played without
        /// showing them).
        /// </summary>
        public bool IsSkipping { get { return IsReplaying && Buffer.Count - _position > _replayTurns; } }

        public bool IsFinished { get { return IsReplaying && _position >= Buffer.Count; } }

        /// <summary>
        /// The replay starts again from this state (the player entered a floor, a floor event
        /// began).
        /// </summary>
        public void TakeSnapshot(DungeonInterruptionData snapshot)
        {
            if (IsReplaying) return;
            Buffer.Reset(snapshot);
        }

        public void SortItems()
        {
            if (!IsReplaying) ItemSorted = true;
        }

        /// <summary>
        /// Keeps the act (not a discarded one) with the sorting since the last one.
        /// </summary>
        public void Record(PlayerActRecord record)
        {
            if (IsReplaying || record.IsDiscard) return;
            Buffer.Add(record, ItemSorted);
            ItemSorted = false;
        }

        /// <summary>
        /// Gives out the next act of the playback; false when there is none left.
        /// </summary>
        public bool TryGetNext(out PlayerActRecord record)
        {
            record = default(PlayerActRecord);
            if (IsFinished) return false;
            record = Buffer.GetRecord(_position);
            ItemSorted = Buffer.IsItemSorted(_position);
            _position++;
            _onPlay?.Invoke(record);
            if (IsFinished) _onFinished?.Invoke();
            return true;
        }

        public DungeonReplayData ToReplayData()
        {
            return Buffer.ToReplayData();
        }
    }
}
