/*
 * Records an item id and a drop probability for one crystal, and resolves the id to an ItemMaster
 * through the master repository. Both fields are ints, registered at indices 0 and 1 and handled
 * the same way by the object and number accessors. The repository must be injected through
 * IDependent before ItemMaster is read.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The crystal an enemy drops, with its probability (percent).
    /// </summary>
    public class DropCrystal : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int ItemMasterId { get; set; }

        /// <summary>
        /// Stored as given; nothing here limits it to 0 to 100 or checks it at all.
        /// </summary>
        public int Probability { get; set; }

        public DropCrystal(int itemMasterId = default(int), int probability = default(int))
        {
            this.ItemMasterId = itemMasterId;
            this.Probability = probability;
        }

        static DropCrystal()
        {
            TypeRepository.Register(
                typeof(DropCrystal),
                new ComplexTypeInfo(
                    typeof(DropCrystal),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "item_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "probability", 1, true),
                    },
                    -720875816,
                    () => new DropCrystal(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ItemMasterId;
                case 1: return this.Probability;
                default: return null;
            }
        }

        /// <summary>
        /// Both ints convert to Number explicitly; any other index gives default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ItemMasterId;
                case 1: return (Number)this.Probability;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Both cases unbox to int, so value must be a boxed int; an unknown index is ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Probability = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Probability = (int)value; break;
            }
        }

        /// <summary>
        /// Null until SetRepository is called.
        /// </summary>
        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Looks the item up on every read, with no caching. Reading it before SetRepository
        /// dereferences a null repository and throws NullReferenceException.
        /// </summary>
        public ItemMaster ItemMaster
        {
            get { return this.MasterRepository.GetItem(this.ItemMasterId); }
        }
    }
}
