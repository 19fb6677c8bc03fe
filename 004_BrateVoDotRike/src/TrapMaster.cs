/*
 * Holds one trap record (name, description, the skill it triggers, two probability values, an
 * image name and a memo) and exposes its eight fields to the serialization layer by index. The
 * static constructor registers the schema and an empty-instance factory with TypeRepository. Get
 * and Set cover indices 0–7, while GetNumber and SetNumber cover only the int fields id,
 * fire_probability and failure_probability. SkillId derives a SkillType from the attached Skill.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    public class TrapMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public SkillType SkillId
        {
            // Reinterprets the skill's Id as a SkillType, so Id 12 gives (SkillType)12; with no
            // Skill it reports SkillType.Invalid rather than throwing.
            get { return this.Skill != null ? (SkillType)this.Skill.Id : SkillType.Invalid; }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Skill Skill { get; set; }

        public int FireProbability { get; set; }

        public int FailureProbability { get; set; }

        public string ImageName { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter is optional so the registered factory can create an empty record for Set
        /// to fill.
        /// </summary>
        public TrapMaster(
            int id = default(int),
            string name = default(string),
            string description = default(string),
            Skill skill = default(Skill),
            int fireProbability = default(int),
            int failureProbability = default(int),
            string imageName = default(string),
            string memo = default(string))
        {
            this.Id = id;
            this.Name = name;
            this.Description = description;
            this.Skill = skill;
            this.FireProbability = fireProbability;
            this.FailureProbability = failureProbability;
            this.ImageName = imageName;
            this.Memo = memo;
        }

        static TrapMaster()
        {
            // The true flag marks exactly the three int fields at indices 0, 4 and 5, which are
            // the ones GetNumber and SetNumber handle; each index must match the switch cases
            // below.
            TypeRepository.Register(
                typeof(TrapMaster),
                new ComplexTypeInfo(
                    typeof(TrapMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "name", 1, false),
                        new RecordFieldInfo(typeof(string), "description", 2, false),
                        new RecordFieldInfo(typeof(Skill), "skill", 3, false),
                        new RecordFieldInfo(typeof(int), "fire_probability", 4, true),
                        new RecordFieldInfo(typeof(int), "failure_probability", 5, true),
                        new RecordFieldInfo(typeof(string), "image_name", 6, false),
                        new RecordFieldInfo(typeof(string), "memo", 7, false),
                    },
                    2014569335,
                    () => new TrapMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            // Indices follow the registered schema order; an unknown index returns null rather
            // than throwing.
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Name;
                case 2: return this.Description;
                case 3: return this.Skill;
                case 4: return this.FireProbability;
                case 5: return this.FailureProbability;
                case 6: return this.ImageName;
                case 7: return this.Memo;
                default: return null;
            }
        }
        
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            // Indices 1–3 and 6–7 hold strings or a Skill and have no numeric form, so they return
            // a default Number.
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 4: return (Number)this.FireProbability;
                case 5: return (Number)this.FailureProbability;
                default: return new Number();
            }
        }
        
        void IRecordAccessor.Set(int index, object value)
        {
            // Each cast expects the registered field type and throws InvalidCastException on a
            // mismatch; an unknown index is ignored.
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Name = (string)value; break;
                case 2: this.Description = (string)value; break;
                case 3: this.Skill = (Skill)value; break;
                case 4: this.FireProbability = (int)value; break;
                case 5: this.FailureProbability = (int)value; break;
                case 6: this.ImageName = (string)value; break;
                case 7: this.Memo = (string)value; break;
            }
        }
        
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            // Reverses GetNumber for the three int fields; other indices leave the record
            // unchanged.
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 4: this.FireProbability = (int)value; break;
                case 5: this.FailureProbability = (int)value; break;
            }
        }

        Identity IIdentifiable.Id
        {
            // Converts the int Id into an Identity so the public int Id and this interface member
            // coexist.
            get { return this.Id.ToIdentity(); }
        }
    }
}
