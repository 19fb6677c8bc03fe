/*
 * Holds what an enemy needs to be restored when an interrupted dungeon run resumes: the character
 * fields from CharacterInterruptionData plus fields specific to enemies. It is the
 * EnemyInterruptionData variant of that base. The static constructor registers twelve fields with
 * TypeRepository: indices 0–4 are the inherited character fields and 5–11 are its own. The object
 * and Number accessors switch on those indices and convert the two enums through int. EnemyMaster
 * resolves EnemyMasterId through the master repository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The saved state of an enemy of an interrupted dungeon run: besides what every character keeps, its master,
    /// its experience, offense correction and experience bonus, its current strategy and name, and whether it
    /// acts as a boss.
    /// </summary>
    public class EnemyInterruptionData : CharacterInterruptionData, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// The discriminator the base uses to tell this variant apart; it matches the tag passed in
        /// the registration below.
        /// </summary>
        public override CharacterInterruptionDataType Discriminator => CharacterInterruptionDataType.EnemyInterruptionData;

        public int EnemyMasterId { get; set; }

        public int Exp { get; set; }

        public int OffenseCorrection { get; set; }

        public StrategyType StrategyType { get; set; }

        public string Name { get; set; }

        public bool IsPseudoBoss { get; set; }

        public int ExpBonus { get; set; }

        /// <summary>
        /// The base constructor receives zeros, Dir.N and null, and each inherited field is then
        /// overwritten from the parameters. So after construction the fields hold the parameter
        /// values.
        /// </summary>
        public EnemyInterruptionData(int loc = default(int), Dir dir = default(Dir), int hp = default(int), int maxHp = default(int), int[] statusData = null, int enemyMasterId = default(int), int exp = default(int), int offenseCorrection = default(int), StrategyType strategyType = default(StrategyType), string name = null, bool isPseudoBoss = default(bool), int expBonus = default(int))
            : base(0, Dir.N, 0, 0, null)
        {
            this.Loc = loc;
            this.Dir = dir;
            this.Hp = hp;
            this.MaxHp = maxHp;
            this.StatusData = statusData;
            this.EnemyMasterId = enemyMasterId;
            this.Exp = exp;
            this.OffenseCorrection = offenseCorrection;
            this.StrategyType = strategyType;
            this.Name = name;
            this.IsPseudoBoss = isPseudoBoss;
            this.ExpBonus = expBonus;
        }

        static EnemyInterruptionData()
        {
            // The index in each RecordFieldInfo is the case number the accessors use; inserting a
            // field means renumbering the following entries and all four switches together.
            TypeRepository.Register(
                typeof(EnemyInterruptionData),
                new MergedChildTypeInfo(
                    typeof(EnemyInterruptionData),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "loc", 0, true),
                        new RecordFieldInfo(typeof(Dir), "dir", 1, true),
                        new RecordFieldInfo(typeof(int), "hp", 2, true),
                        new RecordFieldInfo(typeof(int), "max_hp", 3, true),
                        new RecordFieldInfo(typeof(int[]), "status_data", 4, false),
                        new RecordFieldInfo(typeof(int), "enemy_master_id", 5, true),
                        new RecordFieldInfo(typeof(int), "exp", 6, true),
                        new RecordFieldInfo(typeof(int), "offense_correction", 7, true),
                        new RecordFieldInfo(typeof(StrategyType), "strategy_type", 8, true),
                        new RecordFieldInfo(typeof(string), "name", 9, false),
                        new RecordFieldInfo(typeof(bool), "is_pseudo_boss", 10, true),
                        new RecordFieldInfo(typeof(int), "exp_bonus", 11, true),
                    },
                    1545717869,
                    () => new EnemyInterruptionData(),
                    (int)CharacterInterruptionDataType.EnemyInterruptionData,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Loc;
                case 1: return this.Dir;
                case 2: return this.Hp;
                case 3: return this.MaxHp;
                // Returns the array itself, so changes a caller makes to it change this record's
                // StatusData.
                case 4: return this.StatusData;
                case 5: return this.EnemyMasterId;
                case 6: return this.Exp;
                case 7: return this.OffenseCorrection;
                case 8: return this.StrategyType;
                case 9: return this.Name;
                case 10: return this.IsPseudoBoss;
                case 11: return this.ExpBonus;
                default: return null;
            }
        }

        /// <summary>
        /// Indices 4 (the int array) and 9 (the string) have no Number form and return the default,
        /// the same as an unknown index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Loc;
                // Enums go through int: a Dir whose underlying value is 2 becomes the Number 2,
                // and SetNumber turns it back with (Dir)(int).
                case 1: return (Number)(int)this.Dir;
                case 2: return (Number)this.Hp;
                case 3: return (Number)this.MaxHp;
                case 5: return (Number)this.EnemyMasterId;
                case 6: return (Number)this.Exp;
                case 7: return (Number)this.OffenseCorrection;
                case 8: return (Number)(int)this.StrategyType;
                // Relies on the Number type's conversion from bool; case 10 of SetNumber relies on
                // its conversion back.
                case 10: return (Number)this.IsPseudoBoss;
                case 11: return (Number)this.ExpBonus;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Loc = (int)value; break;
                // Null, or a value of an unrelated type, throws at these casts, except at indices
                // 4 and 9, where null clears the field; indices past 11 are ignored.
                case 1: this.Dir = (Dir)value; break;
                case 2: this.Hp = (int)value; break;
                case 3: this.MaxHp = (int)value; break;
                // Stores the caller's array reference without copying it.
                case 4: this.StatusData = (int[])value; break;
                case 5: this.EnemyMasterId = (int)value; break;
                case 6: this.Exp = (int)value; break;
                case 7: this.OffenseCorrection = (int)value; break;
                case 8: this.StrategyType = (StrategyType)value; break;
                case 9: this.Name = (string)value; break;
                case 10: this.IsPseudoBoss = (bool)value; break;
                case 11: this.ExpBonus = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Loc = (int)value; break;
                case 1: this.Dir = (Dir)(int)value; break;
                case 2: this.Hp = (int)value; break;
                case 3: this.MaxHp = (int)value; break;
                case 5: this.EnemyMasterId = (int)value; break;
                case 6: this.Exp = (int)value; break;
                case 7: this.OffenseCorrection = (int)value; break;
                // An int outside StrategyType's named values is stored as is; the cast does not
                // check it.
                case 8: this.StrategyType = (StrategyType)(int)value; break;
                case 10: this.IsPseudoBoss = (bool)value; break;
                case 11: this.ExpBonus = (int)value; break;
            }
        }

        /// <summary>
        /// Uses the inherited MasterRepository and repeats the lookup on every read, with no
        /// caching.
        /// </summary>
        public EnemyMaster EnemyMaster
        {
            get { return this.MasterRepository.GetEnemy(this.EnemyMasterId); }
        }
    }
}
