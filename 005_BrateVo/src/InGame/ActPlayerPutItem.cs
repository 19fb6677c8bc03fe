/*
 * Moves an owned item from the player's inventory onto the floor at the player's location. The
 * constructor asserts ownership. Run refuses when the item is a cursed piece the player has
 * equipped. Otherwise it removes the item, spawns a discovered field item at Player.Loc, reports
 * the put and pauses briefly. The record stores the item id.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using TermDefinition = BrateVo.DotRike.TermDefinition;

namespace InGame
{
    /// <summary>
    /// プレイヤーのアイテム置きアクション。
    /// </summary>
    public class ActPlayerPutItem : ActPlayerBase
    {
        /// <summary>
        /// アイテム。
        /// </summary>
        private DungeonItem _item;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="item">アイテム。</param>
        public ActPlayerPutItem(Player player, DungeonItem item)
            : base(player)
        {
            Assert.IsTrue(player.IsOwnItem(item));
            _item = item;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // 呪われた装備品を置こうとした場合は特別な処理を行います
            if (_item.IsCursed && Player.IsEquipItem(_item))
            {
                sys.Play(SoundEffects.PlayerEquipmentCursed);
                sys.Msg.CursedEquipmentItemAction();
                // The cursed branch ends after the wait without touching the inventory or the
                // field.
                yield return new WaitForSeconds(0.7f);
                yield break;
            }

            // プレイヤーが所持しているアイテムから除去します
            var item = Player.RemoveItem(_item);

            // フィールド上にアイテムを配置します
            var fieldItem = FieldItemFactory.CreateWithDiscovered(item, Player.Loc, Player.IsBlindness, true);
            sys.AddFieldItem(fieldItem);

            // なにか置いたことをメッセージで伝えます
            sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerPutItemFormat, MessageManager.MessageItemName(_item)));

            // 若干の Wait を挿入します
            yield return new WaitForSeconds(0.3f);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            // Player.Dir is read when the record is built, not when the act ran.
            return new PlayerActRecord(PlayerActType.PutOwnItem, Player.Dir, _item.Id, 0);
        }
    }
}
