/*
 * Throws the item lying at the player's feet, using the base class's shared throw logic with the
 * floor item's Item as the thrown item. Run takes the model off the field and then returns the
 * base throw routine.
 */
using System.Collections;
using GeneratedCommon;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// プレイヤーの投げアイテムアクション。
    /// </summary>
    public class ActPlayerThrowFootItem : ActPlayerThrowItemBase
    {
        private FieldItemContentModel _fieldItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="fieldItem">足もと投げアイテム。</param>
        public ActPlayerThrowFootItem(Player player, FieldItemContentModel fieldItem, FindFrontResult findResult)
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
            sys.RemoveFieldItem(_fieldItem);
            // Run contains no yield, so RemoveFieldItem executes as soon as Run is called, and the
            // enumerator returned is ThrowItemInternal's own.
            return ThrowItemInternal(sys);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return new PlayerActRecord(PlayerActType.ThrowFootItem, Player.Dir, 0, 0);
        }
    }
}
