/*
 * Records which headgear item a character wears, as a pair of master ids. Its identity is the
 * character's id, not the item's, so two records for the same character share one identity. The
 * static constructor registers both int fields with TypeRepository. The accessors expose them at
 * indices 0 and 1 in both object and Number form.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The headgear a character wears; a character wears one, so the character is its identity.
    /// </summary>
    public class EquippedHeadgear : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>
        /// Keyed by CharacterMasterId, so changing that property changes the record's identity.
        /// </summary>
        Identity IIdentifiable.Id => this.CharacterMasterId.ToIdentity();

        public int CharacterMasterId { get; set; }

        public int ItemMasterId { get; set; }

        /// <summary>
        /// Both ids default to 0 when omitted, which is what the factory in the registration
        /// produces.
        /// </summary>
        public EquippedHeadgear(int characterMasterId = default(int), int itemMasterId = default(int))
        {
            this.CharacterMasterId = characterMasterId;
            this.ItemMasterId = itemMasterId;
        }

        static EquippedHeadgear()
        {
            TypeRepository.Register(
                typeof(EquippedHeadgear),
                new ComplexTypeInfo(
                    typeof(EquippedHeadgear),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "character_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "item_master_id", 1, true),
                    },
                    1810593396,
                    () => new EquippedHeadgear(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.CharacterMasterId;
                case 1: return this.ItemMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.CharacterMasterId;
                case 1: return (Number)this.ItemMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The casts unbox, so value must be a boxed int, and null throws; indices other
                // than 0 and 1 are ignored.
                case 0: this.CharacterMasterId = (int)value; break;
                case 1: this.ItemMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.CharacterMasterId = (int)value; break;
                case 1: this.ItemMasterId = (int)value; break;
            }
        }
    }
}
