/*
 * Holds a help entry's int id and memo as properties and as fields 0 and 1 through the record
 * accessors, registered with TypeRepository in the static constructor. The id is the only numeric
 * field, so GetNumber and SetNumber act on index 0 alone. IIdentifiable exposes the id as an
 * Identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A help page, shown by its id.
    /// </summary>
    public class HelpMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public string Memo { get; set; }

        public HelpMaster(int id = default(int), string memo = null)
        {
            this.Id = id;
            this.Memo = memo;
        }

        static HelpMaster()
        {
            TypeRepository.Register(
                typeof(HelpMaster),
                new ComplexTypeInfo(
                    typeof(HelpMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "memo", 1, false),
                    },
                    -582876188,
                    () => new HelpMaster(),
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

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // Any other index, including the memo at 1, gives default(Number) rather than
                // failing.
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unknown indexes are ignored, so a wrong index leaves the record unchanged
                // without raising an error.
                case 0: this.Id = (int)value; break;
                case 1: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Only the id can be written as a Number. It goes through Number's explicit
                // conversion to int.
                case 0: this.Id = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
