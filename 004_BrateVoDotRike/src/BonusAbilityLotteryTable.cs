/*
 * Groups lottery items under an integer rank and gives generic record code index access to both.
 * The static constructor registers rank at 0, with true as the fourth argument, and items at 1.
 * Get and Set handle both fields as objects, and the Number accessors handle only Rank.
 * BonusAbilityLotteryMaster holds an array of these tables.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbilityLotteryTable : IRecordAccessor, IRecordNumberAccessor
    {
        public int Rank { get; set; }
        public BonusAbilityLotteryItem[] Items { get; set; }

        public BonusAbilityLotteryTable(int rank = default(int),BonusAbilityLotteryItem[] items = default(BonusAbilityLotteryItem[])){
            Rank = rank;
            // The Items array reference is kept as passed. It is null when the factory builds the
            // object with defaults.
            Items = items;
        }
        static BonusAbilityLotteryTable()
        {
            
            TypeRepository.Register(typeof(BonusAbilityLotteryTable), new ComplexTypeInfo(typeof(BonusAbilityLotteryTable), new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "rank", 0,true),
            new RecordFieldInfo(typeof(BonusAbilityLotteryItem[]), "items", 1),
            }, 1236537327, () => new BonusAbilityLotteryTable(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://Rank
            return Rank;
            
            case 1://Items
            return Items;
            
            }
            return null;
        }
    
        /// <summary>
        /// Rank converts implicitly to Number. Index 1 has no numeric form and returns
        /// default(Number), the same result as an unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://Rank
            return Rank;
            
            case 1://Items
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://Rank
            Rank = (int)value;
            break;
            
            case 1://Items
            Items = (BonusAbilityLotteryItem[])value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://Rank
            Rank = (int)value;
            break;
            
            case 1://Items
            break;
            
            }
        }
            
    }
}
