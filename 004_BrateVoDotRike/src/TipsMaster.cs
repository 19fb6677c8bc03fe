/*
 * A tip record with an id and a memo, registered with TypeRepository so it can be read and written
 * by field index: 0 is Id, 1 is Memo. Id is the one numeric field and also supplies the identity
 * used through IIdentifiable.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A tip placed on a dungeon floor, shown by its id.
    /// </summary>
    public class TipsMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public string Memo { get; set; }

        public TipsMaster(int id = default(int), string memo = null)
        {
            this.Id = id;
            this.Memo = memo;
        }

        static TipsMaster()
        {
            TypeRepository.Register(
                typeof(TipsMaster),
                new ComplexTypeInfo(
                    typeof(TipsMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "memo", 1, false),
                    },
                    -1982806833,
                    () => new TipsMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Memo at index 1 has no numeric form and gives default(Number), as any unknown index
        /// does.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Unknown indexes are ignored; a non-int value for index 0 throws when unboxed, while
        /// index 1 accepts null.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// The identity is derived from the int Id on each read, so changing Id through Set or
        /// SetNumber also changes it.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
