/*
 * Arrow trap: finds the wall to the right of the character who triggered it and fires an arrow
 * from that wall back across. The arrow either damages the first character found on that line or
 * drops an item where it lands.
 */
using WelneLio.Audio;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// トラップアロー
    /// </summary>
    public class SkillTrapArrow : SkillBase
    {
        public SkillTrapArrow(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// 必中
        /// </summary>
        private bool IsAlwaysHit
        {
            get
            {
                return Value4 == 1;
            }
        }

        /// <summary>
        /// 壁座標検索
        /// </summary>
        private Loc FindWallLoc(Loc src, Dir dir, Floor floor)
        {
            // Walks from src, counting src itself, one cell at a time in dir until a wall cell is
            // found, and returns that wall cell.
            var search = src;
            while (true)
            {
                // 壁の座標
                if (floor.IsWallCell(search))
                {
                    break;
                }

                search = search.Forward(dir);
            }
            return search;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // 「右」を基準として壁の座標を検索
            var right = sender.Dir.Right();
            var wallLoc = FindWallLoc(sender.Loc, right, sys.Floor);

            // 「直進」を基準に矢の対象検索を行う
            var arrowDir = right.Opposite();
            // The search starts at the wall and runs toward the sender's left with no range limit.
            var findResult = sys.FindFrontCharacter(wallLoc, arrowDir, int.MaxValue);

            // 矢は必ずプレイヤーを含む空間を通過するため、
            // Targetはかならずnoneでない。
            // もし何も見つからなければ、範囲スキルとかの誤設定が考えられる。
            Assert.IsNotNull(findResult.Target);

            // 矢を射る
            var positionOffset = Config.GetCharacterStandPositionOffset();
            var src = wallLoc.ToPosition() + positionOffset;

            var dst = findResult.DestinationLoc.ToPosition() + positionOffset;

            sys.Play(SoundEffects.EnemyShotArrow);

            // Src位置を画面内に補正する
            src = Utils.ClampInScreen(dst, src);

            // The start point was just clamped into the screen relative to dst, so a flight from a
            // distant wall stays visible.
            yield return CAction.ShootArrow(src, dst, arrowDir, 1);

            // ダメージを与える
            if (IsAlwaysHit || sys.IsFire(sys.DungeonSettingMaster.TrapArrowHitProbability))
            {
                // Value4 equal to 1 always hits; otherwise the dungeon's trap arrow hit
                // probability decides. A hit deals random damage between Value1 and Value2.
                sys.PlaySeDamage(findResult.Target);

                var damage = RandomRangeDamage(Value1, Value2, sys.Random);
                yield return DamageFixed(findResult.Target, damage, sender, sys);
            }
            else
            {
                // ハズレ
                // 地面にアイテムをドロップする
                sys.DropItemToFloor(Value3, 1, findResult.DestinationLoc);

                // On a miss, Value3 and a count of 1 are passed to the floor drop at the landing
                // cell before the miss popup.
                yield return EffectAnim.PopupMiss(findResult.Target);
            }
        }
    }
}
