/*
 * Holds one item-guide entry: an id, a condition type, an int condition value and a memo,
 * reachable as properties and by field index through the record accessors. The three numeric
 * fields, including the enum, also travel as Number through GetNumber and SetNumber, where the
 * enum is converted through its int value. The static constructor registers the fields with
 * TypeRepository, and IIdentifiable exposes the id as an Identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An entry of the item guide: the items it counts are those of a category (ConditionType Category,
    /// ConditionValue an ItemCategoryType) or of one master id (MasterId).
    /// </summary>
    public class ItemGuideMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public ItemGuideConditionType ConditionType { get; set; }

        public int ConditionValue { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// ConditionValue is a bare int whatever ConditionType says. Nothing here checks that it
        /// names a valid category or master id.
        /// </summary>
        public ItemGuideMaster(int id = default(int), ItemGuideConditionType conditionType = default(ItemGuideConditionType), int conditionValue = default(int), string memo = null)
        {
            this.Id = id;
            this.ConditionType = conditionType;
            this.ConditionValue = conditionValue;
            this.Memo = memo;
        }

        static ItemGuideMaster()
        {
            TypeRepository.Register(
                typeof(ItemGuideMaster),
                new ComplexTypeInfo(
                    typeof(ItemGuideMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(ItemGuideConditionType), "condition_type", 1, true),
                        new RecordFieldInfo(typeof(int), "condition_value", 2, true),
                        new RecordFieldInfo(typeof(string), "memo", 3, false),
                    },
                    1613449940,
                    () => new ItemGuideMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.ConditionType;
                case 2: return this.ConditionValue;
                case 3: return this.Memo;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // The enum goes out as its int value. A condition type whose value is 2 comes back
                // as Number 2, and SetNumber reverses this with a cast from int.
                case 1: return (Number)(int)this.ConditionType;
                case 2: return (Number)this.ConditionValue;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.ConditionType = (ItemGuideConditionType)value; break;
                case 2: this.ConditionValue = (int)value; break;
                // The memo at index 3 has no Number form and is written only through this method.
                case 3: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The Number is first turned into an int and then into the enum. An int with no
                // named member is still stored, since C# enum casts do not check the range.
                case 1: this.ConditionType = (ItemGuideConditionType)(int)value; break;
                case 2: this.ConditionValue = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
