using System.Collections;
using GeneratedCommon;

namespace InGame
{
    /// <summary>
    /// プレイヤーの停止アクション。
    /// </summary>
    public class ActPlayerStay : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">停止するプレイヤー。</param>
        public ActPlayerStay(Player player)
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
            // No animation or message. The action exists only to consume a turn and produce a Stay
            // record.
            yield break;
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            // Zero item id and zero extra value; only the current direction is kept.
            return new PlayerActRecord(PlayerActType.Stay, Player.Dir, 0, 0);
        }
    }
}
