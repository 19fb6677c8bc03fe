/*
 * Records the outcome of a dungeon run as an indexed record for the GeneratedCommon serialization
 * layer: result type, dungeon and floor, turn counts, timing, used items, interruption, gallery
 * achievements and replay data. The static constructor registers the sixteen-field table. Get and
 * Set handle every index, while GetNumber and SetNumber cover only the int, enum and bool fields.
 * Once the fields are filled, SetRepository hands a MasterRepository to this object and its nested
 * records, and IsTutorial depends on that call. A static extension class sorts result types into
 * normal and other.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using System;

namespace BrateVo.DotRike {
    public class DungeonResultData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository> {
        /// <summary>
        /// Looks up the dungeon master entry for DungeonId through the repository stored by
        /// SetRepository. It therefore needs that call first, and it needs a DungeonId that exists
        /// in the master data. Tutorial status itself is not in the field table.
        /// </summary>
        public bool IsTutorial {
            get => _masters.Dungeon.GetItem(DungeonId.ToIdentity()).IsTutorial;
        }

        /// <summary>
        /// Assigned only in SetRepository and absent from the field table, so it stays null on a
        /// newly constructed instance until that call.
        /// </summary>
        protected MasterRepository _masters;

        static DungeonResultData() {
            // The last argument of each entry is false exactly for the array, string and
            // nested-record fields (indices 7, 9, 10, 12, 13 and 15). These are also the indices
            // that the Number accessors skip. The index order here must match every switch below.
            TypeRepository.Register(typeof(DungeonResultData), new ComplexTypeInfo(typeof(DungeonResultData), new[] {
                new RecordFieldInfo(typeof(int), "version", 0, true),
                new RecordFieldInfo(typeof(DungeonResultType), "result_type", 1, true),
                new RecordFieldInfo(typeof(int), "dungeon_id", 2, true),
                new RecordFieldInfo(typeof(int), "dungeon_turn_count", 3, true),
                new RecordFieldInfo(typeof(int), "floor_turn_count", 4, true),
                new RecordFieldInfo(typeof(int), "floor_number", 5, true),
                new RecordFieldInfo(typeof(int), "elapsed_time", 6, true),
                new RecordFieldInfo(typeof(int[]), "lap_records_seconds", 7, false),
                new RecordFieldInfo(typeof(bool), "is_start_from_checkpoint", 8, true),
                new RecordFieldInfo(typeof(string), "result_outline_message", 9, false),
                new RecordFieldInfo(typeof(Item[]), "used_items", 10, false),
                new RecordFieldInfo(typeof(int), "player_character_master_id", 11, true),
                new RecordFieldInfo(typeof(PlayerInterruptionData), "player_interruption_data", 12, false),
                new RecordFieldInfo(typeof(GalleryAchievement[]), "gallery_achievements", 13, false),
                new RecordFieldInfo(typeof(int), "initial_item_id_counter", 14, true),
                new RecordFieldInfo(typeof(DungeonReplayData), "dungeon_replay_data", 15, false)
            }, -1486904831, () => new DungeonResultData(), null));
        }

        private MasterRepository MasterRepository => _masters;

        // --- members



        public int Version {
            get; set;
        }

        public DungeonResultType ResultType {
            get; set;
        }

        public int DungeonId {
            get; set;
        }

        public int DungeonTurnCount {
            get; set;
        }

        public int FloorTurnCount {
            get; set;
        }

        public int FloorNumber {
            get; set;
        }

        public int ElapsedTime {
            get; set;
        }

        public int[] LapRecordsSeconds {
            get; set;
        }

        public bool IsStartFromCheckpoint {
            get; set;
        }

        public string ResultOutlineMessage {
            get; set;
        }

        public Item[] UsedItems {
            get; set;
        }

        public int PlayerCharacterMasterId {
            get; set;
        }

        public PlayerInterruptionData PlayerInterruptionData {
            get; set;
        }

        public GalleryAchievement[] GalleryAchievements {
            get; set;
        }

        public int InitialItemIdCounter {
            get; set;
        }

        public DungeonReplayData DungeonReplayData {
            get; set;
        }

        // --- constructors

        public DungeonResultData(int version = 0, DungeonResultType resultType = DungeonResultType.GameClear, int dungeonId = 0, int dungeonTurnCount = 0, int floorTurnCount = 0, int floorNumber = 0, int elapsedTime = 0, int[] lapRecordsSeconds = null, bool isStartFromCheckpoint = false, string resultOutlineMessage = null, Item[] usedItems = null, int playerCharacterMasterId = 0, PlayerInterruptionData playerInterruptionData = null, GalleryAchievement[] galleryAchievements = null, int initialItemIdCounter = 0, DungeonReplayData dungeonReplayData = null) {
            // When every parameter is defaulted, as in the registered factory, the instance has
            // ResultType GameClear, Version 0, zero counters, and null for the message, every
            // array and every nested record.
            this.Version = version;
            this.ResultType = resultType;
            this.DungeonId = dungeonId;
            this.DungeonTurnCount = dungeonTurnCount;
            this.FloorTurnCount = floorTurnCount;
            this.FloorNumber = floorNumber;
            this.ElapsedTime = elapsedTime;
            this.LapRecordsSeconds = lapRecordsSeconds;
            this.IsStartFromCheckpoint = isStartFromCheckpoint;
            this.ResultOutlineMessage = resultOutlineMessage;
            this.UsedItems = usedItems;
            this.PlayerCharacterMasterId = playerCharacterMasterId;
            this.PlayerInterruptionData = playerInterruptionData;
            this.GalleryAchievements = galleryAchievements;
            this.InitialItemIdCounter = initialItemIdCounter;
            this.DungeonReplayData = dungeonReplayData;
        }

        // --- interface methods of IRecordAccessor

        object IRecordAccessor.Get(int index) {
            // Reference fields come back as the stored reference, which may be null, and unknown
            // indices also give null. A null result therefore does not show which of these cases
            // occurred.
            switch (index) {
            case 0:
                return this.Version;
            case 1:
                return this.ResultType;
            case 2:
                return this.DungeonId;
            case 3:
                return this.DungeonTurnCount;
            case 4:
                return this.FloorTurnCount;
            case 5:
                return this.FloorNumber;
            case 6:
                return this.ElapsedTime;
            case 7:
                return this.LapRecordsSeconds;
            case 8:
                return this.IsStartFromCheckpoint;
            case 9:
                return this.ResultOutlineMessage;
            case 10:
                return this.UsedItems;
            case 11:
                return this.PlayerCharacterMasterId;
            case 12:
                return this.PlayerInterruptionData;
            case 13:
                return this.GalleryAchievements;
            case 14:
                return this.InitialItemIdCounter;
            case 15:
                return this.DungeonReplayData;
            }
            return null;
        }

        /// <summary>
        /// Only indices 0–6, 8, 11 and 14 have a numeric form, and the result type is passed
        /// through its int value. For the reference fields and for any unknown index the method
        /// returns a default Number, so reading those fields needs Get.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index) {
            switch (index) {
            case 0:
                return (Number)this.Version;
            case 1:
                return (Number)(int)this.ResultType;
            case 2:
                return (Number)this.DungeonId;
            case 3:
                return (Number)this.DungeonTurnCount;
            case 4:
                return (Number)this.FloorTurnCount;
            case 5:
                return (Number)this.FloorNumber;
            case 6:
                return (Number)this.ElapsedTime;
            case 8:
                return (Number)this.IsStartFromCheckpoint;
            case 11:
                return (Number)this.PlayerCharacterMasterId;
            case 14:
                return (Number)this.InitialItemIdCounter;
            }
            return new Number();
        }

        /// <summary>
        /// The int and bool fields need exactly that boxed type, while the reference fields also
        /// accept null. Writing UsedItems, PlayerInterruptionData, GalleryAchievements or
        /// DungeonReplayData here does not pass on the repository, so SetRepository must run again
        /// after such writes.
        /// </summary>
        void IRecordAccessor.Set(int index, object value) {
            switch (index) {
            case 0:
                this.Version = (int)value;
                break;
            case 1:
                this.ResultType = (DungeonResultType)value;
                break;
            case 2:
                this.DungeonId = (int)value;
                break;
            case 3:
                this.DungeonTurnCount = (int)value;
                break;
            case 4:
                this.FloorTurnCount = (int)value;
                break;
            case 5:
                this.FloorNumber = (int)value;
                break;
            case 6:
                this.ElapsedTime = (int)value;
                break;
            case 7:
                this.LapRecordsSeconds = (int[])value;
                break;
            case 8:
                this.IsStartFromCheckpoint = (bool)value;
                break;
            case 9:
                this.ResultOutlineMessage = (string)value;
                break;
            case 10:
                this.UsedItems = (Item[])value;
                break;
            case 11:
                this.PlayerCharacterMasterId = (int)value;
                break;
            case 12:
                this.PlayerInterruptionData = (PlayerInterruptionData)value;
                break;
            case 13:
                this.GalleryAchievements = (GalleryAchievement[])value;
                break;
            case 14:
                this.InitialItemIdCounter = (int)value;
                break;
            case 15:
                this.DungeonReplayData = (DungeonReplayData)value;
                break;
            }
        }

        /// <summary>
        /// Uses the same index subset as GetNumber, and writes to any other index are dropped.
        /// Index 1 converts through int to DungeonResultType without a range check. A number with
        /// no named member is still stored, and IsNormalResult then reports false for it.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value) {
            switch (index) {
            case 0:
                this.Version = (int)value;
                break;
            case 1:
                this.ResultType = (DungeonResultType)(int)value;
                break;
            case 2:
                this.DungeonId = (int)value;
                break;
            case 3:
                this.DungeonTurnCount = (int)value;
                break;
            case 4:
                this.FloorTurnCount = (int)value;
                break;
            case 5:
                this.FloorNumber = (int)value;
                break;
            case 6:
                this.ElapsedTime = (int)value;
                break;
            case 8:
                this.IsStartFromCheckpoint = (bool)value;
                break;
            case 11:
                this.PlayerCharacterMasterId = (int)value;
                break;
            case 14:
                this.InitialItemIdCounter = (int)value;
                break;
            }
        }

        // --- interface methods of IDependent<MasterRepository>

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
            // Stores the repository first, then forwards it to each child that is non-null at this
            // moment. Null children are skipped rather than created, and children assigned later
            // are not reached. This call therefore belongs after all fields are loaded.
            this._masters = repository;
            if (this.UsedItems != null) this.UsedItems.SetRepository(repository);
            if (this.PlayerInterruptionData != null) this.PlayerInterruptionData.SetRepository(repository);
            if (this.GalleryAchievements != null) this.GalleryAchievements.SetRepository(repository);
            if (this.DungeonReplayData != null) this.DungeonReplayData.SetRepository(repository);
        }
    }

    public static class DungeonResultTypeExtensions {
        /// <summary>
        /// Returns true for the five listed values. Every other value goes to the default branch
        /// and returns false, including numbers cast to DungeonResultType that have no named
        /// member. For example, the constructor default GameClear returns true.
        /// </summary>
        public static bool IsNormalResult(this DungeonResultType type) {
            switch (type) {
            case DungeonResultType.GameClear:
            case DungeonResultType.GameOver:
            case DungeonResultType.EscapeWithAllItems:
            case DungeonResultType.EscapeWithOnlyEquipments:
            case DungeonResultType.EscapeWithOnlyWeaponAndShield:
                return true;
            default:
                return false;
            }
        }
    }
}
