/*
 * Deals ice damage through an ice projectile's hit, rolling an amount between Value1 and Value2
 * for each character passed to the damage callback.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	public class SkillIceRod : SkillBase
	{
		public SkillIceRod(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

        public override bool ShouldDisplayWandHitEffect { get { return false; } }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Ice; } }

        Func<CharacterBase, IEnumerator> MakeProcDamageFunc(CharacterBase sender, MainSystem sys)
        {
            Func<CharacterBase, IEnumerator> procDamageFunc = (aTarget) =>
            {
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                return DamageFixed(aTarget, damage, sender, sys);
            };
            return procDamageFunc;
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // Only Hit is overridden, and the assertion plus the cast require a Player sender.
            Assert.IsTrue(sender is Player);
            yield return new ProcIceball().Hit((Player)sender, target, MakeProcDamageFunc(sender, sys), sys);
        }
    }
}
