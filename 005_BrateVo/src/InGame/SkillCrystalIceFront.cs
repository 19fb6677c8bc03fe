using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: an ice ball shot straight ahead; the enemy it reaches takes ice damage rolled
    /// between Value1 and Value2.
    /// </summary>
    public class SkillCrystalIceFront : SkillBase
    {
        public SkillCrystalIceFront(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Ice; } }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Func<CharacterBase, IEnumerator> procDamage =
                target => DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
            return new ProcIceball().Shoot((Player)sender, sender.Dir, procDamage, sys);
        }
    }
}
