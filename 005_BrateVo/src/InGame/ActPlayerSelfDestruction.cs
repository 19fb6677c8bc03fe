/*
 * Detonates the player's pending self-destruction. The constructor requires a SelfDestruction
 * status on its last remaining turn and copies one value from it. Run removes the status and then
 * uses a newly built SelfDestruction skill, owned as a player self-destruction, whose only value
 * is that copied number. The act is discarded from the player record.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// プレイヤー自爆アクション。
    /// </summary>
    public class ActPlayerSelfDestruction : ActPlayerBase
    {
        /// <summary>
        /// プレイヤー自爆ダメージ種別のマスタ値。
        /// </summary>
        private int _playerBlastDamageTypeMasterValue;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerSelfDestruction(Player player)
            : base(player)
        {
            var status = player.TryGetStatusOne(StatusType.SelfDestruction);
            Assert.IsNotNull(status);
            Assert.IsTrue(status.RemainingTurns == 1);

            // Captured here because Run removes the status before the skill is built.
            _playerBlastDamageTypeMasterValue = status.SafeGetValue(1, 0);
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // Removed before Use, so the status is already gone while the blast resolves.
            Player.RemoveStatus(StatusType.SelfDestruction);
            var owner = new SkillOwner(SkillOwnerType.PlayerSelfDestruction, SkillType.SelfDestruction);
            var s = new SkillSelfDestruction(new Skill(SkillType.SelfDestruction, new int[] { _playerBlastDamageTypeMasterValue }), owner);

            yield return s.Use(Player, sys);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
