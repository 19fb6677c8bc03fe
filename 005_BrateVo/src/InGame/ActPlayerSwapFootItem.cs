/*
 * Exchanges one inventory item for the item lying at the player's feet. Run looks the inventory
 * item up by id and refuses when it is cursed and equipped. Otherwise it removes that item, adds
 * the floor item to the inventory, and replaces the floor model with a new discovered field item
 * at Player.Loc built from the old inventory item. It then announces the swap and waits. The
 * record stores only the inventory item id.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using TermDefinition = BrateVo.DotRike.TermDefinition;

namespace InGame
{
    /// <summary>
    /// 足もとアイテムと持ち物アイテムのスワップアクション。
    /// </summary>
    public class ActPlayerSwapFootItem : ActPlayerBase
    {
        /// <summary>
        /// 交換元となる持ち物アイテムのID。
        /// </summary>
        private int _baggageItemId;

        /// <summary>
        /// 足もとのアイテム。
        /// </summary>
        private FieldItemContentModel _fieldItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="baggageItemId">持ち物アイテムのID。</param>
        /// <param name="fieldItem">足もとのアイテム。</param>
        public ActPlayerSwapFootItem(Player player, int baggageItemId, FieldItemContentModel fieldItem)
            : base(player)
        {
            _baggageItemId = baggageItemId;
            _fieldItem = fieldItem;
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // Looked up by id when Run starts, not at construction, so whatever item holds that id
            // at that moment is used.
            var baggageItem = Player.GetItem(_baggageItemId);
            if (baggageItem.IsCursed && Player.IsEquipItem(baggageItem))
            {
                sys.Play(SoundEffects.PlayerEquipmentCursed);
                sys.Msg.CursedEquipmentItemAction();
                yield return new WaitForSeconds(0.7f);
                yield break;
            }

            // 所持アイテムと足もとアイテムをスワップします
            Player.RemoveItem(baggageItem);
            sys.AddPlayerItem(_fieldItem.Item);

            // 元ベースアイテムをフィールドに配置
            var fieldItem = FieldItemFactory.CreateWithDiscovered(baggageItem, Player.Loc, Player.IsBlindness, true);
            // The new floor model is added only after the old one is removed.
            sys.RemoveFieldItem(_fieldItem);
            sys.AddFieldItem(fieldItem);

            // The first placeholder gets the picked-up item's name and the second the dropped
            // item's name.
            var message = string.Format(TermDefinition.DungeonPage.ActPlayerSwapFootItemFormat, _fieldItem.Item.DisplayName, baggageItem.DisplayName);
            sys.Message(message);

            yield return new WaitForSeconds(0.5f);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.SwapFootItem, Player.Dir, _baggageItemId, 0);
        }
    }
}
