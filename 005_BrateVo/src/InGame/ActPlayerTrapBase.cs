/*
 * Base for player acts tied to a field trap: it requires a non-null trap, exposes it to
 * subclasses, and reports an act count of 0.
 */
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーのトラップ設置アクションの基底。
    /// </summary>
    public abstract class ActPlayerTrapBase : ActPlayerBase
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerTrapBase(Player player, FieldTrap fieldTrap)
            : base(player)
        {
            Assert.IsNotNull(fieldTrap);
            FieldTrap = fieldTrap;
        }

        /// <summary>
        /// フィールド上に存在するトラップ。
        /// </summary>
        public FieldTrap FieldTrap { get; private set; }

        /// <summary>
        /// 実行するアクションに割り当てたい手数。
        /// </summary>
        public override int ConsumptionActCount
        {
            // Zero, so acts derived from this base are assigned no act count of their own.
            get { return 0; }
        }
    }
}
