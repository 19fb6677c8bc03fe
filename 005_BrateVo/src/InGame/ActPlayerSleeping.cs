/*
 * Spends the player's turn asleep: Run shows the sleeping message with the player's name and waits
 * half a second. The act is recorded as Sleep with the current facing direction.
 */
using System.Collections;
using GeneratedCommon;
using UnityEngine;
using TermDefinition = BrateVo.DotRike.TermDefinition;

namespace InGame
{
    /// <summary>
    /// プレイヤーの睡眠アクション。
    /// </summary>
    public class ActPlayerSleeping : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">睡眠中のプレイヤー。</param>
        public ActPlayerSleeping(Player player)
            : base(player)
        {
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerSleepingFormat, Player.Name));
            // The half-second wait is the only delay; nothing else happens in this act while the
            // player sleeps.
            yield return new WaitForSeconds(0.5f);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.Sleep, Player.Dir, 0, 0);
        }
    }
}
