/*
 * Holds one expedition definition record with positional access like the other master records: a
 * static registration of fields 0 to 14 with TypeRepository, switch-based Get, Set, GetNumber and
 * SetNumber over those indices, and an identity built from Id. On top of the stored data it gives
 * a typed view of a paid unlock condition and a ticket count that reads a missing value as zero.
 * Its bonus-ability lottery hands the rank table and the stored MasterRepository to
 * BonusAbilityLotteryMasterExtensions, so SetRepository should run before LotteryAbility.
 */
using BrateVo.DotRike;

using System.Linq;


using GeneratedCommon;

using System.ComponentModel;

using WelneLio.Inventories;

using WelneLio.Randoms;

using GeneratedCommon.Dependency;

using GeneratedCommon.Reflection;

using GeneratedCommon.Serialization;

namespace BrateVo.DotRike {
public class ExpeditionMaster: IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
{
    protected MasterRepository _masters;

    /// <summary>
    /// Returns UnlockCondition downcast to UnlockConditionPaid only when its Discriminator is Paid.
    /// A null condition or any other discriminator gives null, so callers test the result instead
    /// of casting. An object tagged Paid that is not an UnlockConditionPaid would throw
    /// InvalidCastException here.
    /// </summary>
    public UnlockConditionPaid GetUnlockConditionPaid() {
        if (this.UnlockCondition != null && this.UnlockCondition.Discriminator == UnlockConditionType.Paid) {
            return (UnlockConditionPaid)this.UnlockCondition;
        }
        return null;
    }

    /// <summary>
    /// Draws a BonusAbility for itemMaster using random. With no BonusAbilityRankLotteryItems it
    /// returns null without touching random. Otherwise the draw is delegated with _masters as
    /// currently stored, which is null if SetRepository has not been called.
    /// </summary>
    public BonusAbility LotteryAbility(ItemMaster itemMaster, RandomBase random) {
        if (this.BonusAbilityRankLotteryItems == null) return null;
        return BonusAbilityLotteryMasterExtensions.LotteryAbility(this._masters, this.BonusAbilityRankLotteryItems, itemMaster, random);
    }



    /// <summary>
    /// Ticket count for outside callers: RequiredTicketCountInternal with null read as 0, so a
    /// stored 3 gives 3 and an absent value gives 0.
    /// </summary>
    public int RequiredTicketCount {
        get {
            return this.RequiredTicketCountInternal ?? 0;
        }
    }

    public int Id { get; set; }
    public int Order { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public int ImageId { get; set; }
    public int MapChipId { get; set; }
    public DungeonBgmType Bgm { get; set; }
    public string UnlockMessage { get; set; }
    public UnlockCondition UnlockCondition { get; set; }
    public int Minutes { get; set; }
    /// <summary>
    /// Nullable value kept internal so outside code sees only RequiredTicketCount. There null and 0
    /// both read as 0, but Get and GetNumber at index 10 still expose the raw nullable.
    /// </summary>
    internal int? RequiredTicketCountInternal { get; set; }
    public JustOnceItemLotteryTable JustOnceItemLotteryTable { get; set; }
    public ItemLotteryItem[] Rewards { get; set; }
    public BonusAbilityRankLotteryItem[] BonusAbilityRankLotteryItems { get; set; }
    public string Memo { get; set; }

    /// <summary>
    /// Parameter defaults match the arguments of the factory registered in the static constructor.
    /// Arrays and nested objects are stored as the same references that were passed in.
    /// </summary>
    public ExpeditionMaster(
        int id = 0, 
        int order = 0, 
        string name = default(string), 
        string description = default(string), 
        int imageId = 0, 
        int mapChipId = 0, 
        DungeonBgmType bgm = DungeonBgmType.Normal, 
        string unlockMessage = default(string), 
        UnlockCondition unlockCondition = default(UnlockCondition), 
        int minutes = 0, 
        int? requiredTicketCountInternal = default(int?), 
        JustOnceItemLotteryTable justOnceItemLotteryTable = default(JustOnceItemLotteryTable), 
        ItemLotteryItem[] rewards = default(ItemLotteryItem[]), 
        BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems = default(BonusAbilityRankLotteryItem[]), 
        string memo = default(string)
        ) {
        this.Id = id;
        this.Order = order;
        this.Name = name;
        this.Description = description;
        this.ImageId = imageId;
        this.MapChipId = mapChipId;
        this.Bgm = bgm;
        this.UnlockMessage = unlockMessage;
        this.UnlockCondition = unlockCondition;
        this.Minutes = minutes;
        this.RequiredTicketCountInternal = requiredTicketCountInternal;
        this.JustOnceItemLotteryTable = justOnceItemLotteryTable;
        this.Rewards = rewards;
        this.BonusAbilityRankLotteryItems = bonusAbilityRankLotteryItems;
        this.Memo = memo;
    }
    /// <summary>
    /// Registers the field table in index order 0 to 14. The last flag is true for the int, int?
    /// and enum fields and false for the strings, arrays and nested objects. The lambda builds a
    /// record with all constructor defaults. A new field needs an entry here and a case in Get and
    /// Set, and also in GetNumber and SetNumber if it is numeric.
    /// </summary>
    static ExpeditionMaster() {
        TypeRepository.Register(typeof(ExpeditionMaster), new ComplexTypeInfo(typeof(ExpeditionMaster), new RecordFieldInfo[] {
            new RecordFieldInfo(typeof(int), "id", 0, true),
            new RecordFieldInfo(typeof(int), "order", 1, true),
            new RecordFieldInfo(typeof(string), "name", 2, false),
            new RecordFieldInfo(typeof(string), "description", 3, false),
            new RecordFieldInfo(typeof(int), "image_id", 4, true),
            new RecordFieldInfo(typeof(int), "map_chip_id", 5, true),
            new RecordFieldInfo(typeof(DungeonBgmType), "bgm", 6, true),
            new RecordFieldInfo(typeof(string), "unlock_message", 7, false),
            new RecordFieldInfo(typeof(UnlockCondition), "unlock_condition", 8, false),
            new RecordFieldInfo(typeof(int), "minutes", 9, true),
            new RecordFieldInfo(typeof(int?), "required_ticket_count_internal", 10, true),
            new RecordFieldInfo(typeof(JustOnceItemLotteryTable), "just_once_item_lottery_table", 11, false),
            new RecordFieldInfo(typeof(ItemLotteryItem[]), "rewards", 12, false),
            new RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "bonus_ability_rank_lottery_items", 13, false),
            new RecordFieldInfo(typeof(string), "memo", 14, false)
        }, -581347469, () => new ExpeditionMaster(0,0,default(string),default(string),0,0,DungeonBgmType.Normal,default(string),default(UnlockCondition),0,default(int?),default(JustOnceItemLotteryTable),default(ItemLotteryItem[]),default(BonusAbilityRankLotteryItem[]),default(string)), null));
    }
    /// <summary>
    /// Index-to-property read matching the registered table; unknown indices return null.
    /// </summary>
    object IRecordAccessor.Get(int index) {
        switch (index) {
        case 0:
            return this.Id;
        case 1:
            return this.Order;
        case 2:
            return this.Name;
        case 3:
            return this.Description;
        case 4:
            return this.ImageId;
        case 5:
            return this.MapChipId;
        case 6:
            return this.Bgm;
        case 7:
            return this.UnlockMessage;
        case 8:
            return this.UnlockCondition;
        case 9:
            return this.Minutes;
        case 10:
            return this.RequiredTicketCountInternal;
        case 11:
            return this.JustOnceItemLotteryTable;
        case 12:
            return this.Rewards;
        case 13:
            return this.BonusAbilityRankLotteryItems;
        case 14:
            return this.Memo;
        default:
            return null;
        }
    }
    /// <summary>
    /// Numeric access covers only indices 0, 1, 4, 5, 6, 9 and 10, and Bgm is cast through int.
    /// Every other index yields default(Number).
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index) {
        switch (index) {
        case 0:
            return (Number)(this.Id);
        case 1:
            return (Number)(this.Order);
        case 4:
            return (Number)(this.ImageId);
        case 5:
            return (Number)(this.MapChipId);
        case 6:
            return (Number)((int)this.Bgm);
        case 9:
            return (Number)(this.Minutes);
        case 10:
            return (Number)(this.RequiredTicketCountInternal);
        default:
            return default(Number);
        }
    }
    /// <summary>
    /// Unboxes value into the property at index, so the boxed type must match: index 10 accepts a
    /// boxed int or null, while index 1 needs a boxed int and throws on null. Unknown indices do
    /// nothing.
    /// </summary>
    void IRecordAccessor.Set(int index, object value) {
        switch (index) {
        case 0:
            this.Id = (int)value;
            break;
        case 1:
            this.Order = (int)value;
            break;
        case 2:
            this.Name = (string)value;
            break;
        case 3:
            this.Description = (string)value;
            break;
        case 4:
            this.ImageId = (int)value;
            break;
        case 5:
            this.MapChipId = (int)value;
            break;
        case 6:
            this.Bgm = (DungeonBgmType)value;
            break;
        case 7:
            this.UnlockMessage = (string)value;
            break;
        case 8:
            this.UnlockCondition = (UnlockCondition)value;
            break;
        case 9:
            this.Minutes = (int)value;
            break;
        case 10:
            this.RequiredTicketCountInternal = (int?)value;
            break;
        case 11:
            this.JustOnceItemLotteryTable = (JustOnceItemLotteryTable)value;
            break;
        case 12:
            this.Rewards = (ItemLotteryItem[])value;
            break;
        case 13:
            this.BonusAbilityRankLotteryItems = (BonusAbilityRankLotteryItem[])value;
            break;
        case 14:
            this.Memo = (string)value;
            break;
        }
    }
    /// <summary>
    /// Writes only the indices GetNumber reads. It converts to int, to the enum via int for Bgm, or
    /// to int? for index 10, and ignores all other indices.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value) {
        switch (index) {
        case 0:
            this.Id = (int)value;
            break;
        case 1:
            this.Order = (int)value;
            break;
        case 4:
            this.ImageId = (int)value;
            break;
        case 5:
            this.MapChipId = (int)value;
            break;
        case 6:
            this.Bgm = (DungeonBgmType)(int)value;
            break;
        case 9:
            this.Minutes = (int)value;
            break;
        case 10:
            this.RequiredTicketCountInternal = (int?)value;
            break;
        }
    }


    Identity IIdentifiable.Id {
        get {
            return this.Id.ToIdentity();
        }
    }

    private MasterRepository MasterRepository {
        get {
            return this._masters;
        }
    }

    /// <summary>
    /// Stores the repository and forwards it, skipping nulls, to UnlockCondition,
    /// JustOnceItemLotteryTable and each Rewards entry through the array overload.
    /// BonusAbilityRankLotteryItems does not get the repository; LotteryAbility passes _masters to
    /// the lottery call itself.
    /// </summary>
    void IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
        this._masters = repository;
        if (this.UnlockCondition != null) DependentExtensions.SetRepository<MasterRepository>(this.UnlockCondition, repository);
        if (this.JustOnceItemLotteryTable != null) DependentExtensions.SetRepository<MasterRepository>(this.JustOnceItemLotteryTable, repository);
        if (this.Rewards != null) DependentExtensions.SetRepository<ItemLotteryItem, MasterRepository>(this.Rewards, repository);
    }
}
}
