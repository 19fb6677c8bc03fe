/*
 * Holds one term entry, made of a key, its displayed term and a memo, all strings, and exposes
 * them to the record layer at indices 0 to 2. The static constructor registers the matching field
 * table, and Key also serves as the entry's identity.
 */
using System.Xml.Serialization;
using BrateVo.Drama;
using BrateVo.Drama.Reflection;
using WelneLio.Inventories;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
    [RecordType]
    public class TermDefinitionMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>
        /// Source of the IIdentifiable identity, so changing it changes the value Id returns.
        /// </summary>
        public string Key { get; set; }
        public string DisplayTerm { get; set; }
        public string Memo { get; set; }

        public TermDefinitionMaster(string key = null, string displayTerm = null, string memo = null)
        {
            Key = key;
            DisplayTerm = displayTerm;
            Memo = memo;
        }

        static TermDefinitionMaster()
        {
            TypeRepository.Register(typeof(TermDefinitionMaster), new ComplexTypeInfo(typeof(TermDefinitionMaster), new[]
            {
                new RecordFieldInfo(typeof(string), "key", 0, false),
                new RecordFieldInfo(typeof(string), "display_term", 1, false),
                new RecordFieldInfo(typeof(string), "memo", 2, false),
            }, 1127403683, () => new TermDefinitionMaster(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Key;
                case 1: return DisplayTerm;
                case 2: return Memo;
                default: return null;
            }
        }

        /// <summary>
        /// No field is numeric, so every index returns default(Number) and SetNumber ignores all
        /// writes; the table marks all three fields false to match.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // A string cast accepts null; a non-string value throws InvalidCastException.
                case 0: Key = (string)value; break;
                case 1: DisplayTerm = (string)value; break;
                case 2: Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }

        Identity IIdentifiable.Id => Key.ToIdentity();
    }
}
