/*
 * Holds the settings for building one floor, keyed by a floor id from FloorMaster, and exposes its
 * 23 columns by position for a generic record layer. The static constructor registers the columns
 * with TypeRepository. The index of each RecordFieldInfo must match the case labels in Get, Set,
 * GetNumber and SetNumber, so inserting a column means renumbering all five places. Once
 * SetRepository supplies a MasterRepository, FixedFloorMaster and PrearrangedItemMasters resolve
 * stored ids through it on each read. IsFixedFloor needs no repository.
 */
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// How one floor is made (its id is a floor id of FloorMaster): a fixed layout when FixedFloorMasterId is set,
    /// else a random map of the given size and counts. Rates and probabilities are percentages.
    /// </summary>
    public class FloorSettingMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Set only through SetRepository. FixedFloorMaster and PrearrangedItemMasters dereference
        /// it without a null check.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }

        /// <summary>
        /// Null means there is no fixed layout. Any value, including 0, makes IsFixedFloor true and
        /// is the id passed to GetFixedFloor.
        /// </summary>
        public int? FixedFloorMasterId { get; set; }

        public bool IsSpotlight { get; set; }

        public int MapChipId { get; set; }

        /// <summary>
        /// FloorColSize and FloorRowSize are stored exactly as given; this class applies no range
        /// to them.
        /// </summary>
        public int FloorColSize { get; set; }

        public int FloorRowSize { get; set; }

        /// <summary>
        /// DiggingRate, WaterRate and EnemyHouseProbability are percentages, so a value of 30 means
        /// 30 out of 100. This class stores them without clamping.
        /// </summary>
        public int DiggingRate { get; set; }

        public int WaterRate { get; set; }

        public int EnemyHouseProbability { get; set; }

        /// <summary>
        /// Each Min and Max pair is stored as two independent values. This class does not require
        /// Min to be at most Max, so that ordering has to come from the data.
        /// </summary>
        public int MinRoomCount { get; set; }

        public int MaxRoomCount { get; set; }

        public int MinEnemyCount { get; set; }

        public int MaxEnemyCount { get; set; }

        public int MinItemCount { get; set; }

        public int MaxItemCount { get; set; }

        public int MinTrapCount { get; set; }

        public int MaxTrapCount { get; set; }

        public int EnemyHouseEnemyCount { get; set; }

        public int EnemyHouseItemCount { get; set; }

        public int EnemyHouseTrapCount { get; set; }

        /// <summary>
        /// Both arrays are null when the constructor is not given them. PrearrangedItemMasters
        /// resolves the item ids, but no property here resolves PrearrangedEnemyIds.
        /// </summary>
        public int[] PrearrangedItemMasterIds { get; set; }

        public int[] PrearrangedEnemyIds { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, so the registered factory's call with no arguments gives
        /// Id 0, no fixed floor, false, zero counts and null arrays.
        /// </summary>
        public FloorSettingMaster(int id = default(int), int? fixedFloorMasterId = null, bool isSpotlight = default(bool), int mapChipId = default(int), int floorColSize = default(int), int floorRowSize = default(int), int diggingRate = default(int), int waterRate = default(int), int enemyHouseProbability = default(int), int minRoomCount = default(int), int maxRoomCount = default(int), int minEnemyCount = default(int), int maxEnemyCount = default(int), int minItemCount = default(int), int maxItemCount = default(int), int minTrapCount = default(int), int maxTrapCount = default(int), int enemyHouseEnemyCount = default(int), int enemyHouseItemCount = default(int), int enemyHouseTrapCount = default(int), int[] prearrangedItemMasterIds = null, int[] prearrangedEnemyIds = null, string memo = null)
        {
            this.Id = id;
            this.FixedFloorMasterId = fixedFloorMasterId;
            this.IsSpotlight = isSpotlight;
            this.MapChipId = mapChipId;
            this.FloorColSize = floorColSize;
            this.FloorRowSize = floorRowSize;
            this.DiggingRate = diggingRate;
            this.WaterRate = waterRate;
            this.EnemyHouseProbability = enemyHouseProbability;
            this.MinRoomCount = minRoomCount;
            this.MaxRoomCount = maxRoomCount;
            this.MinEnemyCount = minEnemyCount;
            this.MaxEnemyCount = maxEnemyCount;
            this.MinItemCount = minItemCount;
            this.MaxItemCount = maxItemCount;
            this.MinTrapCount = minTrapCount;
            this.MaxTrapCount = maxTrapCount;
            this.EnemyHouseEnemyCount = enemyHouseEnemyCount;
            this.EnemyHouseItemCount = enemyHouseItemCount;
            this.EnemyHouseTrapCount = enemyHouseTrapCount;
            this.PrearrangedItemMasterIds = prearrangedItemMasterIds;
            this.PrearrangedEnemyIds = prearrangedEnemyIds;
            this.Memo = memo;
        }

        /// <summary>
        /// Columns 0 to 19 are the scalar fields that also have Number forms. Columns 20 to 22 are
        /// the two arrays and Memo, and only Get and Set handle them.
        /// </summary>
        static FloorSettingMaster()
        {
            TypeRepository.Register(
                typeof(FloorSettingMaster),
                new ComplexTypeInfo(
                    typeof(FloorSettingMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int?), "fixed_floor_master_id", 1, true),
                        new RecordFieldInfo(typeof(bool), "is_spotlight", 2, true),
                        new RecordFieldInfo(typeof(int), "map_chip_id", 3, true),
                        new RecordFieldInfo(typeof(int), "floor_col_size", 4, true),
                        new RecordFieldInfo(typeof(int), "floor_row_size", 5, true),
                        new RecordFieldInfo(typeof(int), "digging_rate", 6, true),
                        new RecordFieldInfo(typeof(int), "water_rate", 7, true),
                        new RecordFieldInfo(typeof(int), "enemy_house_probability", 8, true),
                        new RecordFieldInfo(typeof(int), "min_room_count", 9, true),
                        new RecordFieldInfo(typeof(int), "max_room_count", 10, true),
                        new RecordFieldInfo(typeof(int), "min_enemy_count", 11, true),
                        new RecordFieldInfo(typeof(int), "max_enemy_count", 12, true),
                        new RecordFieldInfo(typeof(int), "min_item_count", 13, true),
                        new RecordFieldInfo(typeof(int), "max_item_count", 14, true),
                        new RecordFieldInfo(typeof(int), "min_trap_count", 15, true),
                        new RecordFieldInfo(typeof(int), "max_trap_count", 16, true),
                        new RecordFieldInfo(typeof(int), "enemy_house_enemy_count", 17, true),
                        new RecordFieldInfo(typeof(int), "enemy_house_item_count", 18, true),
                        new RecordFieldInfo(typeof(int), "enemy_house_trap_count", 19, true),
                        new RecordFieldInfo(typeof(int[]), "prearranged_item_master_ids", 20, false),
                        new RecordFieldInfo(typeof(int[]), "prearranged_enemy_ids", 21, false),
                        new RecordFieldInfo(typeof(string), "memo", 22, false),
                    },
                    -7957639,
                    () => new FloorSettingMaster(),
                    null));
        }

        /// <summary>
        /// Unknown indexes return null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                // A null FixedFloorMasterId boxes to null, so Get(1) returns the same null as an
                // unknown index and the result alone cannot tell the two apart.
                case 1: return this.FixedFloorMasterId;
                case 2: return this.IsSpotlight;
                case 3: return this.MapChipId;
                case 4: return this.FloorColSize;
                case 5: return this.FloorRowSize;
                case 6: return this.DiggingRate;
                case 7: return this.WaterRate;
                case 8: return this.EnemyHouseProbability;
                case 9: return this.MinRoomCount;
                case 10: return this.MaxRoomCount;
                case 11: return this.MinEnemyCount;
                case 12: return this.MaxEnemyCount;
                case 13: return this.MinItemCount;
                case 14: return this.MaxItemCount;
                case 15: return this.MinTrapCount;
                case 16: return this.MaxTrapCount;
                case 17: return this.EnemyHouseEnemyCount;
                case 18: return this.EnemyHouseItemCount;
                case 19: return this.EnemyHouseTrapCount;
                case 20: return this.PrearrangedItemMasterIds;
                case 21: return this.PrearrangedEnemyIds;
                case 22: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Covers columns 0 to 19, including the nullable id and the bool. Indexes 20 to 22 and
        /// unknown indexes give default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // How a null id or a bool becomes a Number is decided by Number's explicit
                // conversion operators, not by this class.
                case 1: return (Number)this.FixedFloorMasterId;
                case 2: return (Number)this.IsSpotlight;
                case 3: return (Number)this.MapChipId;
                case 4: return (Number)this.FloorColSize;
                case 5: return (Number)this.FloorRowSize;
                case 6: return (Number)this.DiggingRate;
                case 7: return (Number)this.WaterRate;
                case 8: return (Number)this.EnemyHouseProbability;
                case 9: return (Number)this.MinRoomCount;
                case 10: return (Number)this.MaxRoomCount;
                case 11: return (Number)this.MinEnemyCount;
                case 12: return (Number)this.MaxEnemyCount;
                case 13: return (Number)this.MinItemCount;
                case 14: return (Number)this.MaxItemCount;
                case 15: return (Number)this.MinTrapCount;
                case 16: return (Number)this.MaxTrapCount;
                case 17: return (Number)this.EnemyHouseEnemyCount;
                case 18: return (Number)this.EnemyHouseItemCount;
                case 19: return (Number)this.EnemyHouseTrapCount;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The casts unbox, so each value must be exactly the boxed column type. Unknown indexes
        /// are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // Unboxing null to int? gives null, so Set(1, null) clears the fixed floor and
                // IsFixedFloor turns false. A boxed int such as 7 sets the id to 7.
                case 1: this.FixedFloorMasterId = (int?)value; break;
                case 2: this.IsSpotlight = (bool)value; break;
                case 3: this.MapChipId = (int)value; break;
                case 4: this.FloorColSize = (int)value; break;
                case 5: this.FloorRowSize = (int)value; break;
                case 6: this.DiggingRate = (int)value; break;
                case 7: this.WaterRate = (int)value; break;
                case 8: this.EnemyHouseProbability = (int)value; break;
                case 9: this.MinRoomCount = (int)value; break;
                case 10: this.MaxRoomCount = (int)value; break;
                case 11: this.MinEnemyCount = (int)value; break;
                case 12: this.MaxEnemyCount = (int)value; break;
                case 13: this.MinItemCount = (int)value; break;
                case 14: this.MaxItemCount = (int)value; break;
                case 15: this.MinTrapCount = (int)value; break;
                case 16: this.MaxTrapCount = (int)value; break;
                case 17: this.EnemyHouseEnemyCount = (int)value; break;
                case 18: this.EnemyHouseItemCount = (int)value; break;
                case 19: this.EnemyHouseTrapCount = (int)value; break;
                // The array is stored by reference, not copied.
                case 20: this.PrearrangedItemMasterIds = (int[])value; break;
                case 21: this.PrearrangedEnemyIds = (int[])value; break;
                case 22: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Mirrors Set for columns 0 to 19. The arrays and Memo cannot be set through a Number.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The casts from Number to int? and to bool rely on Number's explicit conversion
                // operators.
                case 1: this.FixedFloorMasterId = (int?)value; break;
                case 2: this.IsSpotlight = (bool)value; break;
                case 3: this.MapChipId = (int)value; break;
                case 4: this.FloorColSize = (int)value; break;
                case 5: this.FloorRowSize = (int)value; break;
                case 6: this.DiggingRate = (int)value; break;
                case 7: this.WaterRate = (int)value; break;
                case 8: this.EnemyHouseProbability = (int)value; break;
                case 9: this.MinRoomCount = (int)value; break;
                case 10: this.MaxRoomCount = (int)value; break;
                case 11: this.MinEnemyCount = (int)value; break;
                case 12: this.MaxEnemyCount = (int)value; break;
                case 13: this.MinItemCount = (int)value; break;
                case 14: this.MaxItemCount = (int)value; break;
                case 15: this.MinTrapCount = (int)value; break;
                case 16: this.MaxTrapCount = (int)value; break;
                case 17: this.EnemyHouseEnemyCount = (int)value; break;
                case 18: this.EnemyHouseItemCount = (int)value; break;
                case 19: this.EnemyHouseTrapCount = (int)value; break;
            }
        }

        /// <summary>
        /// Converts the int Id with ToIdentity every time the interface property is read.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the given repository and replaces any earlier one.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Depends only on FixedFloorMasterId, so it works before SetRepository has been called.
        /// </summary>
        public bool IsFixedFloor
        {
            get { return this.FixedFloorMasterId != null; }
        }

        /// <summary>
        /// Passes the nullable id straight to GetFixedFloor, even when IsFixedFloor is false.
        /// SetRepository must have run first, or the null _masters throws NullReferenceException.
        /// </summary>
        public FixedFloorMaster FixedFloorMaster
        {
            get { return this.MasterRepository.GetFixedFloor(this.FixedFloorMasterId); }
        }

        /// <summary>
        /// The item masters of PrearrangedItemMasterIds, in order; null for an unknown id.
        /// </summary>
        public ItemMaster[] PrearrangedItemMasters
        {
            // Builds a new array on every read, with one GetItem call per id in order. Duplicate
            // ids give repeated entries, so ids {3, 3, 5} produce a result of three elements.
            get { return this.PrearrangedItemMasterIds.EmptyIfNull().Select(e => this.MasterRepository.GetItem(e)).ToArray(); }
        }
    }
}
