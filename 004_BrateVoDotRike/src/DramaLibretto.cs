/*
 * Serializable record with one optional character id, registered at index 0 and read or written
 * through both record accessors.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The script of a drama for one character; a null CharacterMasterId is the one for every character.
    /// </summary>
    public class DramaLibretto : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Nullable, so Set accepts a null value at index 0, where the int-typed records in these
        /// files would fail to unbox.
        /// </summary>
        public int? CharacterMasterId { get; set; }

        public DramaLibretto(int? characterMasterId = null)
        {
            this.CharacterMasterId = characterMasterId;
        }

        /// <summary>
        /// Registers the single nullable field at index 0; the factory creates an instance whose id
        /// is null.
        /// </summary>
        static DramaLibretto()
        {
            TypeRepository.Register(
                typeof(DramaLibretto),
                new ComplexTypeInfo(
                    typeof(DramaLibretto),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int?), "character_master_id", 0, true),
                    },
                    1327614360,
                    () => new DramaLibretto(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Returns the boxed int?, which is null when no id is set. That is the same result
                // as an unknown index, so the value alone cannot tell the two cases apart.
                case 0: return this.CharacterMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.CharacterMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast to int? accepts both null and a boxed int; any other boxed type fails.
                case 0: this.CharacterMasterId = (int?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.CharacterMasterId = (int?)value; break;
            }
        }
    }
}
