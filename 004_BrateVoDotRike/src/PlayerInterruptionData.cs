/*
 * PlayerInterruptionData extends CharacterInterruptionData with the player's own state: satiety,
 * power, experience, gold, carried items, equipment and identification lists, and several optional
 * flags. It registers one flat 22-field layout as a MergedChildTypeInfo, where indexes 0 to 4 are
 * the inherited location, direction, HP, max HP and status data, and 5 to 21 are this class's
 * fields. Equipment and level are derived on each read from EquipmentItemIds, Items and the
 * repository's PlayerExps. SetRepository must run before those derived members are read, since
 * they look up item masters and the experience table.
 */
#pragma warning disable 1634, 1691
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;

namespace BrateVo.DotRike
{
    public class PlayerInterruptionData : CharacterInterruptionData, global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>
    {
        #region Derived Property
        // 装備品かどうか
        public bool IsEquipItem(Item item)
        {
            // Matches on the item's own Id, not its master id, and a null equipment list counts as
            // nothing equipped.
            return EquipmentItemIds != null && EquipmentItemIds.Any(x => x == item.Id);
        }

        // 装備中のアイテム
        public IEnumerable<Item> EquippedItems
        {
            get
            {
                // A null list gives an empty sequence rather than an exception, so the Equipped
                // properties then return null.
                if (EquipmentItemIds == null)
                    return Enumerable.Empty<Item>();
                
                // Built lazily and re-evaluated on each enumeration, in EquipmentItemIds order.
                // First requires every equipped id to have a matching entry in Items and throws
                // InvalidOperationException otherwise.
                return EquipmentItemIds.Select(id => Items.Select(e => e.Item).First(t => t.Id == id));
            }
        }

        // 装備中の武器
        public Item EquippedWeapon
        {
            // Returns the first weapon in equipment order, or null when none is equipped; reading
            // ItemMaster needs the repository to be set on each item.
            get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Weapon); }
        }

        // 装備中の盾
        public Item EquippedShield
        {
            // Same search as EquippedWeapon, for the shield category.
            get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Shield); }
        }

        // 装備中のアクセサリ
        public Item EquippedAccessory
        {
            // Same search again, for accessories; if several are equipped, only the first match is
            // returned.
            get { return EquippedItems.FirstOrDefault(x => x.ItemMaster.Type == ItemCategoryType.Accessory); }
        }

        // レベル
        public int Level
        {
            get
            {
                // Starts at 1, so a player below every threshold, or with an empty PlayerExps
                // table, is still level 1.
                var max = 1;
                
                // Takes the highest Level whose required Exp has been reached, so the table need
                // not be sorted. Example: thresholds 1:0, 2:10 and 3:30 with Exp 25 give level 2,
                // and Exp 30 gives 3.
                foreach (var e in _masters.PlayerExps) {
                    if( e.Exp <= Exp)
                        max = Math.Max(max, e.Level);
                }

                return max;
            }
        }

        /// <summary>
        /// Fixed to PlayerInterruptionData so code holding the base type can tell this subtype
        /// apart.
        /// </summary>
        public override CharacterInterruptionDataType Discriminator
        {
            get{ return CharacterInterruptionDataType.PlayerInterruptionData; }
        }
        #endregion
        #region new Property
        public int Satiety { get; set; }
        /// <summary>
        /// MaxSatiety and MaxPower are plain stored values; nothing in this class clamps Satiety or
        /// Power to them.
        /// </summary>
        public int MaxSatiety { get; set; }
        public int SatietyInternal { get; set; }
        public int Power { get; set; }
        public int MaxPower { get; set; }
        /// <summary>
        /// Compared against the PlayerExps thresholds by Level; nothing here caps it.
        /// </summary>
        public int Exp { get; set; }
        public int Gold { get; set; }
        public bool IsSkinDiving { get; set; }
        /// <summary>
        /// Each entry wraps an Item. EquippedItems searches these by Item.Id, and SetRepository
        /// forwards the repository to them.
        /// </summary>
        public global::BrateVo.DotRike.ItemInterruptionData[] Items { get; set; }
        /// <summary>
        /// Holds the Item.Id values of equipped items, not master ids; their order sets the search
        /// order of the Equipped properties.
        /// </summary>
        public int[] EquipmentItemIds { get; set; }
        public int[] IdentifiedItemMasterIds { get; set; }
        public int HpNaturalHealingFraction { get; set; }
        public Nullable<int> DoubleSpeedStep { get; set; }
        public bool ItemSortedOnTurn { get; set; }
        public Nullable<bool> IsBoosting { get; set; }
        public Nullable<int> EquippedHeadgearMasterId { get; set; }
        public Nullable<global::BrateVo.DotRike.SealType> Sealing { get; set; }
        #endregion
        /** コンストラクタ */
        public PlayerInterruptionData (global::System.Int32 loc = 0, global::BrateVo.DotRike.Dir dir = global::BrateVo.DotRike.Dir.N, global::System.Int32 hp = 0, global::System.Int32 maxHp = 0, global::System.Int32[] statusData = null, global::System.Int32 satiety = 0, global::System.Int32 maxSatiety = 0, global::System.Int32 satietyInternal = 0, global::System.Int32 power = 0, global::System.Int32 maxPower = 0, global::System.Int32 exp = 0, global::System.Int32 gold = 0, global::System.Boolean isSkinDiving = false, global::BrateVo.DotRike.ItemInterruptionData[] items = null, global::System.Int32[] equipmentItemIds = null, global::System.Int32[] identifiedItemMasterIds = null, global::System.Int32 hpNaturalHealingFraction = 0, Nullable<global::System.Int32> doubleSpeedStep = default(Nullable<global::System.Int32>), global::System.Boolean itemSortedOnTurn = false, Nullable<global::System.Boolean> isBoosting = default(Nullable<global::System.Boolean>), Nullable<global::System.Int32> equippedHeadgearMasterId = default(Nullable<global::System.Int32>), Nullable<global::BrateVo.DotRike.SealType> sealing = default(Nullable<global::BrateVo.DotRike.SealType>))
                : base(0, global::BrateVo.DotRike.Dir.N, 0, 0, null)
        {
            // The base constructor gets only placeholder values; the real loc, dir, hp, maxHp and
            // statusData are written here through the inherited setters.
            this.Loc                       = loc;
            this.Dir                       = dir;
            this.Hp                        = hp;
            this.MaxHp                     = maxHp;
            this.StatusData                = statusData;
            this.Satiety                   = satiety;
            this.MaxSatiety                = maxSatiety;
            this.SatietyInternal           = satietyInternal;
            this.Power                     = power;
            this.MaxPower                  = maxPower;
            this.Exp                       = exp;
            this.Gold                      = gold;
            this.IsSkinDiving              = isSkinDiving;
            this.Items                     = items;
            this.EquipmentItemIds          = equipmentItemIds;
            this.IdentifiedItemMasterIds   = identifiedItemMasterIds;
            this.HpNaturalHealingFraction  = hpNaturalHealingFraction;
            this.DoubleSpeedStep           = doubleSpeedStep;
            this.ItemSortedOnTurn          = itemSortedOnTurn;
            this.IsBoosting                = isBoosting;
            this.EquippedHeadgearMasterId  = equippedHeadgearMasterId;
            this.Sealing                   = sealing;
        }

        #region reflection
        /// <summary>
        /// Runs once before the type is first used, so the layout is registered before any instance
        /// is created or read by index.
        /// </summary>
        static PlayerInterruptionData ()
        {
            var _id = 1;
            // The layout repeats the inherited fields at 0 to 4 ahead of this class's own. Adding
            // a field therefore means a new index here and a matching case in all four accessors.
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::BrateVo.DotRike.PlayerInterruptionData), new GeneratedCommon.Reflection.MergedChildTypeInfo(
                typeof(global::BrateVo.DotRike.PlayerInterruptionData),
                new global::GeneratedCommon.Reflection.RecordFieldInfo[] {
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "loc", 0, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.Dir), "dir", 1, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "hp", 2, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "max_hp", 3, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32[]), "status_data", 4, false),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "satiety", 5, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "max_satiety", 6, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "satiety_internal", 7, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "power", 8, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "max_power", 9, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "exp", 10, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "gold", 11, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Boolean), "is_skin_diving", 12, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.ItemInterruptionData[]), "items", 13, false),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32[]), "equipment_item_ids", 14, false),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32[]), "identified_item_master_ids", 15, false),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "hp_natural_healing_fraction", 16, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Nullable<global::System.Int32>), "double_speed_step", 17, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Boolean), "item_sorted_on_turn", 18, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Nullable<global::System.Boolean>), "is_boosting", 19, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Nullable<global::System.Int32>), "equipped_headgear_master_id", 20, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Nullable<global::BrateVo.DotRike.SealType>), "sealing", 21, true)
                },
                1796691494 /* BrateVo.DotRike.PlayerInterruptionData */,
                () => new PlayerInterruptionData(),
                _id
            ));
        }

        /// <summary>
        /// Gives a boxed read for every index from 0 to 21, including the arrays; an unknown index
        /// gives null.
        /// </summary>
        global::System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(global::System.Int32 index)
        {
            switch (index) {
                case 0: return Loc;
                case 1: return Dir;
                case 2: return Hp;
                case 3: return MaxHp;
                case 4: return StatusData;
                case 5: return Satiety;
                case 6: return MaxSatiety;
                case 7: return SatietyInternal;
                case 8: return Power;
                case 9: return MaxPower;
                case 10: return Exp;
                case 11: return Gold;
                case 12: return IsSkinDiving;
                case 13: return Items;
                case 14: return EquipmentItemIds;
                case 15: return IdentifiedItemMasterIds;
                case 16: return HpNaturalHealingFraction;
                case 17: return DoubleSpeedStep;
                case 18: return ItemSortedOnTurn;
                case 19: return IsBoosting;
                case 20: return EquippedHeadgearMasterId;
                case 21: return Sealing;
            }
            return null;
        }

        /// <summary>
        /// The array fields 4, 13, 14 and 15 have no case and read as the default Number; nullable
        /// fields keep null through their nullable casts.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(global::System.Int32 index)
        {
            switch (index) {
                case 0: return (global::System.Int32)Loc;
                case 1: return (global::System.Int32)Dir;
                case 2: return (global::System.Int32)Hp;
                case 3: return (global::System.Int32)MaxHp;
                case 5: return (global::System.Int32)Satiety;
                case 6: return (global::System.Int32)MaxSatiety;
                case 7: return (global::System.Int32)SatietyInternal;
                case 8: return (global::System.Int32)Power;
                case 9: return (global::System.Int32)MaxPower;
                case 10: return (global::System.Int32)Exp;
                case 11: return (global::System.Int32)Gold;
                // Boolean fields such as IsSkinDiving and ItemSortedOnTurn are stored as Number
                // through their bool casts.
                case 12: return (global::System.Boolean)IsSkinDiving;
                case 16: return (global::System.Int32)HpNaturalHealingFraction;
                case 17: return (global::System.Nullable<global::System.Int32>)DoubleSpeedStep;
                case 18: return (global::System.Boolean)ItemSortedOnTurn;
                case 19: return (global::System.Nullable<global::System.Boolean>)IsBoosting;
                case 20: return (global::System.Nullable<global::System.Int32>)EquippedHeadgearMasterId;
                // Sealing goes through int?, so a null seal stays null and a set one is stored as
                // its integer value.
                case 21: return (global::System.Nullable<global::System.Int32>)(global::BrateVo.DotRike.SealType?)Sealing;
            }
            return default(GeneratedCommon.Serialization.Number);
        }

        /// <summary>
        /// Unknown indexes are ignored, and array fields are assigned by reference as given.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordAccessor.Set(global::System.Int32 index, global::System.Object value)
        {
            switch (index) {
                case 0: Loc = (global::System.Int32)value; break;
                case 1: Dir = (global::BrateVo.DotRike.Dir)value; break;
                case 2: Hp = (global::System.Int32)value; break;
                case 3: MaxHp = (global::System.Int32)value; break;
                case 4: StatusData = (global::System.Int32[])value; break;
                case 5: Satiety = (global::System.Int32)value; break;
                case 6: MaxSatiety = (global::System.Int32)value; break;
                case 7: SatietyInternal = (global::System.Int32)value; break;
                case 8: Power = (global::System.Int32)value; break;
                case 9: MaxPower = (global::System.Int32)value; break;
                case 10: Exp = (global::System.Int32)value; break;
                case 11: Gold = (global::System.Int32)value; break;
                case 12: IsSkinDiving = (global::System.Boolean)value; break;
                case 13: Items = (global::BrateVo.DotRike.ItemInterruptionData[])value; break;
                case 14: EquipmentItemIds = (global::System.Int32[])value; break;
                case 15: IdentifiedItemMasterIds = (global::System.Int32[])value; break;
                case 16: HpNaturalHealingFraction = (global::System.Int32)value; break;
                case 17: DoubleSpeedStep = (global::System.Nullable<global::System.Int32>)value; break;
                case 18: ItemSortedOnTurn = (global::System.Boolean)value; break;
                case 19: IsBoosting = (global::System.Nullable<global::System.Boolean>)value; break;
                case 20: EquippedHeadgearMasterId = (global::System.Nullable<global::System.Int32>)value; break;
                
                // Unboxed as a nullable SealType, so a null object clears the seal.
                case 21: Sealing = (global::BrateVo.DotRike.SealType?)value; break;

            }
        }

        /// <summary>
        /// Mirrors GetNumber: the array indexes 4, 13, 14 and 15 are skipped and only reach the
        /// object through Set.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(global::System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index) {
                case 0: Loc = value; break;
                // Dir is rebuilt from the integer that GetNumber wrote.
                case 1: Dir = (global::BrateVo.DotRike.Dir)(global::System.Int32)value; break;
                case 2: Hp = value; break;
                case 3: MaxHp = value; break;
                case 5: Satiety = value; break;
                case 6: MaxSatiety = value; break;
                case 7: SatietyInternal = value; break;
                case 8: Power = value; break;
                case 9: MaxPower = value; break;
                case 10: Exp = value; break;
                case 11: Gold = value; break;
                case 12: IsSkinDiving = value; break;
                case 16: HpNaturalHealingFraction = value; break;
                case 17: DoubleSpeedStep = value; break;
                case 18: ItemSortedOnTurn = value; break;
                case 19: IsBoosting = value; break;
                case 20: EquippedHeadgearMasterId = value; break;
                
                // Reverses the GetNumber conversion, going from Number to int? and then to
                // SealType?, so null stays null.
                case 21: Sealing = (global::BrateVo.DotRike.SealType?)(global::System.Nullable<global::System.Int32>)value; break;

            }
        }

        /// <summary>
        /// Stores the repository for Level and passes it down to every item so their ItemMaster
        /// lookups work.
        /// </summary>
        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            // Items assigned after this call do not receive the repository, so it should be called
            // once Items is in place; a null Items array is skipped.
            if(this.Items != null)
                this.Items.SetRepository(repository);
        }
        #endregion
    }
}
#pragma warning restore 1634, 1691
