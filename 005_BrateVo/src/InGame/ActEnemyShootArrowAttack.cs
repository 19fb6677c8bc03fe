/*
 * Plays an enemy's ranged shot. The act turns toward its target and then shoots at the first
 * character found straight ahead. The arrow starts at a per-direction offset from the enemy's
 * sprite and flies to the target tile, adjusted so it lands near the character's middle. A hit
 * runs the base hit handling. A miss drops one of the dungeon's arrow items on the target's tile.
 */
using UnityEngine;
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System.Collections.Generic;
using System;

namespace InGame {
    /// <summary>
    /// 射撃 + 爆風
    /// </summary>
    public class ActEnemyShootArrowAttack : ActEnemyAttackBase {
        public ActEnemyShootArrowAttack(Enemy enemy, CharacterBase target, Loc targetLoc, DirectDamageResult damage)
            : base(enemy, target, targetLoc, damage) {
        }

        /// <summary>
        /// Offsets are in dots for the facing direction; any direction not listed uses the default
        /// pair. Dot2Size converts them to world units.
        /// </summary>
        static Vector3 GetArrowInitialPosition(Enemy actor) {
            var arrowPositionFn = new Func<Dir, Tuple<int, int>>(
                dir => {
                    switch (dir) {
                    default:        return Tuple.Create( -6, -18); //Chips2.mqo
                    case Dir.Right: return Tuple.Create(17 ,  -4); //Chips3.mqo
                    case Dir.Left:  return Tuple.Create(-17,   1); //Chips5.mqo
                    case Dir.Down:  return Tuple.Create(10 , -16); //Chips4.mqo
                    case Dir.Up:    return Tuple.Create(-17, -11); //Chips7.mqo
                    case Dir.RU:    return Tuple.Create( 6 ,  10); //Chips6.mqo
                    case Dir.RD:    return Tuple.Create(18  ,   9); //Chips8.mqo
                    case Dir.LU:    return Tuple.Create(-12 ,  13); //Chips1.mqo
                    }
                });
            var pair = arrowPositionFn(actor.Dir);
            var offsetX = Utils.Dot2Size(pair.Item1);
            var offsetY = Utils.Dot2Size(pair.Item2);
            return actor.ActualPosition + new Vector3(offsetX, offsetY);
        }

        /// <summary>
        /// Launches the arrow at animation frame 10. The destination is the start point plus the
        /// tile delta in map chips, with the row delta negated for the screen's Y axis.
        /// </summary>
        public static IEnumerator Anim_ShootArrow(Enemy actor, Loc targetLoc) {
            actor.PlayAttack();
            yield return actor.WaitAnimation(10);
            var src = GetArrowInitialPosition(actor);
            var delta = targetLoc - actor.Loc;
            var dst = src + new Vector3(delta.Col * Config.ActualMapChipSize, -delta.Row * Config.ActualMapChipSize);

            var sign = delta.Sign();
            // For a target 3 columns right on the same row, dst.x becomes src.x plus 3 chips minus
            // 0.8 chip, which is 2.2 chips. Same-column and diagonal shots use their own pullbacks
            // below.
            if (actor.Loc.Row == targetLoc.Row) {
                dst.x -= sign.Col * Config.ActualMapChipSize * 0.8f; // 魔術師の攻撃はモンスターの真ん中へんに当たるように
            } else if (actor.Loc.Col == targetLoc.Col) {
                dst.y += sign.Row * Config.ActualMapChipSize;
                if (sign.Row > 0) {
                    dst.y -= Config.ActualMapChipSize * 0.4f;
                }else {
                    dst.y += Config.ActualMapChipSize * 0.3f;
                }
            } else {
                dst.x -= sign.Col * Config.ActualMapChipSize * 0.6f; // 魔術師の攻撃はモンスターの真ん中へんに当たるように
                dst.y += sign.Row * Config.ActualMapChipSize * 0.5f;
            }

            // The start point is clamped into the screen relative to the destination before the
            // arrow flies.
            src = Utils.ClampInScreen(dst, src);
            yield return CAction.ShootArrow(src, dst, actor.Dir, 1);
        }

        IEnumerator WaitShoot(float seconds) {
            yield return new WaitForSeconds(seconds);
            Actor.PlayWalk(); // 矢野表示を0.1秒表示するため端折)
        }

        IEnumerator StartShoot(CharacterBase target, MainSystem sys) {
            sys.Play(SoundEffects.EnemyShotArrow);
            yield return Anim_ShootArrow(Enemy, target.Loc);
            yield return sys.Parallel(
                IsHit ? HitShoot(target, sys) : MissShoot(target, sys)
            );
        }

        IEnumerator HitShoot(CharacterBase target, MainSystem sys) {
            yield return sys.Parallel(
                WaitShoot(0.3f),
                HitAttack(target, sys)
            );
        }

        IEnumerator MissShoot(CharacterBase target, MainSystem sys) {
            sys.DropItemToFloor(sys.DungeonSettingMaster.EnemyArrowItemId, 1, target.Loc);
            yield return sys.Parallel(
                WaitShoot(0.02f),
                MissAttack(target, true, sys)
            );
        }

        protected override IEnumerator Run(MainSystem sys) {
            Assert.IsTrue(Target.IsOccupy(TargetLoc));
            Actor.TurnAround(Target);
            TurnAroundTargetIfNeeded(Target, Actor, sys);
            // Shoots whoever stands first in the facing direction at any range, which may be a
            // different character from Target. That character is asserted to exist.
            var findResult = sys.FindFrontCharacter(Actor.Loc, Actor.Dir, int.MaxValue); // 前方筒抜けを求める
            Assert.IsNotNull(findResult.Target);
            yield return StartShoot(findResult.Target, sys);
        }
    }
}
