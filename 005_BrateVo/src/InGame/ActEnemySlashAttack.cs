/*
 * Plays an enemy's ordinary slash attack. The actor faces the target and, for double-motion
 * enemies, first plays a one-shot stance. The slash and StartMoveOnAttack then run in parallel. At
 * the hit frame the hit or miss result is shown while the actor waits for its animation to end and
 * returns to its tile. Reflected direct damage is applied last.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {
    /// <summary>
    /// 通常攻撃とその他
    /// </summary>
    public class ActEnemySlashAttack : ActEnemyAttackBase {
        bool _isKeep;

        public ActEnemySlashAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage)
        : base(enemy, target, targetLoc, damage) {
            _isKeep = true;
        }

        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }


        /// <summary>
        /// Snaps the actor back to its tile position after the animation, undoing any shift from
        /// StartMoveOnAttack.
        /// </summary>
        IEnumerator WaitAttack() {
            yield return Actor.WaitAnimation(-1);
            Actor.Position = Actor.Loc.ToPosition();
            Actor.PlayWalk();
        }

        IEnumerator StartAttack(MainSystem sys) {
            sys.Play(SoundEffects.EnemyAttackSwing);

            Actor.PlaySlashAttack();
            yield return Actor.WaitAnimation(Enemy.AnimParams.AttackHitStartFrameNo);
            yield return sys.Parallel(
                //ダメージ表示
                IsHit ? HitAttack(Target, sys) : MissAttack(Target, false, sys),
                WaitAttack()
            );
        }

        protected override IEnumerator Run(MainSystem sys) {
            Actor.TurnAround(Target);
            TurnAroundTargetIfNeeded(Target, Actor, sys);

            if (Enemy.AttackMotionType == EnemyAttackMotionType.Double) {
                yield return Actor.PlayOneShotKamae();
            }

            yield return sys.Parallel(
                StartAttack(sys),
                StartMoveOnAttack()
            );

            // Reflection runs only after both the slash and the move have finished.
            yield return ReflectDirectDamageIf(sys);

            // Cleared last, so the act stays alive even if the actor dies during the attack or the
            // reflection.
            _isKeep = false;
        }
    }
}
