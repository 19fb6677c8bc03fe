/*
 * Throws an item from the player's inventory through the base class's throw logic. Whether the
 * item is a cursed equipped piece is fixed at construction. In that case Run only plays the cursed
 * sound and message and waits, and OnFinished leaves the inventory alone. Otherwise the item is
 * thrown and removed from the inventory in OnFinished. The record stores the item id.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーの投げアイテムアクション。
    /// </summary>
    public class ActPlayerThrowItem : ActPlayerThrowItemBase
    {
        /// <summary>
        /// Captured once in the constructor, so later equip changes do not alter how Run and
        /// OnFinished treat this act.
        /// </summary>
        private readonly bool _isCursedEquipmentItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="item">所持投げアイテム。</param>
        public ActPlayerThrowItem(Player player, DungeonItem item, FindFrontResult findResult)
            : base(player, item, findResult)
        {
            // 呪われた装備品の場合は特別な処理を行います
            _isCursedEquipmentItem = item.IsCursed && Player.IsEquipItem(item);
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // 呪われた装備品の場合は、何もせず、メッセージを表示して終了
            if (_isCursedEquipmentItem)
            {
                sys.Play(SoundEffects.PlayerEquipmentCursed);
                sys.Msg.CursedEquipmentItemAction();
                yield return new WaitForSeconds(0.7f);
                yield break;
            }

            yield return ThrowItemInternal(sys);
        }

        /// <summary>
        /// このアクションが終了した時のハンドラ。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        public override void OnFinished(MainSystem sys)
        {
            // 呪われた装備品の場合を除いて、リストから消す
            if (!_isCursedEquipmentItem)
            {
                // Removal happens at the end of the act, before base.OnFinished, so the item is
                // still in the inventory list during the throw.
                Player.RemoveItem(Item);
            }

            base.OnFinished(sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.ThrowOwnItem, Player.Dir, Item.Id, 0);
        }
    }
}
