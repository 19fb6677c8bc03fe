/*
 * Picks up the item at the player's feet. No Run is overridden here; the pick-up happens in
 * OnFinished through TakeFieldItem, after the base handler has run. The record carries no item id.
 */
using GeneratedCommon;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 足もとアイテムを拾うアクション。
    /// </summary>
    public class ActPlayerTakeFootItem : ActPlayerBase
    {
        /// <summary>
        /// 足もとのアイテム。
        /// </summary>
        private FieldItemContentModel _fieldItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="fieldItem">足もとのアイテム。</param>
        public ActPlayerTakeFootItem(Player player, FieldItemContentModel fieldItem)
            : base(player)
        {
            _fieldItem = fieldItem;
        }

        /// <summary>
        /// このアクションが終了した時のハンドラ。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        public override void OnFinished(MainSystem sys)
        {
            // The base handler runs first, then the field item is taken.
            base.OnFinished(sys);

            TakeFieldItem(_fieldItem, sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // Direction is read when the record is built; both numeric values are 0.
            return new PlayerActRecord(PlayerActType.TakeFootItem, Player.Dir, 0, 0);
        }
    }
}
