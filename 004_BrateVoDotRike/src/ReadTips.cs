/*
 * Records that a tip was read, as a row id, a dungeon id and a tips id, all plain integers. The
 * static constructor registers them as numeric fields 0 to 2. Get/Set and GetNumber/SetNumber each
 * cover those same three indices. Id doubles as the IIdentifiable identity, and no repository is
 * involved.
 */
using WelneLio.Inventories;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // ReadTips
    public class ReadTips : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IIdentifiable
    {
        public int Id
        {
            get;
            set;
        }

        public int DungeonId
        {
            get;
            set;
        }

        public int TipsId
        {
            get;
            set;
        }

        public ReadTips(int id = default(int), int dungeonId = default(int), int tipsId = default(int))
        {
            this.Id = id;
            this.DungeonId = dungeonId;
            this.TipsId = tipsId;
        }

        static ReadTips()
        {
            // Registration happens in the static constructor, which runs once before the type is
            // first used. The factory produces a record with all three values at zero.
            TypeRepository.Register(typeof(ReadTips), new ComplexTypeInfo(typeof(ReadTips), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(int), "dungeon_id", 1, true),
                new RecordFieldInfo(typeof(int), "tips_id", 2, true),
            }, -797631407, () => new ReadTips(0, 0, 0), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.DungeonId;
                case 2: return this.TipsId;
                // Indices outside 0 to 2 yield null here and default(Number) from GetNumber, and
                // both setters ignore them.
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.DungeonId;
                case 2: return (Number)this.TipsId;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // A null or a value that is not a boxed int makes this unboxing throw.
                case 0: this.Id = (int)value; break;
                case 1: this.DungeonId = (int)value; break;
                case 2: this.TipsId = (int)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Each value is narrowed from Number through an explicit int conversion.
                case 0: this.Id = (int)value; break;
                case 1: this.DungeonId = (int)value; break;
                case 2: this.TipsId = (int)value; break;
            }
        }

        /// <summary>
        /// Only Id feeds the identity; DungeonId and TipsId play no part in it.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

    }

}
