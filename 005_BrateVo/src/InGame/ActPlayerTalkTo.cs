using System.Collections;
using GeneratedCommon;

namespace InGame
{
    /// <summary>
    /// プレイヤーの会話発生アクション。
    /// </summary>
    public class ActPlayerTalkTo : ActPlayerBase
    {
        /// <summary>
        /// 会話相手。
        /// </summary>
        private Enemy _enemy;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerTalkTo(Player player, Enemy enemy)
            : base(player)
        {
            _enemy = enemy;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // 会話開始
            _enemy.TurnAround(Player);
            // Turning first and then replaying the walk motion makes the enemy visibly face the
            // player.
            _enemy.PlayWalk();

            // A plain message only; no dialog or wait follows.
            sys.Message(_enemy.Name + " との会話");
            yield break;
        }
    }
}
