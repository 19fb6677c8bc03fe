/*
 * Records that a drama was read, as a row id, a drama category, the drama id and a character
 * master id. The static constructor registers all four as numeric fields at indices 0 to 3. Every
 * index is served by both accessor pairs, so a serializer can move each value either boxed or as a
 * Number. The integer Id also backs the IIdentifiable identity.
 */
using WelneLio.Inventories;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // ReadDrama
    public class ReadDrama : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IIdentifiable
    {
        public int Id
        {
            get;
            set;
        }

        public DramaCategory Category
        {
            get;
            set;
        }

        public int DramaId
        {
            get;
            set;
        }

        public int CharacterMasterId
        {
            get;
            set;
        }

        /// <summary>
        /// All parameters are optional. Omitting them gives zeros and the default DramaCategory,
        /// the same state the registered factory produces.
        /// </summary>
        public ReadDrama(int id = default(int), DramaCategory category = default(DramaCategory), int dramaId = default(int), int characterMasterId = default(int))
        {
            this.Id = id;
            this.Category = category;
            this.DramaId = dramaId;
            this.CharacterMasterId = characterMasterId;
        }

        static ReadDrama()
        {
            // The order of these entries must agree with the index cases in Get, Set, GetNumber
            // and SetNumber, since the serializer addresses fields only by these indices.
            TypeRepository.Register(typeof(ReadDrama), new ComplexTypeInfo(typeof(ReadDrama), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "id", 0, true),
                new RecordFieldInfo(typeof(DramaCategory), "category", 1, true),
                new RecordFieldInfo(typeof(int), "drama_id", 2, true),
                new RecordFieldInfo(typeof(int), "character_master_id", 3, true),
            }, -699477993, () => new ReadDrama(0, default(DramaCategory), 0, 0), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Category;
                case 2: return this.DramaId;
                case 3: return this.CharacterMasterId;
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // Category goes through int before becoming a Number; for example, a category
                // whose int value is 2 is returned as the Number for 2.
                case 1: return (Number)(int)this.Category;
                case 2: return (Number)this.DramaId;
                case 3: return (Number)this.CharacterMasterId;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Category = (DramaCategory)value; break;
                case 2: this.DramaId = (int)value; break;
                case 3: this.CharacterMasterId = (int)value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // The reverse of GetNumber: the Number is narrowed to int first and then cast to
                // DramaCategory.
                case 1: this.Category = (DramaCategory)(int)value; break;
                case 2: this.DramaId = (int)value; break;
                case 3: this.CharacterMasterId = (int)value; break;
            }
        }

        /// <summary>
        /// Exposes the integer Id as the record's Identity.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

    }

}
