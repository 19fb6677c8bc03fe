/*
 * Records one member of an expedition party: which kind of walker it is (the player or one of the
 * maids) and which character master it uses. The static constructor registers the two fields with
 * TypeRepository. The accessors expose them at indices 0 and 1, and the Number side converts the
 * enum through int. Once SetRepository has given it the MasterRepository, CharacterMaster resolves
 * the id to its character record. Unlike the master tables, it has no identity.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Who went on an expedition.
    /// </summary>
    public class ExpeditionCharacter : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; CharacterMaster depends on it.
        /// </summary>
        protected MasterRepository _masters;

        public ExpeditionCharacterType CharacterType { get; set; }

        public int CharacterMasterId { get; set; }

        public ExpeditionCharacter(ExpeditionCharacterType characterType = default(ExpeditionCharacterType), int characterMasterId = default(int))
        {
            this.CharacterType = characterType;
            this.CharacterMasterId = characterMasterId;
        }

        static ExpeditionCharacter()
        {
            TypeRepository.Register(
                typeof(ExpeditionCharacter),
                new ComplexTypeInfo(
                    typeof(ExpeditionCharacter),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(ExpeditionCharacterType), "character_type", 0, true),
                        new RecordFieldInfo(typeof(int), "character_master_id", 1, true),
                    },
                    -1303915301,
                    () => new ExpeditionCharacter(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.CharacterType;
                case 1: return this.CharacterMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // The enum becomes its int value, so Maid02 reads as the Number 2.
                case 0: return (Number)(int)this.CharacterType;
                case 1: return (Number)this.CharacterMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.CharacterType = (ExpeditionCharacterType)value; break;
                case 1: this.CharacterMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Casting from int accepts values outside the enum, such as 5, without error.
                case 0: this.CharacterType = (ExpeditionCharacterType)(int)value; break;
                case 1: this.CharacterMasterId = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        public CharacterMaster CharacterMaster
        {
            // Looks the character up on every read; before SetRepository runs, _masters is null
            // and this throws NullReferenceException.
            get { return this.MasterRepository.GetCharacter(this.CharacterMasterId); }
        }
    }
}
