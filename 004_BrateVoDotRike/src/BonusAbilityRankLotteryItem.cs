/*
 * Pairs an integer Value with an integer Probability, both registered with true as the fourth
 * argument at indexes 0 and 1. Both fields are int, so the object accessors and the Number
 * accessors cover the same two indexes. Each path returns a default or ignores the write for any
 * other index. BonusAbilityRankLotteryTable keeps these in its Items array.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbilityRankLotteryItem : IRecordAccessor, IRecordNumberAccessor
    {
        public int Value { get; set; }
        public int Probability { get; set; }

        public BonusAbilityRankLotteryItem(int value = default(int),int probability = default(int)){
            Value = value;
            Probability = probability;
        }
        static BonusAbilityRankLotteryItem()
        {
            
            TypeRepository.Register(typeof(BonusAbilityRankLotteryItem), new ComplexTypeInfo(typeof(BonusAbilityRankLotteryItem), new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "value", 0,true),
            new RecordFieldInfo(typeof(int), "probability", 1,true),
            }, -2066421945, () => new BonusAbilityRankLotteryItem(), null)); 
        }

        /// <summary>
        /// Both fields are value types, so a null result can only mean an index outside 0 and 1.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://Value
            return Value;
            
            case 1://Probability
            return Probability;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://Value
            return Value;
            
            case 1://Probability
            return Probability;
            
            }
            return default(Number);
        }
    
        /// <summary>
        /// Each cast unboxes, so value must be a boxed int. A boxed long or short, for example,
        /// throws InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://Value
            Value = (int)value;
            break;
            
            case 1://Probability
            Probability = (int)value;
            break;
            
            }
        }
    
        /// <summary>
        /// These are explicit Number-to-int conversions. Writes to any other index are ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://Value
            Value = (int)value;
            break;
            
            case 1://Probability
            Probability = (int)value;
            break;
            
            }
        }
            
    }
}
