/*
 * Wraps one Item as a record with a single field, item at index 0, reachable as a property and
 * through the record accessors. It is registered with TypeRepository in the static constructor. It
 * holds no numbers, so the number accessors return default(Number) or do nothing. A repository
 * passed in through IDependent is stored and forwarded to the item.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A saved item of an interrupted dungeon run.
    /// </summary>
    public class ItemInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public Item Item { get; set; }

        public ItemInterruptionData(Item item = null)
        {
            this.Item = item;
        }

        static ItemInterruptionData()
        {
            TypeRepository.Register(
                typeof(ItemInterruptionData),
                new ComplexTypeInfo(
                    typeof(ItemInterruptionData),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(Item), "item", 0, false),
                    },
                    901590070,
                    () => new ItemInterruptionData(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Item;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // A null value sets Item to null, and a value that is not an Item throws
                // InvalidCastException.
                case 0: this.Item = (Item)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// The item receives the repository only if it is set at this moment. An Item assigned
        /// afterwards does not get it.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Item != null) this.Item.SetRepository(repository);
        }
    }
}
