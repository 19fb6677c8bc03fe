/*
 * Pairs an Ability with an integer Probability; BonusAbilityLotteryTable keeps these in its Items
 * array. The static constructor registers ability at 0 and probability at 1, and only probability
 * passes true as the fourth argument. Get and Set move both fields as objects. GetNumber and
 * SetNumber carry only Probability and leave index 0 alone.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbilityLotteryItem : IRecordAccessor, IRecordNumberAccessor
    {
        public Ability Ability { get; set; }
        /// <summary>
        /// The value is stored as given, with no range check, so zero or negative values are kept.
        /// </summary>
        public int Probability { get; set; }

        public BonusAbilityLotteryItem(Ability ability = default(Ability),int probability = default(int)){
            Ability = ability;
            Probability = probability;
        }
        static BonusAbilityLotteryItem()
        {
            
            TypeRepository.Register(typeof(BonusAbilityLotteryItem), new ComplexTypeInfo(typeof(BonusAbilityLotteryItem), new RecordFieldInfo[] {new RecordFieldInfo(typeof(Ability), "ability", 0),
            new RecordFieldInfo(typeof(int), "probability", 1,true),
            }, 1687736510, () => new BonusAbilityLotteryItem(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://Ability
            return Ability;
            
            case 1://Probability
            return Probability;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://Ability
            return default(Number);
            
            case 1://Probability
            return Probability;
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://Ability
            Ability = (Ability)value;
            break;
            
            case 1://Probability
            Probability = (int)value;
            break;
            
            }
        }
    
        /// <summary>
        /// SetNumber(1, n) where n holds 30 sets Probability to 30. SetNumber(0, n) changes
        /// nothing, and any index other than 0 and 1 is ignored as well.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://Ability
            break;
            
            case 1://Probability
            Probability = (int)value;
            break;
            
            }
        }
            
    }
}
