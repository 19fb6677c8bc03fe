/*
 * An enemy lightning attack that deals Thunder-attributed damage. Apply plays the swing sound and
 * the attack animation, waits on WaitAnimation(5), then runs the lightning effect in parallel with
 * RestoreWalk. Damage is rolled from Value1 and Value2 only after both finish, and the walk pose
 * is set again at the end.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;
using ResourceModel = BrateVo.DotRike.ResourceModel;

#endregion

namespace InGame
{
    public class SkillShamanAttack : SkillBase
    {
        public SkillShamanAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes
        {
            get { return SkillDamageAttribute.Thunder; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.EnemyAttackSwing);
            sender.PlayAttack();
            yield return sender.WaitAnimation(5);
            sys.Play(ResourceModel.SoundEffects.EffectLightning);
            yield return sys.Parallel(
                SSEffect.Lightning(target.ActualPosition),
                RestoreWalk(sender));
            int damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(target, damage, sender, sys, true);
            sender.PlayWalk();
        }

        /// <summary>
        /// Lets the sender's attack animation finish and returns it to walking while the lightning
        /// is still on screen.
        /// </summary>
        IEnumerator RestoreWalk(CharacterBase target)
        {
            // ReSharper disable once RedundantArgumentDefaultValue
            yield return target.WaitAnimation();
            target.PlayWalk();
        }
    }
}
