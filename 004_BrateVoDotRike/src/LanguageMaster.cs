/*
 * Describes a language record that a record layer can read and write by index. The static
 * constructor registers four fields, id, code, name and memo, at indexes 0 to 3, and Get and Set
 * switch on the same indexes. Only Id and Code also go through the number accessors, with Code
 * carried as its int value. Code typed as IIdentifiable sees Id as an Identity.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A language the player can choose; Name is shown in the language list.
    /// </summary>
    public class LanguageMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        public LanguageCode Code { get; set; }

        public string Name { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter has a default, so the factory registered below can build an empty record
        /// and fill it later through Set.
        /// </summary>
        public LanguageMaster(int id = default(int), LanguageCode code = default(LanguageCode), string name = null, string memo = null)
        {
            this.Id = id;
            this.Code = code;
            this.Name = name;
            this.Memo = memo;
        }

        static LanguageMaster()
        {
            TypeRepository.Register(
                typeof(LanguageMaster),
                new ComplexTypeInfo(
                    typeof(LanguageMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(LanguageCode), "code", 1, true),
                        new RecordFieldInfo(typeof(string), "name", 2, false),
                        new RecordFieldInfo(typeof(string), "memo", 3, false),
                    },
                    394821163,
                    () => new LanguageMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                // Id and Code come back boxed, and an index outside 0 to 3 gives null.
                case 0: return this.Id;
                case 1: return this.Code;
                case 2: return this.Name;
                case 3: return this.Memo;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // Code is cast to int before it becomes a Number, and SetNumber casts back the
                // same way. A code whose int value is 2 round-trips as (Number)2.
                case 1: return (Number)(int)this.Code;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing needs exactly a boxed int here. A long or a Number in value throws
                // InvalidCastException, and numeric input belongs in SetNumber.
                case 0: this.Id = (int)value; break;
                case 1: this.Code = (LanguageCode)value; break;
                case 2: this.Name = (string)value; break;
                case 3: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // Name and Memo have no numeric form, so any other index is ignored.
                case 1: this.Code = (LanguageCode)(int)value; break;
            }
        }

        /// <summary>
        /// This is an explicit implementation. Callers holding a LanguageMaster see the int Id, and
        /// only code typed as IIdentifiable gets this Identity form.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
