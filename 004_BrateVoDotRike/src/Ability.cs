/*
 * Ability pairs an AbilityType with an integer Value and registers that two-field layout with the
 * reflection TypeRepository. Serializers can then read and write it by field index, either through
 * the boxed Get/Set pair or through the Number-based GetNumber/SetNumber pair. Index 0 is Id and
 * index 1 is Value in all four accessors and in the registration; any other index reads as null or
 * default and is ignored on write. Two static lookups turn an EnemyType into its killer or
 * protector ability type, and the IIdentifiable identity is derived from Id.
 */
using GeneratedCommon;
using WelneLio.Inventories;
namespace BrateVo.DotRike
{
    public class Ability : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, IIdentifiable
    {
        #region new Property
        
        public global::BrateVo.DotRike.AbilityType Id { get; set; }
        public global::System.Int32 Value { get; set; }
        #endregion

        /// <summary>
        /// The ability's type (its Id), as the dungeon's player reads it.
        /// </summary>
        public global::BrateVo.DotRike.AbilityType AbilityType { get { return this.Id; } }
        /** コンストラクタ */
        public Ability (global::BrateVo.DotRike.AbilityType id = global::BrateVo.DotRike.AbilityType.None, global::System.Int32 value = 0)
        {
            this.Id         = id;
            this.Value      = value;
        }

        /// <summary>
        /// Returns null for any EnemyType outside the seven listed, so callers must treat null as
        /// no killer ability for that enemy.
        /// </summary>
        public static AbilityType? GetEnemyKillerAbilityType(EnemyType type)
        {
            switch (type) {
                case EnemyType.Beast: return AbilityType.BeastKiller;
                case EnemyType.Inorganic: return AbilityType.InorganicKiller;
                case EnemyType.DemiHuman: return AbilityType.DemiHumanKiller;
                case EnemyType.Dragon: return AbilityType.DragonKiller;
                case EnemyType.Slime: return AbilityType.SlimeKiller;
                case EnemyType.Plant: return AbilityType.PlantKiller;
                case EnemyType.Devil: return AbilityType.DevilKiller;
            }
            return null;
        }

        /// <summary>
        /// Mirrors the killer lookup case for case with the protector types, and unlisted enemy
        /// types also give null.
        /// </summary>
        public static AbilityType? GetEnemyProtectorAbilityType(EnemyType type)
        {
            switch (type) {
                case EnemyType.Beast: return AbilityType.BeastProtector;
                case EnemyType.Inorganic: return AbilityType.InorganicProtector;
                case EnemyType.DemiHuman: return AbilityType.DemiHumanProtector;
                case EnemyType.Dragon: return AbilityType.DragonProtector;
                case EnemyType.Slime: return AbilityType.SlimeProtector;
                case EnemyType.Plant: return AbilityType.PlantProtector;
                case EnemyType.Devil: return AbilityType.DevilProtector;
            }
            return null;
        }

        #region reflection
        /// <summary>
        /// The field numbers 0 and 1 given here must stay in step with the index switches below.
        /// The factory builds an instance with Id None and Value 0 before the fields are filled in.
        /// </summary>
        static Ability ()
        {
            global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::BrateVo.DotRike.Ability), new global::GeneratedCommon.Reflection.ComplexTypeInfo(
                typeof(global::BrateVo.DotRike.Ability),
                new global::GeneratedCommon.Reflection.RecordFieldInfo[] {
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.AbilityType), "id", 0, true),
                    new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::System.Int32), "value", 1, true)
                },
                -430688702 /* BrateVo.DotRike.Ability */,
                () => new Ability()
            ));
        }

        global::System.Object global::GeneratedCommon.Reflection.IRecordAccessor.Get(global::System.Int32 index)
        {
            switch (index) {
                case 0: return Id;
                case 1: return Value;
            }
            return null;
        }

        /// <summary>
        /// Id is written out as its underlying int value, and an unknown index yields the default
        /// Number rather than an error.
        /// </summary>
        global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(global::System.Int32 index)
        {
            switch (index) {
                case 0: return (global::System.Int32)Id;
                case 1: return (global::System.Int32)Value;
            }
            return default(global::GeneratedCommon.Serialization.Number);
        }

        void global::GeneratedCommon.Reflection.IRecordAccessor.Set(global::System.Int32 index, global::System.Object value)
        {
            switch (index) {
                case 0: Id = (global::BrateVo.DotRike.AbilityType)value; break;
                case 1: Value = (global::System.Int32)value; break;
            }
        }

        void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(global::System.Int32 index, global::GeneratedCommon.Serialization.Number value)
        {
            switch (index) {
                // The Number goes through Int32 so the enum is rebuilt from the integer that
                // GetNumber wrote.
                case 0: Id = (global::BrateVo.DotRike.AbilityType)(global::System.Int32)value; break;
                case 1: Value = value; break;
            }
        }
        #endregion

        #region Implementation of IIdentifiable

        /// <summary>
        /// This is an explicit implementation, so Ability.Id still returns the AbilityType while
        /// callers holding IIdentifiable get the Identity made from it.
        /// </summary>
        Identity IIdentifiable.Id
        {
            get { return Id.ToIdentity(); }
        }

        #endregion
    }
}
