/*
 * Pairs a client platform with the id an item has on it, and lets the pair be read and written as
 * a record by field index. The static constructor registers the two fields with TypeRepository in
 * the same order the Get and Set switches use, so index 0 is Platform and 1 is ItemId. The
 * registered factory makes an empty instance with the default platform and a null id.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The id a store, leaderboard or achievement has on one platform.
    /// </summary>
    public class PlatformId : IRecordAccessor, IRecordNumberAccessor
    {
        public ClientPlatformType Platform { get; set; }

        public string ItemId { get; set; }

        public PlatformId(ClientPlatformType platform = default(ClientPlatformType), string itemId = null)
        {
            this.Platform = platform;
            this.ItemId = itemId;
        }

        /// <summary>
        /// Runs once, before the class is first instantiated or a static member is used, so the
        /// registration happens then and not at program start.
        /// </summary>
        static PlatformId()
        {
            TypeRepository.Register(
                typeof(PlatformId),
                new ComplexTypeInfo(
                    typeof(PlatformId),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(ClientPlatformType), "platform", 0, true),
                        new RecordFieldInfo(typeof(string), "item_id", 1, false),
                    },
                    -716867413,
                    () => new PlatformId(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Platform;
                case 1: return this.ItemId;
                default: return null;
            }
        }

        /// <summary>
        /// Only Platform has a numeric form: the enum goes through int into Number. Index 1
        /// (ItemId) gives default(Number), as any unknown index does.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)(int)this.Platform;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored; a value that doesn't match the cast for its index throws
        /// InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Platform = (ClientPlatformType)value; break;
                case 1: this.ItemId = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Platform = (ClientPlatformType)(int)value; break;
            }
        }
    }
}
