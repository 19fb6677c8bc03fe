using System.Collections;

namespace InGame
{
    /// <summary>
    /// プレイヤーの足踏みアクション。
    /// </summary>
    public class ActPlayerStepping : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">行動するプレイヤー。</param>
        public ActPlayerStepping(Player player)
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
            // A stepping motion in the current direction; the player's position is unchanged.
            Player.PlayStepping(Player.Dir);
            yield break;
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            // Recorded as Stepping with the current direction and no item.
            return new PlayerActRecord(PlayerActType.Stepping, Player.Dir, 0, 0);
        }
    }
}
