/*
 * Fires a piercing arrow that resolves every target in the given array, in array order. The arrow
 * animation aims 100 cells ahead with no hit flag. Each target is then rolled on its own:
 * bomb-throwing arrows always hit and others use PlayerArrowHitProbability; hits deal calculated
 * damage and misses show a popup. No arrow is dropped onto the floor in any branch. The record is
 * built the same way as for a normal shot.
 */
using System;
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// プレイヤーの貫通矢発射アクション（通常攻撃）。
    /// </summary>
    public class ActPlayerShootThrough : ActPlayerBase
    {
        /// <summary>
        /// ターゲット。
        /// </summary>
        private CharacterBase[] _targets;

        /// <summary>
        /// 矢。
        /// </summary>
        private DungeonItem _arrowItem;

        /// <summary>
        /// 矢発射の理由。
        /// </summary>
        private ShootArrowCauseType _shootArrowCauseType;

        /// <summary>
        /// 発射元の矢ID。
        /// </summary>
        private int _originalArrowItemId;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerShootThrough(Player player, CharacterBase[] targets, DungeonItem arrowItem, ShootArrowCauseType shootArrowCauseType, int originalArrowItemId)
            : base(player)
        {
            Assert.IsTrue(arrowItem.IsArrow && arrowItem.Value == 1);
            Assert.IsNotNull(targets);
            _targets = targets;
            _arrowItem = arrowItem;
            _shootArrowCauseType = shootArrowCauseType;
            _originalArrowItemId = originalArrowItemId;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // A point 100 cells forward in the facing direction, used here only as the animation's
            // end point.
            var targetLoc = Player.Loc.Forward(Player.Dir, 100);

            sys.Play(SoundEffects.PlayerShotArrow);

            yield return ProcPlayerShoot.ShootArrowAnimation(Player, targetLoc, false, Player.Dir, _arrowItem.ImageId);

            Player.PlayWalk();

            // An empty array leaves only the sound, animation and walk reset; each target's damage
            // or miss popup finishes before the next target is rolled.
            for (int i = 0; i < _targets.Length; ++i)
            {
                var target = _targets[i];
                if (_arrowItem.HasAbility(AbilityType.BombThrowing) || sys.IsFire(sys.DungeonSettingMaster.PlayerArrowHitProbability))
                {
                    // 矢が当たった場合はダメージ計算してダメージ処理へ
                    var damage = DamageCalculator.CalcEnemyArrowDamage(Player, _arrowItem, target, sys.Random);

                    // 金属体は矢攻撃のダメージを1に固定する
                    if (target.IsMetalBody())
                    {
                        // Caps the damage at most 1: a metal target taking 5 takes 1, and one
                        // taking 0 stays at 0.
                        damage = Math.Min(1, damage);
                    }

                    sys.Msg.Damage(Actor, target, damage);
                    sys.PlaySeDamage(target, false);
                    yield return Proc.DirectDamage(Player, target, damage, false, CauseType.PlayerArrowAttack, sys);
                }
                else
                {
                    // 回避
                    sys.Play(SoundEffects.PlayerArrowMiss);
                    yield return EffectAnim.PopupMiss(target);
                }
            }
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.ShootArrow, Player.Dir, _originalArrowItemId, (int)_shootArrowCauseType);
        }
    }
}
