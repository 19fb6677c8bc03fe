/*
 * Fires a single arrow in the player's facing direction, using a front search done before the act
 * was built. Run plays the shot sound and arrow animation and restores the walk motion. It then
 * settles one of three outcomes: no target, and the arrow drops at FallLoc; a hit, which deals
 * damage and which bomb-throwing arrows always get while others need a PlayerArrowHitProbability
 * roll; or a miss, which drops the arrow at DestinationLoc and shows a miss popup. On a hit the
 * arrow is placed nowhere. The record keeps the original arrow id and the shoot cause.
 */
using System;
using System.Linq;
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーの矢発射アクション（通常攻撃）。
    /// </summary>
    public class ActPlayerShoot : ActPlayerBase
    {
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
        /// 射線上方探索結果。
        /// </summary>
        private FindFrontResult _shootResult;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerShoot(Player player, DungeonItem arrowItem, ShootArrowCauseType shootArrowCauseType, int originalArrowItemId, FindFrontResult shootResult)
            : base(player)
        {
            // The item must be an arrow with Value 1, a single shot.
            Assert.IsTrue(arrowItem.IsArrow && arrowItem.Value == 1);
            _arrowItem = arrowItem;
            _shootArrowCauseType = shootArrowCauseType;
            _originalArrowItemId = originalArrowItemId;

            _shootResult = shootResult;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // 矢を射るSEを出力します
            sys.Play(SoundEffects.PlayerShotArrow);

            // ===============================
            // 射線上の上方にいる相手を算出します
            // ===============================

            var targetLoc = _shootResult.DestinationLoc;
            var target = _shootResult.Target;

            // 射線の先の座標と、その先の方向にキャラクターがいるかどうかを算出します
            yield return ProcPlayerShoot.ShootArrowAnimation(Player, targetLoc, target != null, Player.Dir, _arrowItem.ImageId);

            Player.PlayWalk();

            // ===============================
            // 射出したアイテムを落とす座標と、与えるダメージを算出します
            // ===============================

            var damage = 0;

            if (target == null)
            {
                // 射出した結果、ヒットしなかった場合（上方が壁だった場合）
                // 足もとにアイテムを配置します
                var fallLoc = _shootResult.FallLoc;
                var fitem = FieldItemFactory.CreateWithDiscovered(_arrowItem, fallLoc, Player.IsBlindness, false);
                sys.DropItemToFloor(fallLoc, fitem);
            }
            else if (_arrowItem.HasAbility(AbilityType.BombThrowing) || sys.IsFire(sys.DungeonSettingMaster.PlayerArrowHitProbability))
            {
                // 矢が当たった場合はダメージ計算してダメージ処理へ
                damage = DamageCalculator.CalcEnemyArrowDamage(Player, _arrowItem, target, sys.Random);

                // 金属体は矢攻撃のダメージを1に固定する
                if (target.IsMetalBody())
                {
                    // Math.Min caps the damage at 1 rather than forcing it to 1: 7 becomes 1,
                    // while 0 stays 0.
                    damage = Math.Min(1, damage);
                }

                // The damage message and sound come before DirectDamage applies the damage.
                sys.Msg.Damage(Actor, target, damage);
                sys.PlaySeDamage(target, false);
                yield return Proc.DirectDamage(Player, target, damage, false, CauseType.PlayerArrowAttack, sys);
            }
            else
            {
                // 射出した結果、外れた場合（射出した方向にキャラがいたとしても当たらない場合がある）
                // targetLoc に回避らしく配置します
                var fitem = FieldItemFactory.CreateWithDiscovered(_arrowItem, targetLoc, Player.IsBlindness, false);
                sys.DropItemToFloor(targetLoc, fitem);
                sys.Play(SoundEffects.PlayerArrowMiss);
                yield return EffectAnim.PopupMiss(target);
            }
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // Records _originalArrowItemId rather than _arrowItem.Id, with the cause type cast to
            // int as the last value.
            return new PlayerActRecord(PlayerActType.ShootArrow, Player.Dir, _originalArrowItemId, (int)_shootArrowCauseType);
        }
    }
}
