/*
 * Runs a thunder-typed enemy attack. It acts only when the target is within SkillConditionValue
 * tiles by Chebyshev distance, where a diagonal step counts as one. The sender then plays its
 * attack, a lightning strike hits the target while the sender returns to walking, and random
 * damage follows.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// BlockerAttack skill.
    /// </summary>
    public class SkillBlockerAttack : SkillBase
    {
        public SkillBlockerAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes
        {
            get { return SkillDamageAttribute.Thunder; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Sender (0,0) and target (3,2) are 3 apart; with SkillConditionValue 2 the skill does
            // nothing.
            if (sender.Loc.ChebyshevDistance(target.Loc) > sender.SkillConditionValue)
            {
                yield break;
            }

            sender.PlayAttack();
            yield return sender.WaitAnimation(10);
            sys.Play(SoundEffects.EffectLightning);
            // Running both coroutines in parallel lets the lightning overlap the return to
            // walking; damage comes only after both finish.
            yield return sys.Parallel(
                SSEffect.Lightning(target.ActualPosition),
                RestoreWalk(sender)
                );

            int damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(target, damage, sender, sys);
        }

        /// <summary>
        /// Unlike the fire-breath version, this waits with WaitAnimation() called with no argument
        /// rather than polling IsAnimationRunning.
        /// </summary>
        IEnumerator RestoreWalk(CharacterBase target)
        {
            yield return target.WaitAnimation();
            target.PlayWalk();
        }
    }
}
