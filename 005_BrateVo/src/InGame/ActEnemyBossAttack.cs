/*
 * Runs a boss enemy's melee attack as a coroutine, and the constructor asserts that the enemy is
 * both a boss and a quad. Run turns the two characters to face each other, then plays the attack
 * animation. A slash effect starts on the target a few frames before the hit frame. At the hit
 * frame, the hit or miss result plays in parallel with the wait for the animation to end. Any
 * reflected direct damage is then applied, and the keep flag is cleared.
 */
using UnityEngine;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame {
    public class ActEnemyBossAttack : ActEnemyAttackBase {
        bool _isKeep;

        public ActEnemyBossAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage) 
            : base(enemy, target, targetLoc, damage) {
            Assert.IsTrue(enemy.IsBoss);
            Assert.IsTrue(enemy.IsQuad);
        }

        public override bool IsKeepEvenIfActorDead {
            get {
                return _isKeep;
            }
        }

        
        IEnumerator WaitAttack() {
            yield return Actor.WaitAnimation(-1);
            Actor.PlayWalk();
        }

        IEnumerator StartAttack(MainSystem sys) {
            sys.Play(SoundEffects.EnemyAttackSwing);

            Actor.PlayAttack();
            // Polls once per frame until the frame threshold is reached. If the hit frame is 12,
            // the effect starts at frame 9, three frames early. The loop ends without the effect
            // if the animation stops first.
            while (Actor.IsAnimationRunning()) {
                var isSlashFrameNo = (Actor.AnimationFrameNoNow >= Enemy.AnimParams.AttackHitStartFrameNo - 3);
                if (isSlashFrameNo) {
                    sys.StartCoroutine(SSEffect.MaouSlash(Target.ActualPosition));

                    break;
                }
                yield return null;
            }

            yield return Actor.WaitAnimation(Enemy.AnimParams.AttackHitStartFrameNo);
            // WaitAttack returns the actor to its walk pose after the whole animation, while the
            // hit or miss popup runs alongside it.
            yield return sys.Parallel(
                //ダメージ表示
                IsHit ? HitAttack(Target, sys) : MissAttack(Target, true, sys),
                WaitAttack()
            );
        }

        protected override IEnumerator Run(MainSystem sys) {
            Actor.TurnAround(Target);
            TurnAroundTargetIfNeeded(Target, Actor, sys);

            yield return StartAttack(sys);
            yield return ReflectDirectDamageIf(sys);

            // Cleared only after reflected damage is done, so IsKeepEvenIfActorDead reports false
            // from then on.
            _isKeep = false;
        }
    }
}
