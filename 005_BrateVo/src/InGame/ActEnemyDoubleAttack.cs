/*
 * Plays an enemy attack that lands two strikes, each with its own precomputed hit or miss result.
 * The attack animation runs with its shadow following the body. The first result is shown at
 * AttackHitStartFrameNo and the second at AdditionalAttackHitStartFrameNo. Each result shows a
 * damage or miss popup at its own offset, and the attack runs in parallel with StartMoveOnAttack.
 * Afterwards the act checks for the target's death and reflects only the damage of strikes that
 * hit. The act stays alive even if its actor dies, until Run completes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {
    public class ActEnemyDoubleAttack : ActEnemyAttackBase {
        /// <summary>
        /// True from construction until the end of Run, so the act is kept while its actor is dead
        /// mid-attack.
        /// </summary>
        bool _isKeep;

        DirectDamageResult _damageResult1;
        DirectDamageResult _damageResult2;
        

        /// <summary>
        /// The base class receives only the first result, while both results are stored here for
        /// the two strikes.
        /// </summary>
        public ActEnemyDoubleAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damageResult1, DirectDamageResult damageResult2)
            : base(enemy, target, targetLoc, damageResult1) {
            _isKeep = true;
            _damageResult1 = damageResult1;
            _damageResult2 = damageResult2;
        }

        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }

        /// <summary>
        /// Captures the body's and the actor's positions at call time. The returned delegate adds
        /// how far the body has moved since then to the captured actor position. If the body moves
        /// from (1, 0) to (1.2, 0), the delegate returns the original position plus (0.2, 0).
        /// </summary>
        Func<Vector3> GetBodyPositionFn() {
            var body = Actor.GetBody();
            var originalBodyPosition = body.transform.position;
            var originalPosition = Actor.Position;
            return delegate { return originalPosition + (body.transform.position - originalBodyPosition); };
        }

        /// <summary>
        /// Keeps the shadow on the moving body each frame, and returns once the frame number
        /// reaches waitFrameNo or the animation stops.
        /// </summary>
        IEnumerator WaitStartHit(int waitFrameNo, Func<Vector3> getBodyPositionFn) {
            while (Actor.IsAnimationRunning()) {
                Actor.SyncShadowPosition(getBodyPositionFn());
                if (Actor.AnimationFrameNoNow >= waitFrameNo) {
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// 攻撃ヒット
        /// </summary>
        IEnumerator StartHit(DirectDamageResult damageResult, PopupParam popupParam, MainSystem sys) {
            // With ItemGuardHalf on the target the damage applied and shown is 0; otherwise it is
            // the precomputed damage.
            var damage = Target.IsStatus(StatusType.ItemGuardHalf) ? 0 : damageResult.Damage;
            sys.Msg.Damage(Actor, Target, damage, false);
            sys.PlaySeDamage(Target);

            Target.DamageHp(damage, new DamageCause(CauseType.Enemy, this.Enemy.Name), sys.Random);
            StartPopupDamage(damage, popupParam, sys);

            // A target in deep sleep is woken only when the random roll against the dungeon's
            // wake-up probability fires.
            var isWakeUpDeepSleep = Target.IsStatus(StatusType.DeepSleep) && sys.IsFire(sys.DungeonSettingMaster.DeepSleepWakeUpProbability);
            yield return Target.ActionDamage(Target.Dir, isWakeUpDeepSleep);
        }

        /// <summary>
        /// 攻撃がはずれた
        /// </summary>
        void StartMiss(PopupParam param, MainSystem sys) {
            sys.Msg.Miss(Enemy);

            if (!Target.IsStatusSleepFamily()) {
                Target.PlayWalk();
            }
            sys.Play(SoundEffects.EnemyAttackMiss);
            sys.StartCoroutine(EffectAnim.PopupMiss(Target, param.Offset, param.Z));
        }


        void StartPopupDamage(int damage, PopupParam param, MainSystem sys) {
            sys.StartCoroutine(EffectAnim.PopupDamageValue(Target, damage, param.Offset, param.Z));
        }

        IEnumerator StartAttack(MainSystem sys) {
            var random = sys.Random;
            var getBodyPosition = GetBodyPositionFn();

            sys.Play(SoundEffects.EnemyAttackSwing);

            Actor.PlayAttack();
            yield return WaitStartHit(Enemy.AnimParams.AttackHitStartFrameNo, getBodyPosition);

            // The first popup has no XY offset and z 0.5. The second is shifted diagonally by an
            // eighth of a map chip, so the two results are drawn apart.
            var popupParam1 = new PopupParam(0, 0.5f);
            var popupParam2 = new PopupParam(Config.ActualMapChipSize / 8, 0);

            if (_damageResult1.IsHit) {
                yield return StartHit(_damageResult1, popupParam1, sys);
            } else {
                StartMiss(popupParam1, sys);
            }

            // Waits for the second hit frame on the same animation, still syncing the shadow.
            yield return WaitStartHit(Enemy.AnimParams.AdditionalAttackHitStartFrameNo, getBodyPosition);
            sys.Play(SoundEffects.EnemyAttackSwing);

            if (_damageResult2.IsHit) {
                yield return StartHit(_damageResult2, popupParam2, sys);
            } else {
                StartMiss(popupParam2, sys);
            }

            // After the animation ends, the actor snaps back onto its tile's position, undoing any
            // shift made during the attack.
            yield return Actor.WaitAnimation(-1);
            Actor.Position = Actor.Loc.ToPosition();
            Actor.PlayWalk();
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

            // The death check runs once, after both strikes have been applied.
            yield return Proc.DieIf(Actor, Target, false, new DamageCause(CauseType.Enemy, Enemy.Name), sys);

            // Only strikes that hit are passed on. A first hit for 5 and a missed second strike
            // give the array [5]; two misses give an empty array.
            var damages = new DirectDamageResult[]{
                _damageResult1,
                _damageResult2,
            }.Where(e => e.IsHit).Select(e => e.Damage).ToArray();
            yield return Proc.ReflectDirectDamageIf(Actor, Target, damages, sys);

            _isKeep = false;
        }

        struct PopupParam {
            public PopupParam(float offsetXY, float z) {
                Offset = new Vector3(offsetXY, offsetXY);
                Z = z;
            }
            public Vector3 Offset { get; private set; }
            public float Z { get; private set; }
        }
    }
}
