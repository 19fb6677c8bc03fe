/*
 * Snapshot record of an interrupted dungeon run, serialized field by field through a table of
 * eighteen entries registered in the static constructor. Each accessor switches on those indices:
 * Get and Set cover all eighteen, while GetNumber and SetNumber cover only the eight ints and the
 * bool (indices 3 to 9, 16 and 17). SetRepository hands the master repository to the player, the
 * enemies, the field items and the used items.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The saved state of a dungeon run that was interrupted: the player, the enemies and the tips on the floor, the
    /// floor's number, seed and turns, its items, traps and minimap, and the run's clock, laps and used items.
    /// </summary>
    public class DungeonInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs.
        /// </summary>
        protected MasterRepository _masters;

        public PlayerInterruptionData Player { get; set; }

        public EnemyInterruptionData[] Enemies { get; set; }

        public TipsInterruptionData[] Tips { get; set; }

        public int DungeonId { get; set; }

        public int PlayerCharacterMasterId { get; set; }

        public int FloorNumber { get; set; }

        public int FloorGenerationRandomSeed { get; set; }

        public int FloorTurnCount { get; set; }

        public int DungeonTurnCount { get; set; }

        public int ElapsedSeconds { get; set; }

        public ItemInterruptionData[] FieldItems { get; set; }

        /// <summary>
        /// Held as a plain int array apart from FieldItems; nothing in this class ties its length
        /// or order to that array.
        /// </summary>
        public int[] FieldItemLocs { get; set; }

        public TrapInterruptionData[] Traps { get; set; }

        /// <summary>
        /// Stored as raw ints; this class neither reads nor checks their contents.
        /// </summary>
        public int[] Minimap { get; set; }

        public int[] LapRecordsSeconds { get; set; }

        public Item[] UsedItems { get; set; }

        public bool IsStartFromCheckpoint { get; set; }

        public int InitialItemIdCounter { get; set; }

        /// <summary>
        /// Only the first five fields are constructor parameters. The floor values, clock, arrays,
        /// checkpoint flag and item counter keep their defaults (0, false or null) until they are
        /// assigned through the properties or Set.
        /// </summary>
        public DungeonInterruptionData(PlayerInterruptionData player = null, EnemyInterruptionData[] enemies = null, TipsInterruptionData[] tips = null, int dungeonId = default(int), int playerCharacterMasterId = default(int))
        {
            this.Player = player;
            this.Enemies = enemies;
            this.Tips = tips;
            this.DungeonId = dungeonId;
            this.PlayerCharacterMasterId = playerCharacterMasterId;
        }

        /// <summary>
        /// Registers all eighteen fields in index order; the value-typed fields pass true as the
        /// last flag, and the arrays and nested records pass false. The factory builds an instance
        /// with every field at its default.
        /// </summary>
        static DungeonInterruptionData()
        {
            TypeRepository.Register(
                typeof(DungeonInterruptionData),
                new ComplexTypeInfo(
                    typeof(DungeonInterruptionData),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(PlayerInterruptionData), "player", 0, false),
                        new RecordFieldInfo(typeof(EnemyInterruptionData[]), "enemies", 1, false),
                        new RecordFieldInfo(typeof(TipsInterruptionData[]), "tips", 2, false),
                        new RecordFieldInfo(typeof(int), "dungeon_id", 3, true),
                        new RecordFieldInfo(typeof(int), "player_character_master_id", 4, true),
                        new RecordFieldInfo(typeof(int), "floor_number", 5, true),
                        new RecordFieldInfo(typeof(int), "floor_generation_random_seed", 6, true),
                        new RecordFieldInfo(typeof(int), "floor_turn_count", 7, true),
                        new RecordFieldInfo(typeof(int), "dungeon_turn_count", 8, true),
                        new RecordFieldInfo(typeof(int), "elapsed_seconds", 9, true),
                        new RecordFieldInfo(typeof(ItemInterruptionData[]), "field_items", 10, false),
                        new RecordFieldInfo(typeof(int[]), "field_item_locs", 11, false),
                        new RecordFieldInfo(typeof(TrapInterruptionData[]), "traps", 12, false),
                        new RecordFieldInfo(typeof(int[]), "minimap", 13, false),
                        new RecordFieldInfo(typeof(int[]), "lap_records_seconds", 14, false),
                        new RecordFieldInfo(typeof(Item[]), "used_items", 15, false),
                        new RecordFieldInfo(typeof(bool), "is_start_from_checkpoint", 16, true),
                        new RecordFieldInfo(typeof(int), "initial_item_id_counter", 17, true),
                    },
                    -1810055416,
                    () => new DungeonInterruptionData(),
                    null));
        }

        /// <summary>
        /// Returns arrays and nested records by reference and value types boxed; an index below 0
        /// or above 17 yields null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Player;
                case 1: return this.Enemies;
                case 2: return this.Tips;
                case 3: return this.DungeonId;
                case 4: return this.PlayerCharacterMasterId;
                case 5: return this.FloorNumber;
                case 6: return this.FloorGenerationRandomSeed;
                case 7: return this.FloorTurnCount;
                case 8: return this.DungeonTurnCount;
                case 9: return this.ElapsedSeconds;
                case 10: return this.FieldItems;
                case 11: return this.FieldItemLocs;
                case 12: return this.Traps;
                case 13: return this.Minimap;
                case 14: return this.LapRecordsSeconds;
                case 15: return this.UsedItems;
                case 16: return this.IsStartFromCheckpoint;
                case 17: return this.InitialItemIdCounter;
                default: return null;
            }
        }

        /// <summary>
        /// Indices 0 to 2 and 10 to 15 hold records or arrays, so they fall through to
        /// default(Number), the same as an unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 3: return (Number)this.DungeonId;
                case 4: return (Number)this.PlayerCharacterMasterId;
                case 5: return (Number)this.FloorNumber;
                case 6: return (Number)this.FloorGenerationRandomSeed;
                case 7: return (Number)this.FloorTurnCount;
                case 8: return (Number)this.DungeonTurnCount;
                case 9: return (Number)this.ElapsedSeconds;
                // The bool is converted to Number here and converted back in SetNumber, so it
                // travels with the numeric fields.
                case 16: return (Number)this.IsStartFromCheckpoint;
                case 17: return (Number)this.InitialItemIdCounter;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each value must match its property type: ints must be boxed ints, and arrays must have
        /// the listed element type, or the cast fails. Null is accepted for the reference-typed
        /// fields but fails for the ints and the bool.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Player = (PlayerInterruptionData)value; break;
                case 1: this.Enemies = (EnemyInterruptionData[])value; break;
                case 2: this.Tips = (TipsInterruptionData[])value; break;
                case 3: this.DungeonId = (int)value; break;
                case 4: this.PlayerCharacterMasterId = (int)value; break;
                case 5: this.FloorNumber = (int)value; break;
                case 6: this.FloorGenerationRandomSeed = (int)value; break;
                case 7: this.FloorTurnCount = (int)value; break;
                case 8: this.DungeonTurnCount = (int)value; break;
                case 9: this.ElapsedSeconds = (int)value; break;
                case 10: this.FieldItems = (ItemInterruptionData[])value; break;
                case 11: this.FieldItemLocs = (int[])value; break;
                case 12: this.Traps = (TrapInterruptionData[])value; break;
                case 13: this.Minimap = (int[])value; break;
                case 14: this.LapRecordsSeconds = (int[])value; break;
                case 15: this.UsedItems = (Item[])value; break;
                case 16: this.IsStartFromCheckpoint = (bool)value; break;
                case 17: this.InitialItemIdCounter = (int)value; break;
            }
        }

        /// <summary>
        /// Mirrors GetNumber: indices outside 3 to 9, 16 and 17 are ignored, so arrays and nested
        /// records cannot be set through a Number.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 3: this.DungeonId = (int)value; break;
                case 4: this.PlayerCharacterMasterId = (int)value; break;
                case 5: this.FloorNumber = (int)value; break;
                case 6: this.FloorGenerationRandomSeed = (int)value; break;
                case 7: this.FloorTurnCount = (int)value; break;
                case 8: this.DungeonTurnCount = (int)value; break;
                case 9: this.ElapsedSeconds = (int)value; break;
                // Assigned without a cast, relying on Number's implicit conversion to bool.
                case 16: this.IsStartFromCheckpoint = value; break;
                case 17: this.InitialItemIdCounter = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Stores the repository before passing it on. Only Player, Enemies, FieldItems and
        /// UsedItems receive it, each skipped when null; Tips, Traps and the int arrays are not
        /// given the repository.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Player != null) this.Player.SetRepository(repository);
            if (this.Enemies != null) this.Enemies.SetRepository(repository);
            if (this.FieldItems != null) this.FieldItems.SetRepository(repository);
            if (this.UsedItems != null) this.UsedItems.SetRepository(repository);
        }
    }
}
