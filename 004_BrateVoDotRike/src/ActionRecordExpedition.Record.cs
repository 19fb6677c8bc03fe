/*
 * Registers the expedition action record's field table and gives index-based access to its fields.
 * The static constructor records MasterId, AchievedCount and Unlocked under indexes 0 to 2. The
 * four explicit accessor methods switch on those same indexes, so generic code can read and write
 * each field either as a boxed object or as a Number. All three fields are numeric or bool, so
 * both paths cover the same indexes.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class ActionRecordExpedition : ActionRecord, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The base constructor receives 0, 0 and false, and the properties are then set from the
        /// arguments. Called with no arguments, as the registered factory does, this gives MasterId
        /// 0, AchievedCount 0 and Unlocked false.
        /// </summary>
        public ActionRecordExpedition(int masterId = default(int),int achievedCount = default(int),bool unlocked = default(bool)) : base(0, 0, false){
            MasterId = masterId;
            AchievedCount = achievedCount;
            Unlocked = unlocked;
        }
        static ActionRecordExpedition()
        {
            
            // A static constructor runs once, before the type is first used. The index given to
            // each field here must match the case numbers in Get, Set, GetNumber and SetNumber.
            // All three fields pass true as the fourth argument, and GetNumber returns a real
            // value for each of them.
            TypeRepository.Register(typeof(ActionRecordExpedition), new MergedChildTypeInfo(typeof(ActionRecordExpedition),new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "master_id", 0,true),
            new RecordFieldInfo(typeof(int), "achieved_count", 1,true),
            new RecordFieldInfo(typeof(bool), "unlocked", 2,true),
            }, -1383995406,() => new ActionRecordExpedition(), 2, null)); 
        }

        /// <summary>
        /// All three fields are value types, so a null result can only mean an index outside 0 to
        /// 2.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://MasterId
            return MasterId;
            
            case 1://AchievedCount
            return AchievedCount;
            
            case 2://Unlocked
            return Unlocked;
            
            default:
                return null;
            }
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://MasterId
            return MasterId;
            
            case 1://AchievedCount
            return AchievedCount;
            
            case 2://Unlocked
            return Unlocked;
            
            default:
                return default(Number);
            }
        }
    
        /// <summary>
        /// The casts unbox, so value must be a boxed int for indexes 0 and 1 and a boxed bool for
        /// index 2. A boxed long, for example, throws InvalidCastException. An unknown index
        /// changes nothing.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://MasterId
            MasterId = (int)value;
            break;
            
            case 1://AchievedCount
            AchievedCount = (int)value;
            break;
            
            case 2://Unlocked
            Unlocked = (bool)value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://MasterId
            MasterId = (int)value;
            break;
            
            case 1://AchievedCount
            AchievedCount = (int)value;
            break;
            
            case 2://Unlocked
            Unlocked = (bool)value;
            break;
            
            }
        }
            
    }
}
