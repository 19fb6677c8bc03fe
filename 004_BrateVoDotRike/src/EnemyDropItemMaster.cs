/*
 * Describes one row of an enemy drop table: which item may drop in which dungeon, with what
 * weight, plus a free-text memo. The static constructor registers its five fields with
 * TypeRepository by index, and the accessors read and write them by those same indices. The Number
 * accessors skip the string memo. Once SetRepository has handed the row the MasterRepository,
 * ItemMaster resolves ItemId to its item record.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An item enemies can drop in a dungeon (EnemyMaster.DropItemTableDungeonMasterId), drawn with weights Probability.
    /// </summary>
    public class EnemyDropItemMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; nothing else in this class sets it.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }

        public int DungeonId { get; set; }

        public int ItemId { get; set; }

        public int Probability { get; set; }

        public string Memo { get; set; }

        public EnemyDropItemMaster(int id = default(int), int dungeonId = default(int), int itemId = default(int), int probability = default(int), string memo = null)
        {
            this.Id = id;
            this.DungeonId = dungeonId;
            this.ItemId = itemId;
            this.Probability = probability;
            this.Memo = memo;
        }

        static EnemyDropItemMaster()
        {
            TypeRepository.Register(
                typeof(EnemyDropItemMaster),
                new ComplexTypeInfo(
                    typeof(EnemyDropItemMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "dungeon_id", 1, true),
                        new RecordFieldInfo(typeof(int), "item_id", 2, true),
                        new RecordFieldInfo(typeof(int), "probability", 3, true),
                        new RecordFieldInfo(typeof(string), "memo", 4, false),
                    },
                    -1537425980,
                    () => new EnemyDropItemMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.DungeonId;
                case 2: return this.ItemId;
                case 3: return this.Probability;
                case 4: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Memo at index 4 has no numeric form, so index 4 falls to the default just like an
        /// unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.DungeonId;
                case 2: return (Number)this.ItemId;
                case 3: return (Number)this.Probability;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.DungeonId = (int)value; break;
                case 2: this.ItemId = (int)value; break;
                case 3: this.Probability = (int)value; break;
                // The string cast accepts null, so Memo can be cleared; a value of any other type
                // throws.
                case 4: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Index 4 (Memo) can be set only through IRecordAccessor.Set; here it and unknown indices
        /// are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.DungeonId = (int)value; break;
                case 2: this.ItemId = (int)value; break;
                case 3: this.Probability = (int)value; break;
            }
        }

        /// <summary>
        /// The identity comes from Id alone, so two rows with the same Id are the same record to
        /// anything that keys by identity.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Looks the item up on every read rather than caching it; before SetRepository has run,
        /// _masters is null and the read throws NullReferenceException.
        /// </summary>
        public ItemMaster ItemMaster
        {
            get { return this.MasterRepository.GetItem(this.ItemId); }
        }
    }
}
