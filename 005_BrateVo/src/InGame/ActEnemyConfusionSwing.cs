/*
 * Plays an enemy's attack presentation in a fixed direction, choosing sound, animation and waits
 * by the enemy's attack motion type. The direction given at construction is reused for turning,
 * attacking and arrow shooting. The arrow case also drops an arrow item on the floor. Every path,
 * including unlisted motion types, ends by switching the enemy back to its walk animation.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UniRx;

namespace InGame
{
    public class ActEnemyConfusionSwing : ActEnemyBase
    {
        private Dir _dir;

        public ActEnemyConfusionSwing(Enemy enemy, Dir dir) : base(enemy)
        {
            _dir = dir;
        }

        /// <summary>
        /// Turns the enemy, plays the arrow flight up to wallLoc, then drops one arrow item, whose
        /// id comes from the dungeon settings, at allowFallingLoc.
        /// </summary>
        private IEnumerator ShootArrowEnemy(Enemy enemy, Loc wallLoc, Loc allowFallingLoc, MainSystem sys)
        {
            enemy.UpdateDir(_dir);
            yield return ActEnemyShootArrowAttack.Anim_ShootArrow(enemy, wallLoc);
            sys.DropItemToFloor(sys.DungeonSettingMaster.EnemyArrowItemId, 1, allowFallingLoc);
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            switch (Enemy.AttackMotionType)
            {
                case EnemyAttackMotionType.KatanaTurn:
                case EnemyAttackMotionType.Wing:
                case EnemyAttackMotionType.SpearDistant12_1Warikomi:
                case EnemyAttackMotionType.KatanaAttack: // 攻撃モーション備考 "刀攻撃"
                case EnemyAttackMotionType.DrainSwing:
                case EnemyAttackMotionType.DrainThrust:
                    sys.Play(SoundEffects.EnemyAttackSwing);
                    Enemy.PlayAttack(_dir);
                    yield return Enemy.WaitAnimation();
                    break;

                case EnemyAttackMotionType.BodyAttack: // 攻撃モーション備考 "体当たりをします"
                    sys.Play(SoundEffects.EnemyBodyAttack);
                    Enemy.PlayAttack(_dir);
                    yield return Enemy.WaitAnimation();
                    break;

                case EnemyAttackMotionType.ShootArrow: // 攻撃モーション備考 "矢飛ばしてきます！矢をドロップします"
                {
                    // Searches along _dir up to StrategyValue1. The arrow is shot only when the
                    // search hit a wall; otherwise this case plays nothing. FallLoc is where the
                    // arrow lands.
                    var ret = sys.FindFrontCharacter(Enemy.Loc, _dir, Enemy.StrategyValue1);
                    if (ret.IsWallCollided)
                        yield return ShootArrowEnemy(Enemy, ret.DestinationLoc, ret.FallLoc, sys);
                } break;

                // SlashOrThrust first plays PlayOneShotKamae; Thrust goes straight to the attack.
                case EnemyAttackMotionType.SlashOrThrust: // 攻撃モーション備考 "'構え'を挟みます"
                case EnemyAttackMotionType.Thrust:
                    Enemy.UpdateDir(_dir);
                    // A confused enemy does a single slash and skips the two-hit sequence below.
                    if (Enemy.IsStatus(StatusType.Confusion))
                    {
                        // 構え
                        if (Enemy.AttackMotionType == EnemyAttackMotionType.SlashOrThrust)
                            yield return Enemy.PlayOneShotKamae();

                        // 攻撃
                        sys.Play(SoundEffects.EnemyAttackSwing);
                        Enemy.PlaySlashAttack();
                        yield return Enemy.WaitAnimation();
                        break;
                    }

                    {
                        // 構え
                        if (Enemy.AttackMotionType == EnemyAttackMotionType.SlashOrThrust)
                            yield return Enemy.PlayOneShotKamae();

                        // 攻撃
                        sys.Play(SoundEffects.EnemyAttackSwing);
                        Enemy.PlayAttack();
                        // Waits only until the frame where the additional hit starts, so the
                        // second swing sound plays there before the rest of the animation
                        // finishes.
                        yield return Enemy.WaitAnimation(Enemy.AnimParams.AdditionalAttackHitStartFrameNo);

                        // 追加の攻撃
                        sys.Play(SoundEffects.EnemyAttackSwing);
                        yield return Enemy.WaitAnimation();
                    }
                    break;

                case EnemyAttackMotionType.SpearDistant1:
                    sys.Play(SoundEffects.EnemyAttackSwing);
                    Enemy.PlayAttack(_dir);
                    yield return Enemy.WaitAnimation();
                    break;
            }

            // Reached after every case, so the enemy returns to walking whatever motion it played.
            Enemy.PlayWalk();
        }
    }
}
