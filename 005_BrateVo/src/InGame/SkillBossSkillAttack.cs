/*
 * Boss gravity-ball attack. Apply turns the boss toward the target and starts its skill animation;
 * after frame 20 it runs the attack and the return to walking in parallel. StartAttack spawns the
 * ball on the target and deals damage at effect frame 50. The using block disposes the effect only
 * after both the damage and the fade finish.
 */
using System;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// ボスのスキル攻撃
    /// </summary>
    public class SkillBossSkillAttack : SkillBase
    {
        private IEnumerator WaitSkillMotion(CharacterBase sender)
        {
            yield return sender.WaitAnimation();
            sender.PlayWalk();
        }

        /// <summary>
        /// Hides the ball once its animation ends, leaving disposal to the using block in
        /// StartAttack.
        /// </summary>
        private IEnumerator WaitGravityBall(SSEffectObject effect)
        {
            yield return effect.WaitAnimation();
            effect.SetAlpha(0);
        }
        
        /// <summary>
        /// 冥府ダメージ計算
        /// </summary>
        public static int DarknessReduction(CharacterBase target, int damage)
        {
            // bonus is the target's DarknessReduction ability divided by 100, or 1.0 when there is
            // none, and the result is damage × (2 - bonus) truncated. Ability 80 turns 100 into
            // 120; ability 150 turns 100 into 50; 1.0 leaves damage unchanged.
            var bonus = target.GetAbilityProductValue(
                AbilityType.DarknessReduction, v => v / 100f) ?? 1.0f;
            return (int)(damage + (damage * (1.0f - bonus)));
        }

        private IEnumerator StartAttack(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            using (var effect = SSEffect.GetGravityBall(target.ActualPosition))
            {
                effect.Play(-1);
                sys.Play(SoundEffects.EnemyGravityAttack);
                yield return effect.WaitAnimation(50);
                var damage = DarknessReduction(target, RandomRangeDamage(Value1, Value2, sys.Random));
                yield return sys.Parallel(DamageFixed(target, damage, sender, sys), WaitGravityBall(effect));
            }
        }

        public SkillBossSkillAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.TurnAround(target);
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(20);
            yield return sys.Parallel(StartAttack(sender, target, sys), WaitSkillMotion(sender));
        }
    }
}
