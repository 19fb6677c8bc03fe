/*
 * Performs a swing by delegating all of its work to ProcPlayerSwing.Run. The act is excluded from
 * interruption save data and recorded as Swing with the current facing direction.
 */
using System.Collections;
using GeneratedCommon;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーのスウィングアクション（振る、ハンドAあたりを意識したアクション）。
    /// </summary>
    public class ActPlayerSwing : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerSwing(Player player)
            : base(player)
        {
        }

        /// <summary>
        /// この時点のアクションデータを記録対象とすべきか。
        /// </summary>
        public override bool ShouldSaveInterruptionData
        {
            // Returning false keeps this act's data out of interruption saves.
            get { return false; }
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            yield return ProcPlayerSwing.Run(Player, sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.Swing, Player.Dir, 0, 0);
        }
    }
}
