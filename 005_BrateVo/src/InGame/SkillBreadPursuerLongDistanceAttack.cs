/*
 * Enemy ranged gravity-ball attack. The enemy faces the target and plays its skill animation while
 * a ball at 0.6 scale appears on the target. At effect frame 50, damage rolled from
 * Value1..Value2, with no ability adjustment, runs in parallel with the fade. The enemy goes back
 * to walking only when the ball's animation ends, and the effect is disposed after both routines
 * finish.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// パン追跡者の遠距離攻撃
    /// </summary>
    public class SkillBreadPursuerLongDistanceAttack : SkillBase
    {
        public SkillBreadPursuerLongDistanceAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        private IEnumerator WaitGravityBall(Enemy enemy, SSEffectObject effect)
        {
            yield return effect.WaitAnimation();
            effect.SetAlpha(0);
            enemy.PlayWalk(enemy.Dir, false);
        }

        private IEnumerator GravityAttack(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sender.PlaySkill(sender.Toward(target));
            using (var effect = SSEffect.GetGravityBall(target.ActualPosition))
            {
                effect.SetScale(0.6f);
                effect.Play(-1);
                sys.Play(SoundEffects.EnemyGravityAttack);
                yield return effect.WaitAnimation(50);
                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                yield return sys.Parallel(DamageFixed(target, damage, sender, sys), WaitGravityBall(sender, effect));
            }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            // Returns GravityAttack's enumerator directly, so nothing happens until the caller
            // starts iterating it.
            return GravityAttack(sender, target, sys);
        }
    }
}
