using System.IO;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// One player act as the replay and the interruption data keep it: the act type, the facing,
    /// and an item id and a value whose meaning depends on the type (0 when unused). Discard marks
    /// acts that are not kept.
    /// </summary>
    public struct PlayerActRecord
    {
        public static readonly PlayerActRecord Discard = new PlayerActRecord(PlayerActType.Discard, Dir.N, 0, 0);

        public PlayerActRecord(PlayerActType type, Dir dir, int itemId = 0, int value = 0)
            : this()
        {
            Type = type;
            Dir = dir;
            ItemId = itemId;
            Value = value;
        }

        public PlayerActType Type { get; private set; }

        public Dir Dir { get; private set; }

        public int ItemId { get; private set; }

        public int Value { get; private set; }

        public bool IsDiscard { get { return Type == PlayerActType.Discard; } }

        /// <summary>
        /// Ten bytes: type, facing, then the item id and the value as little-endian ints.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            writer.Write((byte)Type);
            writer.Write((sbyte)Dir);
            writer.Write(ItemId);
            writer.Write(Value);
        }

        public static PlayerActRecord Read(BinaryReader reader)
        {
            var type = (PlayerActType)reader.ReadByte();
            var dir = (Dir)reader.ReadSByte();
            var itemId = reader.ReadInt32();
            return new PlayerActRecord(type, dir, itemId, reader.ReadInt32());
        }
    }
}
