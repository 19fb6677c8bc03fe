/*
 * Holds one level-table row and exposes it as an indexed record: index 0 Level, 1 Exp, 2 Memo,
 * matching the field list the static constructor registers with TypeRepository. Both int fields
 * can also be read and written as Number, while Memo goes only through the object accessors. The
 * row's identity through IIdentifiable is built from Level alone, so Exp and Memo play no part in
 * it.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// One row of the level table: the total experience (Exp) a player needs to reach Level.
    /// A table is keyed by level.
    /// </summary>
    public class PlayerExpMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Level { get; set; }

        public int Exp { get; set; }

        public string Memo { get; set; }

        public PlayerExpMaster(int level = default(int), int exp = default(int), string memo = null)
        {
            this.Level = level;
            this.Exp = exp;
            this.Memo = memo;
        }

        /// <summary>
        /// Runs once, when the class is first used; the field order here must stay in step with the
        /// index switches below.
        /// </summary>
        static PlayerExpMaster()
        {
            TypeRepository.Register(
                typeof(PlayerExpMaster),
                new ComplexTypeInfo(
                    typeof(PlayerExpMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "level", 0, true),
                        new RecordFieldInfo(typeof(int), "exp", 1, true),
                        new RecordFieldInfo(typeof(string), "memo", 2, false),
                    },
                    405817058,
                    () => new PlayerExpMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Level;
                case 1: return this.Exp;
                case 2: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Memo has no numeric form, so index 2 falls to default(Number) along with any unknown
        /// index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Level;
                case 1: return (Number)this.Exp;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The casts unbox directly, so a boxed long or any other non-int for index 0 or 1 throws
        /// InvalidCastException; unknown indexes do nothing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Level = (int)value; break;
                case 1: this.Exp = (int)value; break;
                case 2: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Level = (int)value; break;
                case 1: this.Exp = (int)value; break;
            }
        }

        /// <summary>
        /// For example, the row for level 5 takes its identity from 5, whatever its Exp is.
        /// </summary>
        Identity IIdentifiable.Id => this.Level.ToIdentity();
    }
}
