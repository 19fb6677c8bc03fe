/*
 * Shows a message passed in by the caller and holds the turn for one and a half seconds; the act
 * is discarded from the player record.
 */
using System.Collections;
using GeneratedCommon;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーの文言アクション。
    /// </summary>
    public class ActPlayerSystemMessage : ActPlayerBase
    {
        /// <summary>
        /// Raw text; Run wraps it with MessageManager.MessageSystem before display.
        /// </summary>
        private string _message;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerSystemMessage(Player player, string message)
            : base(player)
        {
            _message = message;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // メッセージ表示
            sys.Message(MessageManager.MessageSystem(_message));
            // The 1.5 second wait is the only delay; nothing else runs in this act.
            yield return new WaitForSeconds(1.5f);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
