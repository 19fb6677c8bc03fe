/*
 * Holds one skill as its SkillType id and a list of integer values, serialized by field index.
 * Only the id is numeric. It passes through int when read or written as a Number, and it also
 * supplies the IIdentifiable identity. The values array is reachable only through Get and Set.
 */
using WelneLio.Inventories;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // Skill
    public class Skill : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IIdentifiable
    {
        public SkillType Id
        {
            get;
            set;
        }

        public int[] Values
        {
            get;
            set;
        }

        /// <summary>
        /// Omitted arguments give SkillType.None and a null array, the same as the registered
        /// factory.
        /// </summary>
        public Skill(SkillType id = SkillType.None, int[] values = null)
        {
            this.Id = id;
            this.Values = values;
        }

        static Skill()
        {
            TypeRepository.Register(typeof(Skill), new ComplexTypeInfo(typeof(Skill), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(SkillType), "id", 0, true),
                new RecordFieldInfo(typeof(int[]), "values", 1, false),
            }, -333726667, () => new Skill(SkillType.None, null), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Values;
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // The id leaves as its int value; for example, a SkillType whose int value is 3
                // returns the Number for 3.
                case 0: return (Number)(int)this.Id;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (SkillType)value; break;
                case 1: this.Values = (int[])value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (SkillType)(int)value; break;
            }
        }

        /// <summary>
        /// The identity is derived from the SkillType itself, with no separate integer key.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

    }

}
