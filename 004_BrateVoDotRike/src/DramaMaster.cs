/*
 * Serializable master row that groups dramas under a numeric id, exposes that id through
 * IIdentifiable, and passes the master repository down to its dramas. The fields id, dramas and
 * memo are registered at indices 0 to 2. Only the id is numeric, so the number accessors handle
 * index 0 alone, while the array and the memo move only through Get and Set.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The dramas of one DramaCategory; the id is the category.
    /// </summary>
    public class DramaMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int Id { get; set; }

        /// <summary>
        /// May be null; SetRepository then skips it.
        /// </summary>
        public Drama[] Dramas { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter is optional, so the registered factory builds a row with id 0 and null
        /// dramas and memo.
        /// </summary>
        public DramaMaster(int id = default(int), Drama[] dramas = null, string memo = null)
        {
            this.Id = id;
            this.Dramas = dramas;
            this.Memo = memo;
        }

        static DramaMaster()
        {
            TypeRepository.Register(
                typeof(DramaMaster),
                new ComplexTypeInfo(
                    typeof(DramaMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(Drama[]), "dramas", 1, false),
                        new RecordFieldInfo(typeof(string), "memo", 2, false),
                    },
                    1106152283,
                    () => new DramaMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Dramas;
                case 2: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only Id has a numeric form; indices 1 and 2 return default(Number), the same as an
        /// unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Dramas = (Drama[])value; break;
                case 2: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Indices 1 and 2 are ignored here; Dramas and Memo can only be set through
        /// IRecordAccessor.Set.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// Exposes the int id as an Identity through ToIdentity.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the repository first, then forwards the same repository to the Dramas array; when
        /// Dramas is null, nothing further happens.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Dramas != null) this.Dramas.SetRepository(repository);
        }
    }
}
