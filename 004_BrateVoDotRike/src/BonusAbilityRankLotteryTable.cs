/*
 * Groups rank lottery items under an integer MaxFloor and exposes both to generic record code by
 * index. The static constructor registers max_floor at 0, with true as the fourth argument, and
 * items at 1. Get and Set move both fields as objects. The Number accessors carry only MaxFloor,
 * returning a default for the items array and ignoring writes to it.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbilityRankLotteryTable : IRecordAccessor, IRecordNumberAccessor
    {
        public int MaxFloor { get; set; }
        public BonusAbilityRankLotteryItem[] Items { get; set; }

        /// <summary>
        /// The registered factory calls this with no arguments. That gives MaxFloor 0 and a null
        /// Items array until one is assigned.
        /// </summary>
        public BonusAbilityRankLotteryTable(int maxFloor = default(int),BonusAbilityRankLotteryItem[] items = default(BonusAbilityRankLotteryItem[])){
            MaxFloor = maxFloor;
            Items = items;
        }
        static BonusAbilityRankLotteryTable()
        {
            
            TypeRepository.Register(typeof(BonusAbilityRankLotteryTable), new ComplexTypeInfo(typeof(BonusAbilityRankLotteryTable), new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "max_floor", 0,true),
            new RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "items", 1),
            }, 1341166933, () => new BonusAbilityRankLotteryTable(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://MaxFloor
            return MaxFloor;
            
            case 1://Items
            return Items;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://MaxFloor
            return MaxFloor;
            
            case 1://Items
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://MaxFloor
            MaxFloor = (int)value;
            break;
            
            case 1://Items
            Items = (BonusAbilityRankLotteryItem[])value;
            break;
            
            }
        }
    
        /// <summary>
        /// SetNumber(0, n) with n holding 10 sets MaxFloor to 10. SetNumber(1, n) is ignored, so
        /// Items can only be replaced through Set.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://MaxFloor
            MaxFloor = (int)value;
            break;
            
            case 1://Items
            break;
            
            }
        }
            
    }
}
