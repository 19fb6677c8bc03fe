/*
 * Deals fire damage either by shooting a fireball in the sender's facing direction on Use or by
 * applying the fireball hit to a given target on Hit, with damage rolled between Value1 and
 * Value2.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	public class SkillFrontLineDamage : SkillBase
	{
		public SkillFrontLineDamage(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{ }

        public override bool ShouldDisplayWandHitEffect { get { return false; } }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Fire; } }

        /// <summary>
        /// Builds the callback that ProcFireball invokes for each struck character; the damage roll
        /// happens inside it, so every target gets its own roll.
        /// </summary>
        Func<CharacterBase, IEnumerator> MakeProcDamageFunc(CharacterBase sender, MainSystem sys)
        {
            Func<CharacterBase, IEnumerator> procDamageFunc = (aTarget) =>
            {
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                return DamageFixed(aTarget, damage, sender, sys);
            };
            return procDamageFunc;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Both Use and Hit cast sender to Player, so only a player sender can run this skill.
            return new ProcFireball().Shoot((Player)sender, sender.Dir, MakeProcDamageFunc(sender, sys), sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return new ProcFireball().Hit((Player)sender, target, MakeProcDamageFunc(sender, sys), sys);
        }
    }
}
