/*
 * Pairs an item master id with an integer value and resolves that id to an ItemMaster through a
 * MasterRepository. Both fields are numeric and registered at indices 0 and 1, so either accessor
 * pair can read or write them. The repository must be supplied through SetRepository before the
 * ItemMaster property is read, since that property looks the id up in it.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // RewardItem
    public class RewardItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Set only by SetRepository.
        /// </summary>
        protected MasterRepository _masters;

        public int ItemMasterId
        {
            get;
            set;
        }

        public int Value
        {
            get;
            set;
        }

        public RewardItem(int itemMasterId = default(int), int value = default(int))
        {
            this.ItemMasterId = itemMasterId;
            this.Value = value;
        }

        static RewardItem()
        {
            TypeRepository.Register(typeof(RewardItem), new ComplexTypeInfo(typeof(RewardItem), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "item_master_id", 0, true),
                new RecordFieldInfo(typeof(int), "value", 1, true),
            }, 982535901, () => new RewardItem(0, 0), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ItemMasterId;
                case 1: return this.Value;
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ItemMasterId;
                // Value goes out unchanged as a Number; for instance, a value of 300 becomes the
                // Number for 300.
                case 1: return (Number)this.Value;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Value = (int)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.ItemMasterId = (int)value; break;
                case 1: this.Value = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => _masters;
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            // Nothing is forwarded, because both fields are plain integers with no nested records.
            _masters = repository;
        }

        /// <summary>
        /// Looked up on every read, not cached, so the result follows whatever the repository
        /// returns for the current ItemMasterId.
        /// </summary>
        public ItemMaster ItemMaster => this.MasterRepository.GetItem(this.ItemMasterId);

    }

}
