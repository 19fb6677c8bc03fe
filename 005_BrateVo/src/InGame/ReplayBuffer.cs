using System;
using System.Collections.Generic;
using System.IO;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The player's acts since the replay's snapshot (the state it starts from), each with whether
    /// the items were sorted before it.
    /// </summary>
    public class ReplayBuffer
    {
        readonly List<PlayerActRecord> _records = new List<PlayerActRecord>();
        readonly List<bool> _itemSorted = new List<bool>();

        public DungeonInterruptionData Snapshot { get; private set; }

        public int Count { get { return _records.Count; } }

        public PlayerActRecord GetRecord(int index)
        {
            return _records[index];
        }

        public bool IsItemSorted(int index)
        {
            return _itemSorted[index];
        }

        public void Add(PlayerActRecord record, bool itemSorted)
        {
            _records.Add(record);
            _itemSorted.Add(itemSorted);
        }

        /// <summary>
        /// Starts the replay again from the given state, without acts.
        /// </summary>
        public void Reset(DungeonInterruptionData snapshot)
        {
            Snapshot = snapshot;
            _records.Clear();
            _itemSorted.Clear();
        }

        /// <summary>
        /// Each act is PlayerActRecord's ten bytes and one byte for the sorting.
        /// </summary>
        public DungeonReplayData ToReplayData()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                for (var i = 0; i < Count; i++)
                {
                    _records[i].Write(writer);
                    writer.Write(_itemSorted[i]);
                }
                writer.Flush();
                return new DungeonReplayData(Snapshot, Convert.ToBase64String(stream.ToArray()));
            }
        }

        /// <summary>
        /// The buffer of a saved replay; empty for none.
        /// </summary>
        public static ReplayBuffer From(DungeonReplayData data)
        {
            var buffer = new ReplayBuffer();
            if (data == null) return buffer;
            buffer.Snapshot = data.Snapshot;
            using (var reader = new BinaryReader(new MemoryStream(Convert.FromBase64String(data.Records ?? string.Empty))))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    buffer.Add(PlayerActRecord.Read(reader), reader.ReadBoolean());
                }
            }
            return buffer;
        }
    }
}
