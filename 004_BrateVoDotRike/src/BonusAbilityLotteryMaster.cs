/*
 * Maps an item category to its bonus ability lottery tables, and the category also serves as this
 * record's identity. The static constructor registers type at 0, with true as the fourth argument,
 * and lottery_tables at 1. Get and Set move both fields as objects. The Number accessors carry
 * only the category, converting the enum through int in both directions. IIdentifiable.Id is built
 * from Type alone.
 */
using System;
using WelneLio.Inventories;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbilityLotteryMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public ItemCategoryType Type { get; set; }
        public BonusAbilityLotteryTable[] LotteryTables { get; set; }

        public BonusAbilityLotteryMaster(ItemCategoryType type = default(ItemCategoryType),BonusAbilityLotteryTable[] lotteryTables = default(BonusAbilityLotteryTable[])){
            Type = type;
            LotteryTables = lotteryTables;
        }
        static BonusAbilityLotteryMaster()
        {
            
            TypeRepository.Register(typeof(BonusAbilityLotteryMaster), new ComplexTypeInfo(typeof(BonusAbilityLotteryMaster), new RecordFieldInfo[] {new RecordFieldInfo(typeof(ItemCategoryType), "type", 0,true),
            new RecordFieldInfo(typeof(BonusAbilityLotteryTable[]), "lottery_tables", 1),
            }, 751581509, () => new BonusAbilityLotteryMaster(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://Type
            return Type;
            
            case 1://LotteryTables
            return LotteryTables;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://Type
            // The enum is cast to int before it converts to Number. For example, a Type whose
            // underlying value is 3 yields a Number holding 3.
            return (int)Type;
            
            case 1://LotteryTables
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://Type
            Type = (ItemCategoryType)value;
            break;
            
            case 1://LotteryTables
            LotteryTables = (BonusAbilityLotteryTable[])value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://Type
            // The Number is converted to int and then to the enum with no range check. An integer
            // that has no named ItemCategoryType member is still stored.
            Type = (ItemCategoryType)(int)value;
            break;
            
            case 1://LotteryTables
            break;
            
            }
        }
            
        Identity IIdentifiable.Id { get { return Type.ToIdentity(); } }
    }
}
