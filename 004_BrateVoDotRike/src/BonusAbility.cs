/*
 * Pairs an Ability with a corrected rank and gives generic record code index access to both. The
 * static constructor registers corrected_rank at 0, with true as its fourth argument, and ability
 * at 1. The object accessors handle both fields. The Number accessors handle only the rank and
 * treat index 1 as having no numeric value.
 */
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BonusAbility : IRecordAccessor, IRecordNumberAccessor
    {
        public int CorrectedRank { get; set; }
        public Ability Ability { get; set; }

        /// <summary>
        /// With no arguments, as the registered factory calls it, CorrectedRank is 0 and Ability
        /// holds its default value.
        /// </summary>
        public BonusAbility(int correctedRank = default(int),Ability ability = default(Ability)){
            CorrectedRank = correctedRank;
            Ability = ability;
        }
        static BonusAbility()
        {
            
            TypeRepository.Register(typeof(BonusAbility), new ComplexTypeInfo(typeof(BonusAbility), new RecordFieldInfo[] {new RecordFieldInfo(typeof(int), "corrected_rank", 0,true),
            new RecordFieldInfo(typeof(Ability), "ability", 1),
            }, -824235784, () => new BonusAbility(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://CorrectedRank
            return CorrectedRank;
            
            case 1://Ability
            return Ability;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://CorrectedRank
            return CorrectedRank;
            
            case 1://Ability
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://CorrectedRank
            CorrectedRank = (int)value;
            break;
            
            case 1://Ability
            Ability = (Ability)value;
            break;
            
            }
        }
    
        /// <summary>
        /// The Number is converted to int explicitly for index 0. A write to index 1 through this
        /// path is ignored, so an Ability can only be set through Set as an object.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://CorrectedRank
            CorrectedRank = (int)value;
            break;
            
            case 1://Ability
            break;
            
            }
        }
            
    }
}
