/*
 * Applies one tick of persistent poison to the player. The damage is fixed at construction from
 * the player's HP and protection status. Run starts a damage popup in parallel, plays the sound,
 * shows the message, then subtracts the HP with a poison cause. The act is discarded from the
 * player record.
 */
using System;
using System.Collections;
using System.Linq;
using BrateVo.DotRike;
using UnityEngine;
using ResourceModel = BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// プレイヤーの持続ダメージアクション。
    /// </summary>
    public class ActPlayerPersistentPoison : ActPlayerBase
    {
        /// <summary>
        /// 受けるダメージ量。
        /// </summary>
        private int _damage;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="damage">受けるダメージ量。</param>
        public ActPlayerPersistentPoison(Player player, int damage)
            : base(player)
        {
            // Clamped to 0 through Hp - 1, and 0 under FiftyPercentHpProtection: Hp 5 with damage
            // 10 gives min(4, 10) = 4, Hp 1 gives 0, and a negative damage becomes 0. HP is read
            // here, not in Run.
            _damage = player.IsStatus(StatusType.FiftyPercentHpProtection) ? 0 : Math.Max(0, Math.Min(player.Hp - 1, damage));
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // Started with StartCoroutine rather than yielded, so the popup runs alongside the
            // rest of Run; the popup and the message both show _damage before DamageHp applies it.
            sys.StartCoroutine(EffectAnim.PopupDamageValue(Player, _damage, false, sys));
            sys.Play(ResourceModel.SoundEffects.EffectPersistentPoisonDamage);
            sys.Msg.PersistentPoison(Player, _damage);
            var cause = new DamageCause(CauseType.Poison, string.Empty);
            Player.DamageHp(_damage, cause, sys.Random);
            yield break;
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
