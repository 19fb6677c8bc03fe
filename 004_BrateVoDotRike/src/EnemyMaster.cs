/*
 * Holds one enemy definition record and exposes its fields both as typed properties and by
 * positional index. The static constructor registers a field table (types, snake_case names,
 * indices 0 to 37) and a blank-record factory with TypeRepository. The explicit IRecordAccessor
 * and IRecordNumberAccessor members read and write the same properties through switch statements
 * keyed by those indices, so the table and every switch must agree. SetRepository stores the
 * MasterRepository and passes it on to DropCrystal, and DropItemTableDungeonMaster looks a dungeon
 * up through that stored repository, so SetRepository has to run before that property is read.
 */
using BrateVo.DotRike;

using System;


using GeneratedCommon;

using System.ComponentModel;

using WelneLio.Inventories;

using WelneLio.Randoms;

using GeneratedCommon.Dependency;

using GeneratedCommon.Reflection;

using GeneratedCommon.Serialization;

namespace BrateVo.DotRike {
public class EnemyMaster: IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
{
    /// <summary>
    /// Repository set by SetRepository and null until then; DropItemTableDungeonMaster reads it
    /// through the private MasterRepository property.
    /// </summary>
    protected MasterRepository _masters;

    /// <summary>
    /// Casts the referenced Skill's Id through int to a SkillType. When Skill is null the result is
    /// (SkillType)0 instead of a null dereference, so callers can compare against the enum without
    /// checking Skill first.
    /// </summary>
    public SkillType SkillId {
        get {
            return (SkillType)(this.Skill != null ? (int)this.Skill.Id : 0);
        }
    }

    /// <summary>
    /// True only when a DropCrystal is present and its Probability is above zero; a crystal with
    /// Probability 0 or below counts as no drop, the same as a missing one.
    /// </summary>
    public bool IsDropCrystal {
        get {
            return this.DropCrystal != null && this.DropCrystal.Probability > 0;
        }
    }

    /// <summary>
    /// Each property below is registered in the static constructor's table at a fixed index and
    /// matched by the same case in Get and Set, for example Id at 0, Skill at 12 and Memo at 37.
    /// </summary>
    public int Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public EnemyType Type { get; set; }
    public int Hp { get; set; }
    public int Exp { get; set; }
    public int Atk { get; set; }
    public int Def { get; set; }
    public StrategyType StrategyId { get; set; }
    public int StrategyValue1 { get; set; }
    public int StrategyValue2 { get; set; }
    public int[] StrategyRestValues { get; set; }
    public Skill Skill { get; set; }
    public SkillConditionType SkillConditionType { get; set; }
    public int SkillConditionValue { get; set; }
    public int SkillInvokeProbability { get; set; }
    public string SkillInvokeMessage { get; set; }
    public int InitialLightSleepProbability { get; set; }
    public int PopupLightSleepProbability { get; set; }
    public Ability[] Abilities { get; set; }
    public bool CanMoveWater { get; set; }
    public bool IsBoss { get; set; }
    public bool IsQuad { get; set; }
    public int ItemDropProbability { get; set; }
    public EnemyDropItemTableType DropItemTableType { get; set; }
    public int ItemDropFloorCount { get; set; }
    /// <summary>
    /// Nullable id passed unchanged to MasterRepository.GetDungeon by DropItemTableDungeonMaster;
    /// both the constructor default and the registered factory leave it null.
    /// </summary>
    public int? DropItemTableDungeonMasterId { get; set; }
    public DropCrystal DropCrystal { get; set; }
    public int GoldDropProbability { get; set; }
    public int GoldBaseValue { get; set; }
    public int GoldCorrectionRate { get; set; }
    /// <summary>
    /// Like the other int? fields (26, 35, 36), null when no value is given; Get returns it boxed
    /// and GetNumber converts it through Number's own conversion from int?.
    /// </summary>
    public int? SecondFormEnemyMasterId { get; set; }
    public int ImageId { get; set; }
    public EnemyAttackMotionType AttackMotionId { get; set; }
    public SkillMotionType SkillMotionId { get; set; }
    public int? BossEncounterDramaId { get; set; }
    public int? BossDeathDramaId { get; set; }
    public string Memo { get; set; }

    /// <summary>
    /// Every parameter defaults to the same value the registered factory passes, so new
    /// EnemyMaster() and the factory build equal records. Values are stored as given with no range
    /// checks, and the StrategyRestValues and Abilities arrays are kept as the same references the
    /// caller passed in.
    /// </summary>
    public EnemyMaster(
        int id = 0, 
        string name = default(string), 
        string description = default(string), 
        EnemyType type = EnemyType.None, 
        int hp = 0, 
        int exp = 0, 
        int atk = 0, 
        int def = 0, 
        StrategyType strategyId = StrategyType.Normal, 
        int strategyValue1 = 0, 
        int strategyValue2 = 0, 
        int[] strategyRestValues = default(int[]), 
        Skill skill = default(Skill), 
        SkillConditionType skillConditionType = SkillConditionType.None, 
        int skillConditionValue = 0, 
        int skillInvokeProbability = 0, 
        string skillInvokeMessage = default(string), 
        int initialLightSleepProbability = 0, 
        int popupLightSleepProbability = 0, 
        Ability[] abilities = default(Ability[]), 
        bool canMoveWater = false, 
        bool isBoss = false, 
        bool isQuad = false, 
        int itemDropProbability = 0, 
        EnemyDropItemTableType dropItemTableType = EnemyDropItemTableType.EnemyDropItemMaster, 
        int itemDropFloorCount = 0, 
        int? dropItemTableDungeonMasterId = default(int?), 
        DropCrystal dropCrystal = default(DropCrystal), 
        int goldDropProbability = 0, 
        int goldBaseValue = 0, 
        int goldCorrectionRate = 0, 
        int? secondFormEnemyMasterId = default(int?), 
        int imageId = 0, 
        EnemyAttackMotionType attackMotionId = EnemyAttackMotionType.Goblin_Knight, 
        SkillMotionType skillMotionId = SkillMotionType.OnlyPlay, 
        int? bossEncounterDramaId = default(int?), 
        int? bossDeathDramaId = default(int?), 
        string memo = default(string)
        ) {
        this.Id = id;
        this.Name = name;
        this.Description = description;
        this.Type = type;
        this.Hp = hp;
        this.Exp = exp;
        this.Atk = atk;
        this.Def = def;
        this.StrategyId = strategyId;
        this.StrategyValue1 = strategyValue1;
        this.StrategyValue2 = strategyValue2;
        this.StrategyRestValues = strategyRestValues;
        this.Skill = skill;
        this.SkillConditionType = skillConditionType;
        this.SkillConditionValue = skillConditionValue;
        this.SkillInvokeProbability = skillInvokeProbability;
        this.SkillInvokeMessage = skillInvokeMessage;
        this.InitialLightSleepProbability = initialLightSleepProbability;
        this.PopupLightSleepProbability = popupLightSleepProbability;
        this.Abilities = abilities;
        this.CanMoveWater = canMoveWater;
        this.IsBoss = isBoss;
        this.IsQuad = isQuad;
        this.ItemDropProbability = itemDropProbability;
        this.DropItemTableType = dropItemTableType;
        this.ItemDropFloorCount = itemDropFloorCount;
        this.DropItemTableDungeonMasterId = dropItemTableDungeonMasterId;
        this.DropCrystal = dropCrystal;
        this.GoldDropProbability = goldDropProbability;
        this.GoldBaseValue = goldBaseValue;
        this.GoldCorrectionRate = goldCorrectionRate;
        this.SecondFormEnemyMasterId = secondFormEnemyMasterId;
        this.ImageId = imageId;
        this.AttackMotionId = attackMotionId;
        this.SkillMotionId = skillMotionId;
        this.BossEncounterDramaId = bossEncounterDramaId;
        this.BossDeathDramaId = bossDeathDramaId;
        this.Memo = memo;
    }
    /// <summary>
    /// Runs once, before the type is first used, and registers the schema. Each RecordFieldInfo
    /// gives the field's type, its snake_case name and its index. The last flag is true for every
    /// value-type field, including the int? ones, and false for every reference-type field:
    /// strings, arrays, Skill and DropCrystal.
    /// </summary>
    static EnemyMaster() {
        // The lambda is the blank-record factory; its arguments mirror the constructor defaults
        // one for one, so keep the two in step. A new property needs an entry here at the next
        // index, plus matching cases in Get and Set, and in GetNumber and SetNumber if it is
        // numeric.
        TypeRepository.Register(typeof(EnemyMaster), new ComplexTypeInfo(typeof(EnemyMaster), new RecordFieldInfo[] {
            new RecordFieldInfo(typeof(int), "id", 0, true),
            new RecordFieldInfo(typeof(string), "name", 1, false),
            new RecordFieldInfo(typeof(string), "description", 2, false),
            new RecordFieldInfo(typeof(EnemyType), "type", 3, true),
            new RecordFieldInfo(typeof(int), "hp", 4, true),
            new RecordFieldInfo(typeof(int), "exp", 5, true),
            new RecordFieldInfo(typeof(int), "atk", 6, true),
            new RecordFieldInfo(typeof(int), "def", 7, true),
            new RecordFieldInfo(typeof(StrategyType), "strategy_id", 8, true),
            new RecordFieldInfo(typeof(int), "strategy_value1", 9, true),
            new RecordFieldInfo(typeof(int), "strategy_value2", 10, true),
            new RecordFieldInfo(typeof(int[]), "strategy_rest_values", 11, false),
            new RecordFieldInfo(typeof(Skill), "skill", 12, false),
            new RecordFieldInfo(typeof(SkillConditionType), "skill_condition_type", 13, true),
            new RecordFieldInfo(typeof(int), "skill_condition_value", 14, true),
            new RecordFieldInfo(typeof(int), "skill_invoke_probability", 15, true),
            new RecordFieldInfo(typeof(string), "skill_invoke_message", 16, false),
            new RecordFieldInfo(typeof(int), "initial_light_sleep_probability", 17, true),
            new RecordFieldInfo(typeof(int), "popup_light_sleep_probability", 18, true),
            new RecordFieldInfo(typeof(Ability[]), "abilities", 19, false),
            new RecordFieldInfo(typeof(bool), "can_move_water", 20, true),
            new RecordFieldInfo(typeof(bool), "is_boss", 21, true),
            new RecordFieldInfo(typeof(bool), "is_quad", 22, true),
            new RecordFieldInfo(typeof(int), "item_drop_probability", 23, true),
            new RecordFieldInfo(typeof(EnemyDropItemTableType), "drop_item_table_type", 24, true),
            new RecordFieldInfo(typeof(int), "item_drop_floor_count", 25, true),
            new RecordFieldInfo(typeof(int?), "drop_item_table_dungeon_master_id", 26, true),
            new RecordFieldInfo(typeof(DropCrystal), "drop_crystal", 27, false),
            new RecordFieldInfo(typeof(int), "gold_drop_probability", 28, true),
            new RecordFieldInfo(typeof(int), "gold_base_value", 29, true),
            new RecordFieldInfo(typeof(int), "gold_correction_rate", 30, true),
            new RecordFieldInfo(typeof(int?), "second_form_enemy_master_id", 31, true),
            new RecordFieldInfo(typeof(int), "image_id", 32, true),
            new RecordFieldInfo(typeof(EnemyAttackMotionType), "attack_motion_id", 33, true),
            new RecordFieldInfo(typeof(SkillMotionType), "skill_motion_id", 34, true),
            new RecordFieldInfo(typeof(int?), "boss_encounter_drama_id", 35, true),
            new RecordFieldInfo(typeof(int?), "boss_death_drama_id", 36, true),
            new RecordFieldInfo(typeof(string), "memo", 37, false)
        }, -847281843, () => new EnemyMaster(0,null,default(string),EnemyType.None,0,0,0,0,StrategyType.Normal,0,0,default(int[]),default(Skill),SkillConditionType.None,0,0,default(string),0,0,default(Ability[]),false,false,false,0,EnemyDropItemTableType.EnemyDropItemMaster,0,default(int?),default(DropCrystal),0,0,0,default(int?),0,EnemyAttackMotionType.Goblin_Knight,SkillMotionType.OnlyPlay,default(int?),default(int?),default(string)), null));
    }
    /// <summary>
    /// Returns the property registered at the given index, boxing value types and enums. An index
    /// outside 0 to 37 returns null rather than throwing, so a null result alone cannot tell an
    /// unset reference field from an unknown index.
    /// </summary>
    object IRecordAccessor.Get(int index) {
        switch (index) {
        case 0:
            return this.Id;
        case 1:
            return this.Name;
        case 2:
            return this.Description;
        case 3:
            return this.Type;
        case 4:
            return this.Hp;
        case 5:
            return this.Exp;
        case 6:
            return this.Atk;
        case 7:
            return this.Def;
        case 8:
            return this.StrategyId;
        case 9:
            return this.StrategyValue1;
        case 10:
            return this.StrategyValue2;
        case 11:
            return this.StrategyRestValues;
        case 12:
            return this.Skill;
        case 13:
            return this.SkillConditionType;
        case 14:
            return this.SkillConditionValue;
        case 15:
            return this.SkillInvokeProbability;
        case 16:
            return this.SkillInvokeMessage;
        case 17:
            return this.InitialLightSleepProbability;
        case 18:
            return this.PopupLightSleepProbability;
        case 19:
            return this.Abilities;
        case 20:
            return this.CanMoveWater;
        case 21:
            return this.IsBoss;
        case 22:
            return this.IsQuad;
        case 23:
            return this.ItemDropProbability;
        case 24:
            return this.DropItemTableType;
        case 25:
            return this.ItemDropFloorCount;
        case 26:
            return this.DropItemTableDungeonMasterId;
        case 27:
            return this.DropCrystal;
        case 28:
            return this.GoldDropProbability;
        case 29:
            return this.GoldBaseValue;
        case 30:
            return this.GoldCorrectionRate;
        case 31:
            return this.SecondFormEnemyMasterId;
        case 32:
            return this.ImageId;
        case 33:
            return this.AttackMotionId;
        case 34:
            return this.SkillMotionId;
        case 35:
            return this.BossEncounterDramaId;
        case 36:
            return this.BossDeathDramaId;
        case 37:
            return this.Memo;
        default:
            return null;
        }
    }
    /// <summary>
    /// Numeric view of the record. It handles only the indices whose fields are int, int?, bool or
    /// enum, and it casts each enum to int first. The string, array, Skill and DropCrystal indices
    /// (1, 2, 11, 12, 16, 19, 27, 37), like any out-of-range index, fall to the default branch and
    /// yield default(Number).
    /// </summary>
    Number IRecordNumberAccessor.GetNumber(int index) {
        switch (index) {
        case 0:
            return (Number)(this.Id);
        case 3:
            return (Number)((int)this.Type);
        case 4:
            return (Number)(this.Hp);
        case 5:
            return (Number)(this.Exp);
        case 6:
            return (Number)(this.Atk);
        case 7:
            return (Number)(this.Def);
        case 8:
            return (Number)((int)this.StrategyId);
        case 9:
            return (Number)(this.StrategyValue1);
        case 10:
            return (Number)(this.StrategyValue2);
        case 13:
            return (Number)((int)this.SkillConditionType);
        case 14:
            return (Number)(this.SkillConditionValue);
        case 15:
            return (Number)(this.SkillInvokeProbability);
        case 17:
            return (Number)(this.InitialLightSleepProbability);
        case 18:
            return (Number)(this.PopupLightSleepProbability);
        case 20:
            // The bool fields at 20 to 22 use Number's conversion from bool instead of an int
            // cast.
            return (Number)(this.CanMoveWater);
        case 21:
            return (Number)(this.IsBoss);
        case 22:
            return (Number)(this.IsQuad);
        case 23:
            return (Number)(this.ItemDropProbability);
        case 24:
            return (Number)((int)this.DropItemTableType);
        case 25:
            return (Number)(this.ItemDropFloorCount);
        case 26:
            return (Number)(this.DropItemTableDungeonMasterId);
        case 28:
            return (Number)(this.GoldDropProbability);
        case 29:
            return (Number)(this.GoldBaseValue);
        case 30:
            return (Number)(this.GoldCorrectionRate);
        case 31:
            return (Number)(this.SecondFormEnemyMasterId);
        case 32:
            return (Number)(this.ImageId);
        case 33:
            return (Number)((int)this.AttackMotionId);
        case 34:
            return (Number)((int)this.SkillMotionId);
        case 35:
            return (Number)(this.BossEncounterDramaId);
        case 36:
            return (Number)(this.BossDeathDramaId);
        default:
            return default(Number);
        }
    }
    /// <summary>
    /// Assigns value to the property at index by casting from object. Value-type fields are
    /// unboxed, so value must be boxed as the field's own type: a boxed long for Id fails, and so
    /// does null for any non-nullable field. The int? cases accept a boxed int or null. Unknown
    /// indices are ignored without error.
    /// </summary>
    void IRecordAccessor.Set(int index, object value) {
        switch (index) {
        case 0:
            this.Id = (int)value;
            break;
        case 1:
            this.Name = (string)value;
            break;
        case 2:
            this.Description = (string)value;
            break;
        case 3:
            this.Type = (EnemyType)value;
            break;
        case 4:
            this.Hp = (int)value;
            break;
        case 5:
            this.Exp = (int)value;
            break;
        case 6:
            this.Atk = (int)value;
            break;
        case 7:
            this.Def = (int)value;
            break;
        case 8:
            this.StrategyId = (StrategyType)value;
            break;
        case 9:
            this.StrategyValue1 = (int)value;
            break;
        case 10:
            this.StrategyValue2 = (int)value;
            break;
        case 11:
            this.StrategyRestValues = (int[])value;
            break;
        case 12:
            this.Skill = (Skill)value;
            break;
        case 13:
            this.SkillConditionType = (SkillConditionType)value;
            break;
        case 14:
            this.SkillConditionValue = (int)value;
            break;
        case 15:
            this.SkillInvokeProbability = (int)value;
            break;
        case 16:
            this.SkillInvokeMessage = (string)value;
            break;
        case 17:
            this.InitialLightSleepProbability = (int)value;
            break;
        case 18:
            this.PopupLightSleepProbability = (int)value;
            break;
        case 19:
            this.Abilities = (Ability[])value;
            break;
        case 20:
            this.CanMoveWater = (bool)value;
            break;
        case 21:
            this.IsBoss = (bool)value;
            break;
        case 22:
            this.IsQuad = (bool)value;
            break;
        case 23:
            this.ItemDropProbability = (int)value;
            break;
        case 24:
            this.DropItemTableType = (EnemyDropItemTableType)value;
            break;
        case 25:
            this.ItemDropFloorCount = (int)value;
            break;
        case 26:
            this.DropItemTableDungeonMasterId = (int?)value;
            break;
        case 27:
            this.DropCrystal = (DropCrystal)value;
            break;
        case 28:
            this.GoldDropProbability = (int)value;
            break;
        case 29:
            this.GoldBaseValue = (int)value;
            break;
        case 30:
            this.GoldCorrectionRate = (int)value;
            break;
        case 31:
            this.SecondFormEnemyMasterId = (int?)value;
            break;
        case 32:
            this.ImageId = (int)value;
            break;
        case 33:
            this.AttackMotionId = (EnemyAttackMotionType)value;
            break;
        case 34:
            this.SkillMotionId = (SkillMotionType)value;
            break;
        case 35:
            this.BossEncounterDramaId = (int?)value;
            break;
        case 36:
            this.BossDeathDramaId = (int?)value;
            break;
        case 37:
            this.Memo = (string)value;
            break;
        }
    }
    /// <summary>
    /// Counterpart of GetNumber over the same index set. Each enum field converts the Number to int
    /// and then casts it (for example StrategyId at 8). The other fields convert directly to int,
    /// bool or int?. Non-numeric and unknown indices are ignored, so those fields can only be
    /// written through Set.
    /// </summary>
    void IRecordNumberAccessor.SetNumber(int index, Number value) {
        switch (index) {
        case 0:
            this.Id = (int)value;
            break;
        case 3:
            this.Type = (EnemyType)(int)value;
            break;
        case 4:
            this.Hp = (int)value;
            break;
        case 5:
            this.Exp = (int)value;
            break;
        case 6:
            this.Atk = (int)value;
            break;
        case 7:
            this.Def = (int)value;
            break;
        case 8:
            this.StrategyId = (StrategyType)(int)value;
            break;
        case 9:
            this.StrategyValue1 = (int)value;
            break;
        case 10:
            this.StrategyValue2 = (int)value;
            break;
        case 13:
            this.SkillConditionType = (SkillConditionType)(int)value;
            break;
        case 14:
            this.SkillConditionValue = (int)value;
            break;
        case 15:
            this.SkillInvokeProbability = (int)value;
            break;
        case 17:
            this.InitialLightSleepProbability = (int)value;
            break;
        case 18:
            this.PopupLightSleepProbability = (int)value;
            break;
        case 20:
            this.CanMoveWater = (bool)value;
            break;
        case 21:
            this.IsBoss = (bool)value;
            break;
        case 22:
            this.IsQuad = (bool)value;
            break;
        case 23:
            this.ItemDropProbability = (int)value;
            break;
        case 24:
            this.DropItemTableType = (EnemyDropItemTableType)(int)value;
            break;
        case 25:
            this.ItemDropFloorCount = (int)value;
            break;
        case 26:
            this.DropItemTableDungeonMasterId = (int?)value;
            break;
        case 28:
            this.GoldDropProbability = (int)value;
            break;
        case 29:
            this.GoldBaseValue = (int)value;
            break;
        case 30:
            this.GoldCorrectionRate = (int)value;
            break;
        case 31:
            this.SecondFormEnemyMasterId = (int?)value;
            break;
        case 32:
            this.ImageId = (int)value;
            break;
        case 33:
            this.AttackMotionId = (EnemyAttackMotionType)(int)value;
            break;
        case 34:
            this.SkillMotionId = (SkillMotionType)(int)value;
            break;
        case 35:
            this.BossEncounterDramaId = (int?)value;
            break;
        case 36:
            this.BossDeathDramaId = (int?)value;
            break;
        }
    }


    /// <summary>
    /// Identity built from Id alone through ToIdentity; no other field takes part.
    /// </summary>
    Identity IIdentifiable.Id {
        get {
            return this.Id.ToIdentity();
        }
    }

    /// <summary>
    /// Returns _masters unchanged, so it is null until SetRepository has run.
    /// </summary>
    private MasterRepository MasterRepository {
        get {
            return this._masters;
        }
    }

    /// <summary>
    /// Stores the repository and forwards it to DropCrystal when one is set. DropCrystal is the
    /// only field it passes the repository to; Skill and the Abilities entries get nothing here. A
    /// DropCrystal assigned after this call receives no repository unless SetRepository is called
    /// again.
    /// </summary>
    void IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
        this._masters = repository;
        if (this.DropCrystal != null) DependentExtensions.SetRepository<MasterRepository>(this.DropCrystal, repository);
    }

    /// <summary>
    /// Looks up the dungeon for DropItemTableDungeonMasterId through the stored repository, passing
    /// the nullable id as is, so GetDungeon decides what a null id returns. Reading this before
    /// SetRepository has run calls GetDungeon on a null _masters and throws NullReferenceException.
    /// </summary>
    public DungeonMaster DropItemTableDungeonMaster {
        get {
            return this.MasterRepository.GetDungeon(this.DropItemTableDungeonMasterId);
        }
    }
}
}
