/*
 * Item is an owned item record holding its id, the id of its master entry, a Value added to the
 * master's Strength, an optional BonusAbility and a cursed flag. It registers a five-field layout
 * with TypeRepository and exposes the fields by index through the boxed and Number-based
 * accessors, with the bonus ability left out of the Number pair. Master data comes from the
 * MasterRepository handed over by SetRepository. ItemMaster, Offense and Defense all read through
 * it, so that call has to come first.
 */
using System;
using System.Linq;
using GeneratedCommon;
using WelneLio.Inventories;
namespace BrateVo.DotRike
{
    public class Item : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, GeneratedCommon.IDependent<MasterRepository>, IIdentifiable
    {
        
        /// <summary>
        /// Null until IDependent.SetRepository runs, and read only through the MasterRepository
        /// property.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Applies to weapons only; other categories give null. Example: Strength 5 with Value -8
        /// gives 0 because of the floor, and with Value 3 it gives 8.
        /// </summary>
        public int? Offense
        {
            get
            {
                return this.ItemMaster.Type == ItemCategoryType.Weapon
                           ? Math.Max(0, this.ItemMaster.Strength + this.Value)
                           : (int?) null;
            }
        }

        /// <summary>
        /// Same rule as Offense but for shields, so at most one of the two is non-null for a given
        /// item.
        /// </summary>
        public int? Defense
        {
            get
            {
                return this.ItemMaster.Type == ItemCategoryType.Shield
                           ? Math.Max(0, this.ItemMaster.Strength + this.Value)
                           : (int?)null;
            }
        }

        #region new Property
        
        public global::System.Int32 Id { get; set; }
        public global::System.Int32 ItemMasterId { get; set; }
        /// <summary>
        /// Added to the master's Strength by Offense and Defense.
        /// </summary>
        public global::System.Int32 Value { get; set; }
        public global::BrateVo.DotRike.BonusAbility BonusAbility { get; set; }
        public global::System.Boolean IsCursed { get; set; }
        #endregion
        /** コンストラクタ */
        public Item (global::System.Int32 id = 0, global::System.Int32 itemMasterId = 0, global::System.Int32 value = 0, global::BrateVo.DotRike.BonusAbility bonusAbility = null, global::System.Boolean isCursed = false)
        {
            this.Id            = id;
            this.ItemMasterId  = itemMasterId;
            this.Value         = value;
            this.BonusAbility  = bonusAbility;
            this.IsCursed      = isCursed;
        }

        #region reflection
        /// <summary>
        /// The only field flagged false here, index 3, is the one with no case in GetNumber or
        /// SetNumber.
        /// </summary>
        static Item ()
        {
            GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::BrateVo.DotRike.Item), new GeneratedCommon.Reflection.ComplexTypeInfo(
                typeof(global::BrateVo.DotRike.Item),
                new global::GeneratedCommon.Reflection.RecordFieldInfo[] {
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "id", 0, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "item_master_id", 1, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "value", 2, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.BonusAbility), "bonus_ability", 3, false),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Boolean), "is_cursed", 4, true)
                },
                -1022110739 /* BrateVo.DotRike.Item */,
                () => new Item()
            ));
        }
        global::System.Object GeneratedCommon.Reflection.IRecordAccessor.Get(global::System.Int32 index)
        {
            switch (index) {
                case 0: return Id;
                case 1: return ItemMasterId;
                case 2: return Value;
                case 3: return BonusAbility;
                case 4: return IsCursed;
            }
            return null;
        }
        /// <summary>
        /// Index 3 has no case because a BonusAbility is not a number, so it reads as the default
        /// Number.
        /// </summary>
        GeneratedCommon.Serialization.Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(global::System.Int32 index)
        {
            switch (index) {
                case 0: return (global::System.Int32)Id;
                case 1: return (global::System.Int32)ItemMasterId;
                case 2: return (global::System.Int32)Value;
                case 4: return (global::System.Boolean)IsCursed;
            }
            return default(GeneratedCommon.Serialization.Number);
        }
        void GeneratedCommon.Reflection.IRecordAccessor.Set(global::System.Int32 index, global::System.Object value)
        {
            switch (index) {
                case 0: Id = (global::System.Int32)value; break;
                case 1: ItemMasterId = (global::System.Int32)value; break;
                case 2: Value = (global::System.Int32)value; break;
                case 3: BonusAbility = (global::BrateVo.DotRike.BonusAbility)value; break;
                case 4: IsCursed = (global::System.Boolean)value; break;
            }
        }

        /// <summary>
        /// Relies on Number converting to int and bool; index 3 is ignored here and is only set
        /// through Set.
        /// </summary>
        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(global::System.Int32 index, GeneratedCommon.Serialization.Number value)
        {
            switch (index) {
                case 0: Id = value; break;
                case 1: ItemMasterId = value; break;
                case 2: Value = value; break;
                case 4: IsCursed = value; break;
            }
        }

        #endregion

        #region Implementation of IIdentifiable

        /// <summary>
        /// Identity is derived from the instance Id, not ItemMasterId, so it follows the individual
        /// item rather than its master entry.
        /// </summary>
        Identity IIdentifiable.Id
        {
            get { return Id.ToIdentity(); }
        }

        #endregion

        private MasterRepository MasterRepository
        {
            get { return _masters; }
        }

        void GeneratedCommon.IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Looked up from the repository on every read rather than cached, so a change to
        /// ItemMasterId takes effect at once.
        /// </summary>
        public ItemMaster ItemMaster
        {
            get{ return this.MasterRepository.GetItem(this.ItemMasterId); }
        }
    }
}
