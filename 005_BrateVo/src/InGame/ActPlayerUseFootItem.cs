/*
 * Uses the item lying at the player's feet through the base class's shared item-use logic. Run
 * hides the floor model and removes it from the field, then returns UseItemInternal with the item,
 * a flag forcing the player to face front, and the target item. Escape information comes straight
 * from the floor item, and the record is built by CreatePlayerUseItemActRecord.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// 足もとアイテム使用アクション。
    /// </summary>
    public class ActPlayerUseFootItem : ActPlayerUseItemBase
    {
        /// <summary>
        /// 足もとアイテム。
        /// </summary>
        private FieldItemContentModel _fieldItem;

        /// <summary>
        /// 正面向きを強制するかどうか。
        /// </summary>
        private bool _isForceTurnAroundFront;

        /// <summary>
        /// 対象アイテム。
        /// </summary>
        private DungeonItem _targetItem;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        /// <param name="fieldItem">足もとアイテム。</param>
        /// <param name="targetItem">対象アイテム。</param>
        public ActPlayerUseFootItem(Player player, FieldItemContentModel fieldItem, DungeonItem targetItem)
            : base(player)
        {
            _fieldItem = fieldItem;
            // Set only for items with the ArrowThrow skill, and fixed at construction.
            _isForceTurnAroundFront = fieldItem.Item.HasSkill(SkillType.ArrowThrow);
            _targetItem = targetItem;
        }

        /// <summary>
        /// 脱出スキルなら真。
        /// </summary>
        public override bool IsEscape
        {
            // Read from the floor item on each access, so the act itself stores no escape state.
            get { return _fieldItem.Item.IsEscape; }
        }

        /// <summary>
        /// 脱出スキルの場合の脱出タイプ。
        /// </summary>
        public override SkillEscapeDungeonType EscapeType
        {
            get { return _fieldItem.Item.EscapeType; }
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            _fieldItem.Visible = false;
            sys.RemoveFieldItem(_fieldItem);
            // Run has no yield, so hiding and removal happen as soon as Run is called, before the
            // returned enumerator is advanced.
            return UseItemInternal(_fieldItem.Item, _isForceTurnAroundFront, _targetItem, sys);
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return CreatePlayerUseItemActRecord(_fieldItem.Item, _targetItem, true);
        }
    }
}
