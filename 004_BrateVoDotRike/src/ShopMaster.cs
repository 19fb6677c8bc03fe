/*
 * Abstract base for shop entries, each offering one RewardItem behind a dungeon unlock condition,
 * with an Order value and a memo. New maps a ShopMasterType to one of three concrete subclasses,
 * and the static constructor registers a merged base schema that names those subclasses. After
 * fields are loaded, SetRepository hands the master repository to the entry and to its unlock
 * condition and item. DisplayName, Offense and Defense all read Item.ItemMaster, so they need Item
 * to be non-null.
 */
using System;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    using Repository = BrateVo.DotRike.MasterRepository;

    /// <summary>
    /// Shop entry base whose concrete kind is picked by Discriminator; its fields register once for
    /// every derived kind.
    /// </summary>
    public abstract class ShopMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<Repository>
    {
        /// <summary>
        /// Plain public field outside the registered schema, so index-based Get and Set never read
        /// or write it.
        /// </summary>
        public bool IsNew;

        /// <summary>
        /// 読み込み専用のデータを保持するマスタデータのリポジトリへの参照を持ちます。
        /// </summary>
        protected Repository _masters;

        public string DisplayName
        {
            get { return this.Item.ItemMaster.GetDisplayName(this.Item.Value); }
        }

        public int? Offense
        {
            // Null unless the item is a weapon; otherwise strength plus the item's Value, floored
            // at 0, so Strength 5 with Value −8 gives 0 and with Value 3 gives 8.
            get { return this.Item.ItemMaster.Type != ItemCategoryType.Weapon ? default(int?) : Math.Max(0, this.Item.ItemMaster.Strength + this.Item.Value); }
        }

        public int? Defense
        {
            // Same rule as Offense, applied to shields.
            get { return this.Item.ItemMaster.Type != ItemCategoryType.Shield ? default(int?) : Math.Max(0, this.Item.ItemMaster.Strength + this.Item.Value); }
        }

        /// <summary>
        /// Virtual; the base implementation reports Gold.
        /// </summary>
        public virtual ShopMasterType Discriminator { get { return ShopMasterType.Gold; } }

        public int Id { get; set; }

        public int Order { get; set; }

        public UnlockConditionDungeon UnlockCondition { get; set; }

        public RewardItem Item { get; set; }

        public string Memo { get; set; }

        public ShopMaster(
            int id = default(int),
            int order = default(int),
            UnlockConditionDungeon unlockCondition = default(UnlockConditionDungeon),
            RewardItem item = default(RewardItem),
            string memo = default(string))
        {
            this.Id = id;
            this.Order = order;
            this.UnlockCondition = unlockCondition;
            this.Item = item;
            this.Memo = memo;
        }

        public static ShopMaster New(ShopMasterType disc)
        {
            // Any value other than the three listed falls through to a gold entry instead of
            // throwing.
            switch (disc)
            {
                case ShopMasterType.Gold: return new ShopMasterGold();
                case ShopMasterType.Charge: return new ShopMasterCharge();
                case ShopMasterType.Medal: return new ShopMasterMedal();
            }
            return new ShopMasterGold();
        }

        static ShopMaster()
        {
            // The shared fields are registered once on the base and the three concrete types are
            // listed beside them; no factory is given because the base is abstract. The true flag
            // marks id and order, the two fields GetNumber and SetNumber handle.
            TypeRepository.Register(
                typeof(ShopMaster),
                new MergedBaseTypeInfo(
                    typeof(ShopMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "order", 1, true),
                        new RecordFieldInfo(typeof(UnlockConditionDungeon), "unlock_condition", 2, false),
                        new RecordFieldInfo(typeof(RewardItem), "item", 3, false),
                        new RecordFieldInfo(typeof(string), "memo", 4, false),
                    },
                    399061691,
                    new[] { typeof(ShopMasterGold), typeof(ShopMasterCharge), typeof(ShopMasterMedal) },
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            // Indices follow the registered schema order; an unknown index returns null.
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                case 2: return this.UnlockCondition;
                case 3: return this.Item;
                case 4: return this.Memo;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            // Only the int fields id and order have numeric forms; other indices yield a default
            // Number.
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                default: return new Number();
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            // Casts expect the registered field types and throw InvalidCastException otherwise; an
            // unknown index is ignored.
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                case 2: this.UnlockCondition = (UnlockConditionDungeon)value; break;
                case 3: this.Item = (RewardItem)value; break;
                case 4: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
            }
        }

        Identity IIdentifiable.Id
        {
            get { return this.Id.ToIdentity(); }
        }

        /// <summary>
        /// 読み込み専用のデータを保持するマスタデータのリポジトリへの参照をプロパティとして取得します。
        /// </summary>
        protected Repository MasterRepository { get { return this._masters; } }

        /// <summary>
        /// Stores the repository and passes it to the nested unlock condition and item, skipping
        /// whichever is null; values assigned to those properties afterwards do not receive it, so
        /// this must follow Set.
        /// </summary>
        void IDependent<Repository>.SetRepository(Repository repository)
        {
            this._masters = (Repository)repository;
            if (this.UnlockCondition != null) this.UnlockCondition.SetRepository(repository);
            if (this.Item != null) this.Item.SetRepository(repository);
        }
    }
}
