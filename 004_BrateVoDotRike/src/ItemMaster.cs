/*
 * Holds the master record for one kind of item: eleven fields from the id to the memo, reachable
 * as properties and by index through the record accessors, and registered with TypeRepository in
 * the static constructor. The six int and enum fields also travel as Number, while the strings,
 * the skill and the abilities do not. Beyond the stored data, it derives the skill type, whether
 * the item's skill is one of the escape types, and the name shown for an item of this kind with a
 * given value.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Master record of one kind of item: its category, strength, the skill it invokes and its abilities.
    /// </summary>
    public class ItemMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public ItemCategoryType Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Rank { get; set; }

        public int Strength { get; set; }

        public int Order { get; set; }

        public int ImageId { get; set; }

        public Skill Skill { get; set; }

        public Ability[] Abilities { get; set; }

        public string Memo { get; set; }

        public ItemMaster(int id = default(int), ItemCategoryType type = default(ItemCategoryType), string name = null, string description = null, int rank = default(int), int strength = default(int), int order = default(int), int imageId = default(int), Skill skill = null, Ability[] abilities = null, string memo = null)
        {
            this.Id = id;
            this.Type = type;
            this.Name = name;
            this.Description = description;
            this.Rank = rank;
            this.Strength = strength;
            this.Order = order;
            this.ImageId = imageId;
            this.Skill = skill;
            this.Abilities = abilities;
            this.Memo = memo;
        }

        static ItemMaster()
        {
            // The fourth argument is true for exactly the fields that GetNumber and SetNumber
            // handle, indexes 0, 1 and 4 to 7.
            TypeRepository.Register(
                typeof(ItemMaster),
                new ComplexTypeInfo(
                    typeof(ItemMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(ItemCategoryType), "type", 1, true),
                        new RecordFieldInfo(typeof(string), "name", 2, false),
                        new RecordFieldInfo(typeof(string), "description", 3, false),
                        new RecordFieldInfo(typeof(int), "rank", 4, true),
                        new RecordFieldInfo(typeof(int), "strength", 5, true),
                        new RecordFieldInfo(typeof(int), "order", 6, true),
                        new RecordFieldInfo(typeof(int), "image_id", 7, true),
                        new RecordFieldInfo(typeof(Skill), "skill", 8, false),
                        new RecordFieldInfo(typeof(Ability[]), "abilities", 9, false),
                        new RecordFieldInfo(typeof(string), "memo", 10, false),
                    },
                    943954560,
                    () => new ItemMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Type;
                case 2: return this.Name;
                case 3: return this.Description;
                case 4: return this.Rank;
                case 5: return this.Strength;
                case 6: return this.Order;
                case 7: return this.ImageId;
                case 8: return this.Skill;
                case 9: return this.Abilities;
                case 10: return this.Memo;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // Indexes 2, 3 and 8 to 10 are not numeric. They fall through to default(Number)
                // here, just as SetNumber ignores them.
                case 1: return (Number)(int)this.Type;
                case 4: return (Number)this.Rank;
                case 5: return (Number)this.Strength;
                case 6: return (Number)this.Order;
                case 7: return (Number)this.ImageId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Type = (ItemCategoryType)value; break;
                case 2: this.Name = (string)value; break;
                case 3: this.Description = (string)value; break;
                case 4: this.Rank = (int)value; break;
                case 5: this.Strength = (int)value; break;
                case 6: this.Order = (int)value; break;
                case 7: this.ImageId = (int)value; break;
                case 8: this.Skill = (Skill)value; break;
                case 9: this.Abilities = (Ability[])value; break;
                case 10: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The enum is rebuilt from the int with no range check. An unknown category value
                // is therefore kept as is, and GetDisplayName then falls to its default branch.
                case 1: this.Type = (ItemCategoryType)(int)value; break;
                case 4: this.Rank = (int)value; break;
                case 5: this.Strength = (int)value; break;
                case 6: this.Order = (int)value; break;
                case 7: this.ImageId = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();

        /// <summary>
        /// An item without a skill reports SkillType.None.
        /// </summary>
        public SkillType SkillId
        {
            // Skill.Id is read only when a skill is present, so an item without one never
            // dereferences null.
            get { return this.Skill != null ? this.Skill.Id : SkillType.None; }
        }

        /// <summary>
        /// An item whose skill takes the player out of the dungeon.
        /// </summary>
        public bool IsDungeonEscape
        {
            // Either escape skill type counts, and any other skill type gives false.
            get { return this.SkillId == SkillType.EscapeDungeon || this.SkillId == SkillType.AutoEscapeDungeon; }
        }

        /// <summary>
        /// The name shown for an item of this kind with the given value: weapons and shields add
        /// their signed bonus (Sword+2, Shield-1), wands and arrows their count (Wand[5]), gold its
        /// amount (100Gold); a value of zero, or any other category, shows the name alone.
        /// </summary>
        public string GetDisplayName(int value = 0)
        {
            // Zero returns the bare name before the category is looked at, so Sword with value 0
            // shows as Sword, not Sword+0.
            if (value == 0) return this.Name;
            switch (this.Type)
            {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                    // The format has a positive section "+0" and a negative section "-0". When a
                    // negative section is given, the number is printed as its absolute value, so
                    // the literal signs turn 3 into "+3" and -2 into "-2".
                    return this.Name + value.ToString("+0;-0");
                case ItemCategoryType.Wand:
                case ItemCategoryType.Arrow:
                    // The value is shown as is, sign included, so a count of -1 would read
                    // Wand[-1].
                    return this.Name + "[" + value + "]";
                case ItemCategoryType.Gold:
                    // The int comes first and is joined to the name by string concatenation with
                    // no separator, giving for example 250Gold.
                    return value + this.Name;
                default:
                    // Every other category, including values outside the named ones, ignores the
                    // value.
                    return this.Name;
            }
        }
    }
}
