/*
 * Holds a flat snapshot of player state: gold and tickets, equipped and stored items, unlocked,
 * read and purchased ids, dungeon and expedition records, gift and ad history, and several
 * optional flags. The static constructor registers a field table with TypeRepository. Its indices
 * 0 to 38 are the same keys the four accessor methods switch on, so the record layer can read and
 * write any field by number. Get and Set cover every field as object, while GetNumber and
 * SetNumber cover only the int, bool and nullable scalars. SetRepository stores a MasterRepository
 * and forwards it into nested objects, so it belongs after the data is filled in.
 */
using System;
using System.Xml.Serialization;
using BrateVo.Drama;
using BrateVo.Drama.Reflection;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Every index used below must agree with the table registered in the static constructor.
    /// Adding a property means adding it to the constructor, the table and each switch that
    /// applies; a numeric field also goes into GetNumber and SetNumber.
    /// </summary>
    [RecordType]
    public class SyncResult : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; being protected, subclasses can read it as well.
        /// </summary>
        protected MasterRepository _masters;

        public int Gold { get; set; }
        public int ExpeditionTicket { get; set; }
        /// <summary>
        /// Id arrays are kept exactly as given; nothing in this class checks them for duplicates,
        /// order or null elements.
        /// </summary>
        public Id[] EquippedItemIds { get; set; }
        public Item[] BaggageItems { get; set; }
        public Item[] StorehouseItems { get; set; }
        public Id[] PurchasedExtendStorehouseCapacityProductMasterIds { get; set; }
        /// <summary>
        /// Nullable, so null means no value, which differs from 0; Get boxes the empty case as
        /// null.
        /// </summary>
        public int? LatestSelectedCharacterId { get; set; }
        public Id[] UnlockedCharacterIds { get; set; }
        public bool IsDungeonSalvation { get; set; }
        public ActionRecordDungeon[] DungeonRecords { get; set; }
        public GalleryAchievement[] GalleryAchievements { get; set; }
        public ActionRecordExpedition[] ExpeditionRecords { get; set; }
        public CurrentExpedition CurrentExpedition { get; set; }
        public ExpeditionCompleteInstantlyLog ExpeditionCompleteInstantlyLog { get; set; }
        public int ExpeditionNetworkFailedCount { get; set; }
        public int ExpeditionValidationSuccessCount { get; set; }
        public ReadDrama[] ReadDramas { get; set; }
        public ReadTips[] ReadTips { get; set; }
        public bool IsOpeningRead { get; set; }
        public bool IsEndingRead { get; set; }
        public bool IsAchievedTimeAttack { get; set; }
        public Id[] PurchasedShopMasterIds { get; set; }
        public Id[] ShopLineupIds { get; set; }
        public Id[] DungeonLineupIds { get; set; }
        public bool IsAcquiredBread { get; set; }
        public bool IsHideAdBanner { get; set; }
        public Id[] OpenedDungeonRewardGiftIds { get; set; }
        public Id[] OpenedOneTimeGiftIds { get; set; }
        public Id[] OpenedGalleryGiftIds { get; set; }
        /// <summary>
        /// A value type, so it is never null; when not passed it stays default(DateTimeOffset), and
        /// its table flag is false, so GetNumber and SetNumber skip index 29.
        /// </summary>
        public DateTimeOffset OpenedDailyGiftDateTime { get; set; }
        public int TotalDungeonPlayTimeSeconds { get; set; }
        /// <summary>
        /// These nullable flags and Medal (indices 31 to 35) can hold null as well as a value; Get
        /// returns null when no value is held, and Set accepts null for them, unlike the plain bool
        /// fields.
        /// </summary>
        public bool? IsAcquiredTrophy { get; set; }
        public bool? IsBoosting { get; set; }
        public bool? PurchasedBoostItem { get; set; }
        public bool? IsReviewed { get; set; }
        public int? Medal { get; set; }
        public AdWatchedDateTime[] AdWatchedDateTimes { get; set; }
        public EquippedHeadgear[] EquippedHeadgears { get; set; }
        public Id[] AcquiredItemIds { get; set; }

        /// <summary>
        /// Every parameter is optional, so new SyncResult() yields zeros, false, nulls and
        /// default(DateTimeOffset), which is exactly what the registered factory lambda builds.
        /// Arrays and objects are stored by reference without copying, so later changes to a passed
        /// array show through this instance.
        /// </summary>
        public SyncResult(int gold = 0, int expeditionTicket = 0, Id[] equippedItemIds = null, Item[] baggageItems = null, Item[] storehouseItems = null, Id[] purchasedExtendStorehouseCapacityProductMasterIds = null, int? latestSelectedCharacterId = null, Id[] unlockedCharacterIds = null, bool isDungeonSalvation = false, ActionRecordDungeon[] dungeonRecords = null, GalleryAchievement[] galleryAchievements = null, ActionRecordExpedition[] expeditionRecords = null, CurrentExpedition currentExpedition = null, ExpeditionCompleteInstantlyLog expeditionCompleteInstantlyLog = null, int expeditionNetworkFailedCount = 0, int expeditionValidationSuccessCount = 0, ReadDrama[] readDramas = null, ReadTips[] readTips = null, bool isOpeningRead = false, bool isEndingRead = false, bool isAchievedTimeAttack = false, Id[] purchasedShopMasterIds = null, Id[] shopLineupIds = null, Id[] dungeonLineupIds = null, bool isAcquiredBread = false, bool isHideAdBanner = false, Id[] openedDungeonRewardGiftIds = null, Id[] openedOneTimeGiftIds = null, Id[] openedGalleryGiftIds = null, DateTimeOffset openedDailyGiftDateTime = default(DateTimeOffset), int totalDungeonPlayTimeSeconds = 0, bool? isAcquiredTrophy = null, bool? isBoosting = null, bool? purchasedBoostItem = null, bool? isReviewed = null, int? medal = null, AdWatchedDateTime[] adWatchedDateTimes = null, EquippedHeadgear[] equippedHeadgears = null, Id[] acquiredItemIds = null)
        {
            Gold = gold;
            ExpeditionTicket = expeditionTicket;
            EquippedItemIds = equippedItemIds;
            BaggageItems = baggageItems;
            StorehouseItems = storehouseItems;
            PurchasedExtendStorehouseCapacityProductMasterIds = purchasedExtendStorehouseCapacityProductMasterIds;
            LatestSelectedCharacterId = latestSelectedCharacterId;
            UnlockedCharacterIds = unlockedCharacterIds;
            IsDungeonSalvation = isDungeonSalvation;
            DungeonRecords = dungeonRecords;
            GalleryAchievements = galleryAchievements;
            ExpeditionRecords = expeditionRecords;
            CurrentExpedition = currentExpedition;
            ExpeditionCompleteInstantlyLog = expeditionCompleteInstantlyLog;
            ExpeditionNetworkFailedCount = expeditionNetworkFailedCount;
            ExpeditionValidationSuccessCount = expeditionValidationSuccessCount;
            ReadDramas = readDramas;
            ReadTips = readTips;
            IsOpeningRead = isOpeningRead;
            IsEndingRead = isEndingRead;
            IsAchievedTimeAttack = isAchievedTimeAttack;
            PurchasedShopMasterIds = purchasedShopMasterIds;
            ShopLineupIds = shopLineupIds;
            DungeonLineupIds = dungeonLineupIds;
            IsAcquiredBread = isAcquiredBread;
            IsHideAdBanner = isHideAdBanner;
            OpenedDungeonRewardGiftIds = openedDungeonRewardGiftIds;
            OpenedOneTimeGiftIds = openedOneTimeGiftIds;
            OpenedGalleryGiftIds = openedGalleryGiftIds;
            OpenedDailyGiftDateTime = openedDailyGiftDateTime;
            TotalDungeonPlayTimeSeconds = totalDungeonPlayTimeSeconds;
            IsAcquiredTrophy = isAcquiredTrophy;
            IsBoosting = isBoosting;
            PurchasedBoostItem = purchasedBoostItem;
            IsReviewed = isReviewed;
            Medal = medal;
            AdWatchedDateTimes = adWatchedDateTimes;
            EquippedHeadgears = equippedHeadgears;
            AcquiredItemIds = acquiredItemIds;
        }

        /// <summary>
        /// Runs once per type, the first time the type is used, so the registration below happens
        /// only then.
        /// </summary>
        static SyncResult()
        {
            // Each RecordFieldInfo gives the CLR type, an underscored name, the index used by the
            // accessor switches, and a flag. The flag is true exactly for the indices GetNumber
            // and SetNumber handle (0, 1, 6, 8, 14, 15, 18 to 20, 24, 25 and 30 to 35) and false
            // for arrays, objects and the DateTimeOffset. Indices run 0 to 38 with no gaps. The
            // lambda passed last but one creates the all-default instance.
            TypeRepository.Register(typeof(SyncResult), new ComplexTypeInfo(typeof(SyncResult), new[]
            {
                new RecordFieldInfo(typeof(int), "gold", 0, true),
                new RecordFieldInfo(typeof(int), "expedition_ticket", 1, true),
                new RecordFieldInfo(typeof(Id[]), "equipped_item_ids", 2, false),
                new RecordFieldInfo(typeof(Item[]), "baggage_items", 3, false),
                new RecordFieldInfo(typeof(Item[]), "storehouse_items", 4, false),
                new RecordFieldInfo(typeof(Id[]), "purchased_extend_storehouse_capacity_product_master_ids", 5, false),
                new RecordFieldInfo(typeof(int?), "latest_selected_character_id", 6, true),
                new RecordFieldInfo(typeof(Id[]), "unlocked_character_ids", 7, false),
                new RecordFieldInfo(typeof(bool), "is_dungeon_salvation", 8, true),
                new RecordFieldInfo(typeof(ActionRecordDungeon[]), "dungeon_records", 9, false),
                new RecordFieldInfo(typeof(GalleryAchievement[]), "gallery_achievements", 10, false),
                new RecordFieldInfo(typeof(ActionRecordExpedition[]), "expedition_records", 11, false),
                new RecordFieldInfo(typeof(CurrentExpedition), "current_expedition", 12, false),
                new RecordFieldInfo(typeof(ExpeditionCompleteInstantlyLog), "expedition_complete_instantly_log", 13, false),
                new RecordFieldInfo(typeof(int), "expedition_network_failed_count", 14, true),
                new RecordFieldInfo(typeof(int), "expedition_validation_success_count", 15, true),
                new RecordFieldInfo(typeof(ReadDrama[]), "read_dramas", 16, false),
                new RecordFieldInfo(typeof(ReadTips[]), "read_tips", 17, false),
                new RecordFieldInfo(typeof(bool), "is_opening_read", 18, true),
                new RecordFieldInfo(typeof(bool), "is_ending_read", 19, true),
                new RecordFieldInfo(typeof(bool), "is_achieved_time_attack", 20, true),
                new RecordFieldInfo(typeof(Id[]), "purchased_shop_master_ids", 21, false),
                new RecordFieldInfo(typeof(Id[]), "shop_lineup_ids", 22, false),
                new RecordFieldInfo(typeof(Id[]), "dungeon_lineup_ids", 23, false),
                new RecordFieldInfo(typeof(bool), "is_acquired_bread", 24, true),
                new RecordFieldInfo(typeof(bool), "is_hide_ad_banner", 25, true),
                new RecordFieldInfo(typeof(Id[]), "opened_dungeon_reward_gift_ids", 26, false),
                new RecordFieldInfo(typeof(Id[]), "opened_one_time_gift_ids", 27, false),
                new RecordFieldInfo(typeof(Id[]), "opened_gallery_gift_ids", 28, false),
                new RecordFieldInfo(typeof(DateTimeOffset), "opened_daily_gift_date_time", 29, false),
                new RecordFieldInfo(typeof(int), "total_dungeon_play_time_seconds", 30, true),
                new RecordFieldInfo(typeof(bool?), "is_acquired_trophy", 31, true),
                new RecordFieldInfo(typeof(bool?), "is_boosting", 32, true),
                new RecordFieldInfo(typeof(bool?), "purchased_boost_item", 33, true),
                new RecordFieldInfo(typeof(bool?), "is_reviewed", 34, true),
                new RecordFieldInfo(typeof(int?), "medal", 35, true),
                new RecordFieldInfo(typeof(AdWatchedDateTime[]), "ad_watched_date_times", 36, false),
                new RecordFieldInfo(typeof(EquippedHeadgear[]), "equipped_headgears", 37, false),
                new RecordFieldInfo(typeof(Id[]), "acquired_item_ids", 38, false),
            }, -1567083433, () => new SyncResult(), null));
        }

        /// <summary>
        /// Boxes the field at the given index; any index outside 0 to 38 returns null, which looks
        /// the same as a null array or an empty nullable.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Gold;
                case 1: return ExpeditionTicket;
                case 2: return EquippedItemIds;
                case 3: return BaggageItems;
                case 4: return StorehouseItems;
                case 5: return PurchasedExtendStorehouseCapacityProductMasterIds;
                // Boxing an int? with no value gives a null reference, so a missing selection
                // comes back as null rather than 0.
                case 6: return LatestSelectedCharacterId;
                case 7: return UnlockedCharacterIds;
                case 8: return IsDungeonSalvation;
                case 9: return DungeonRecords;
                case 10: return GalleryAchievements;
                case 11: return ExpeditionRecords;
                case 12: return CurrentExpedition;
                case 13: return ExpeditionCompleteInstantlyLog;
                case 14: return ExpeditionNetworkFailedCount;
                case 15: return ExpeditionValidationSuccessCount;
                case 16: return ReadDramas;
                case 17: return ReadTips;
                case 18: return IsOpeningRead;
                case 19: return IsEndingRead;
                case 20: return IsAchievedTimeAttack;
                case 21: return PurchasedShopMasterIds;
                case 22: return ShopLineupIds;
                case 23: return DungeonLineupIds;
                case 24: return IsAcquiredBread;
                case 25: return IsHideAdBanner;
                case 26: return OpenedDungeonRewardGiftIds;
                case 27: return OpenedOneTimeGiftIds;
                case 28: return OpenedGalleryGiftIds;
                case 29: return OpenedDailyGiftDateTime;
                case 30: return TotalDungeonPlayTimeSeconds;
                case 31: return IsAcquiredTrophy;
                case 32: return IsBoosting;
                case 33: return PurchasedBoostItem;
                case 34: return IsReviewed;
                case 35: return Medal;
                case 36: return AdWatchedDateTimes;
                case 37: return EquippedHeadgears;
                case 38: return AcquiredItemIds;
                default: return null;
            }
        }

        /// <summary>
        /// Serves only the scalar fields: index 0 returns Gold converted to Number, while index 2
        /// (an Id array) or any index past 38 falls through to default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Gold;
                case 1: return (Number)ExpeditionTicket;
                // Converts the nullable int; the result for null depends on Number's conversion
                // operator from int?.
                case 6: return (Number)LatestSelectedCharacterId;
                // bool flags go through Number too, so flags and counts share the numeric path.
                case 8: return (Number)IsDungeonSalvation;
                case 14: return (Number)ExpeditionNetworkFailedCount;
                case 15: return (Number)ExpeditionValidationSuccessCount;
                case 18: return (Number)IsOpeningRead;
                case 19: return (Number)IsEndingRead;
                case 20: return (Number)IsAchievedTimeAttack;
                case 24: return (Number)IsAcquiredBread;
                case 25: return (Number)IsHideAdBanner;
                case 30: return (Number)TotalDungeonPlayTimeSeconds;
                case 31: return (Number)IsAcquiredTrophy;
                case 32: return (Number)IsBoosting;
                case 33: return (Number)PurchasedBoostItem;
                case 34: return (Number)IsReviewed;
                case 35: return (Number)Medal;
            }
            // Reached for any index not listed, including the non-numeric fields and negative
            // indices.
            return default(Number);
        }

        /// <summary>
        /// Writes a boxed value to the field at the index; unknown indices are ignored without
        /// error. Each case unboxes or casts to the exact declared type. A boxed long at index 0
        /// throws InvalidCastException, and null at an int, bool or DateTimeOffset index throws
        /// NullReferenceException. Null is accepted for the arrays, objects and nullable fields.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Gold = (int)value; break;
                case 1: ExpeditionTicket = (int)value; break;
                case 2: EquippedItemIds = (Id[])value; break;
                case 3: BaggageItems = (Item[])value; break;
                case 4: StorehouseItems = (Item[])value; break;
                case 5: PurchasedExtendStorehouseCapacityProductMasterIds = (Id[])value; break;
                // Accepts null or a boxed int; null leaves the selection empty.
                case 6: LatestSelectedCharacterId = (int?)value; break;
                case 7: UnlockedCharacterIds = (Id[])value; break;
                case 8: IsDungeonSalvation = (bool)value; break;
                case 9: DungeonRecords = (ActionRecordDungeon[])value; break;
                case 10: GalleryAchievements = (GalleryAchievement[])value; break;
                case 11: ExpeditionRecords = (ActionRecordExpedition[])value; break;
                case 12: CurrentExpedition = (CurrentExpedition)value; break;
                case 13: ExpeditionCompleteInstantlyLog = (ExpeditionCompleteInstantlyLog)value; break;
                case 14: ExpeditionNetworkFailedCount = (int)value; break;
                case 15: ExpeditionValidationSuccessCount = (int)value; break;
                case 16: ReadDramas = (ReadDrama[])value; break;
                case 17: ReadTips = (ReadTips[])value; break;
                case 18: IsOpeningRead = (bool)value; break;
                case 19: IsEndingRead = (bool)value; break;
                case 20: IsAchievedTimeAttack = (bool)value; break;
                case 21: PurchasedShopMasterIds = (Id[])value; break;
                case 22: ShopLineupIds = (Id[])value; break;
                case 23: DungeonLineupIds = (Id[])value; break;
                case 24: IsAcquiredBread = (bool)value; break;
                case 25: IsHideAdBanner = (bool)value; break;
                case 26: OpenedDungeonRewardGiftIds = (Id[])value; break;
                case 27: OpenedOneTimeGiftIds = (Id[])value; break;
                case 28: OpenedGalleryGiftIds = (Id[])value; break;
                // Needs a boxed DateTimeOffset exactly; a boxed DateTime fails to unbox with
                // InvalidCastException.
                case 29: OpenedDailyGiftDateTime = (DateTimeOffset)value; break;
                case 30: TotalDungeonPlayTimeSeconds = (int)value; break;
                case 31: IsAcquiredTrophy = (bool?)value; break;
                case 32: IsBoosting = (bool?)value; break;
                case 33: PurchasedBoostItem = (bool?)value; break;
                case 34: IsReviewed = (bool?)value; break;
                case 35: Medal = (int?)value; break;
                case 36: AdWatchedDateTimes = (AdWatchedDateTime[])value; break;
                case 37: EquippedHeadgears = (EquippedHeadgear[])value; break;
                case 38: AcquiredItemIds = (Id[])value; break;
            }
        }

        /// <summary>
        /// Counterpart of GetNumber for the same 17 indices; any other index leaves the record
        /// unchanged. Each conversion from Number to a field type uses Number's explicit operators.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Gold = (int)value; break;
                case 1: ExpeditionTicket = (int)value; break;
                case 6: LatestSelectedCharacterId = (int?)value; break;
                case 8: IsDungeonSalvation = (bool)value; break;
                case 14: ExpeditionNetworkFailedCount = (int)value; break;
                case 15: ExpeditionValidationSuccessCount = (int)value; break;
                case 18: IsOpeningRead = (bool)value; break;
                case 19: IsEndingRead = (bool)value; break;
                case 20: IsAchievedTimeAttack = (bool)value; break;
                case 24: IsAcquiredBread = (bool)value; break;
                case 25: IsHideAdBanner = (bool)value; break;
                case 30: TotalDungeonPlayTimeSeconds = (int)value; break;
                case 31: IsAcquiredTrophy = (bool?)value; break;
                case 32: IsBoosting = (bool?)value; break;
                case 33: PurchasedBoostItem = (bool?)value; break;
                case 34: IsReviewed = (bool?)value; break;
                case 35: Medal = (int?)value; break;
            }
        }

        /// <summary>
        /// Reads the stored repository; it is null until SetRepository has run.
        /// </summary>
        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Stores the repository, then hands it to the nested objects that take one: baggage and
        /// storehouse items, gallery achievements, the current expedition and equipped headgears.
        /// Null members are skipped. Arrays or objects assigned after this call do not receive the
        /// repository unless it is called again, so the record should be populated first.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // The null check covers the array reference only, not the elements inside it.
            if (BaggageItems != null) DependentExtensions.SetRepository<Item, MasterRepository>(BaggageItems, repository);
            if (StorehouseItems != null) DependentExtensions.SetRepository<Item, MasterRepository>(StorehouseItems, repository);
            if (GalleryAchievements != null) DependentExtensions.SetRepository<GalleryAchievement, MasterRepository>(GalleryAchievements, repository);
            // CurrentExpedition is a single object, so it goes through the object overload instead
            // of the per-element array overload used for the other four members.
            if (CurrentExpedition != null) DependentExtensions.SetRepository<MasterRepository>((object)CurrentExpedition, repository);
            if (EquippedHeadgears != null) DependentExtensions.SetRepository<EquippedHeadgear, MasterRepository>(EquippedHeadgears, repository);
        }
    }
}
