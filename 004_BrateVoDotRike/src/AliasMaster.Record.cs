/*
 * Describes an entry with an integer Id, an array of alias strings and a memo, and lets generic
 * record code read and write them by index. The static constructor registers id, aliases and memo
 * at indexes 0 to 2. Only id passes true as the fourth argument, and only id can be read through
 * the Number accessors. All three fields can be read and written through Get and Set.
 */
using WelneLio.Inventories;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class AliasMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable {

        public int Id { get; set; }
        public string[] Aliases { get; set; }
        public string Memo { get; set; }

        public AliasMaster(int id = default(int),string[] aliases = default(string[]),string memo = default(string)){
            this.Id = id;
            Aliases = aliases;
            Memo = memo;
        }
        static AliasMaster()
        {
            
            TypeRepository.Register(typeof(AliasMaster), new ComplexTypeInfo(typeof(AliasMaster), new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "id", 0,true),
            new RecordFieldInfo(typeof(string[]), "aliases", 1),
            new RecordFieldInfo(typeof(string), "memo", 2),
            }, -511967431, () => new AliasMaster(), null)); 
        }

        /// <summary>
        /// Any index other than 0 to 2 returns null. That result looks the same as a null Aliases
        /// or Memo.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://Id
            return Id;
            
            case 1://Aliases
            return Aliases;
            
            case 2://Memo
            return Memo;
            
            default:
                return null;
            }
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://Id
            return Id;
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://Id
            Id = (int)value;
            break;
            
            case 1://Aliases
            // The array reference is stored as is, so later changes to the caller's array show
            // through Aliases.
            Aliases = (string[])value;
            break;
            
            case 2://Memo
            Memo = (string)value;
            break;
            
            }
        }
    
        /// <summary>
        /// Only index 0 is handled. Number writes to aliases or memo are dropped without an error.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://Id
            Id = (int)value;
            break;
            
            }
        }
            
    }
}
