/*
 * Represents a turn in which the player tries to step in a direction but stays in place. Run plays
 * the empty-action sound, plays the walk motion toward the attempted direction, then shows the
 * shadowbind message with the player's name and waits on it. Nothing in Run changes the player's
 * location. The record keeps the attempted direction, with both numeric values 0.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using TermDefinition = BrateVo.DotRike.TermDefinition;

namespace InGame
{
    /// <summary>
    /// 影縛りにより、歩いた痕跡を残しつつ、移動できないアクション。
    /// </summary>
    public class ActPlayerMoveButShadowbind : ActPlayerBase
    {
        /// <summary>
        /// 移動試行向き。
        /// </summary>
        private Dir _moveDir;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="moveDir">移動試行向き。</param>
        public ActPlayerMoveButShadowbind(Player player, Dir moveDir)
            : base(player)
        {
            _moveDir = moveDir;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            sys.Play(ResourceModel.SoundEffects.EffectEmptyAction);

            // The walk motion uses _moveDir, the attempted direction, rather than Player.Dir; the
            // false argument is passed as is.
            Player.PlayWalk(_moveDir, false);

            yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.PlayerMoveButShadowbind, Player.Name));
        }

        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.MoveButShadowbind, _moveDir, 0, 0);
        }
    }
}
