/*
 * Uses a wand lying at the player's feet through the base class's shared wand logic. The floor
 * model stays on the field: Run hides it only if it was visible, and the callback passed to
 * UseWandInternal shows it again under the same condition. The record is UseFootItem with no item
 * id.
 */
using System;
using System.Collections;
using GeneratedCommon;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 足もとワンド使用アクション。
    /// </summary>
    public class ActPlayerUseFootWand : ActPlayerUseWandBase
    {
        /// <summary>
        /// 足もとのワンド。
        /// </summary>
        private FieldItemContentModel _fieldItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="fieldItem">足もとのワンド。</param>
        public ActPlayerUseFootWand(Player player, FieldItemContentModel fieldItem, FindFrontResult findResult)
            : base(player, fieldItem.Item, findResult)
        {
            _fieldItem = fieldItem;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // Visibility is captured before hiding, so a model that was already hidden is never
            // made visible by the callback.
            var visible = _fieldItem.Visible;
            // FieldItem を見えない状態にします
            if (visible)
            {
                _fieldItem.Visible = false;
            }

            Action onWaveAnimationFinished = () =>
            {
                if (visible)
                {
                    _fieldItem.Visible = true;
                }
            };

            // When the callback runs is decided by UseWandInternal.
            yield return UseWandInternal(onWaveAnimationFinished, sys);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.UseFootItem, Player.Dir, 0, 0);
        }
    }
}
