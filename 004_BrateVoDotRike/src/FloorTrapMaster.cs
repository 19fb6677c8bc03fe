/*
 * Holds one row linking a floor id to a trap id with a draw weight, and exposes its fields by
 * position for a generic record layer. The static constructor registers the columns with
 * TypeRepository, and their positions must match the case labels in the four accessor methods.
 * After SetRepository supplies a MasterRepository, TrapMaster resolves TrapId through it on each
 * read.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A trap that can be set on the floors of a floor id; traps are drawn with weights Probability.
    /// </summary>
    public class FloorTrapMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called. TrapMaster uses it unchecked, so reading TrapMaster
        /// earlier throws NullReferenceException.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }

        public int FloorId { get; set; }

        public int TrapId { get; set; }

        public int Probability { get; set; }

        public string Memo { get; set; }

        public FloorTrapMaster(int id = default(int), int floorId = default(int), int trapId = default(int), int probability = default(int), string memo = null)
        {
            this.Id = id;
            this.FloorId = floorId;
            this.TrapId = trapId;
            this.Probability = probability;
            this.Memo = memo;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. The factory
        /// returns a record with all defaults, which is Id 0, TrapId 0 and Memo null.
        /// </summary>
        static FloorTrapMaster()
        {
            TypeRepository.Register(
                typeof(FloorTrapMaster),
                new ComplexTypeInfo(
                    typeof(FloorTrapMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "floor_id", 1, true),
                        new RecordFieldInfo(typeof(int), "trap_id", 2, true),
                        new RecordFieldInfo(typeof(int), "probability", 3, true),
                        new RecordFieldInfo(typeof(string), "memo", 4, false),
                    },
                    1551048639,
                    () => new FloorTrapMaster(),
                    null));
        }

        /// <summary>
        /// Indexes follow the registered column order 0 to 4. An unknown index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.FloorId;
                case 2: return this.TrapId;
                case 3: return this.Probability;
                case 4: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Memo has no numeric form, so index 4 gives default(Number), as an unknown index does.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.FloorId;
                case 2: return (Number)this.TrapId;
                case 3: return (Number)this.Probability;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The casts unbox, so for example a boxed long for TrapId throws InvalidCastException.
        /// Unknown indexes are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.FloorId = (int)value; break;
                case 2: this.TrapId = (int)value; break;
                case 3: this.Probability = (int)value; break;
                case 4: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Only the four int columns are handled, so Memo is untouched by any index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.FloorId = (int)value; break;
                case 2: this.TrapId = (int)value; break;
                case 3: this.Probability = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Calls GetTrap again on every read, so nothing is cached here.
        /// </summary>
        public TrapMaster TrapMaster
        {
            get { return this.MasterRepository.GetTrap(this.TrapId); }
        }
    }
}
