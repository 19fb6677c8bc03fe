/*
 * Player act for using an item from the player's own inventory, optionally on a target item; Run
 * plays the shared use sequence and OnFinished then removes the item.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	public class ActPlayerUseItem : ActPlayerUseItemBase
	{
		private DungeonItem _item;
		private bool _isForceTurnAroundFront;
		private DungeonItem _targetItem;

		public ActPlayerUseItem(Player player, DungeonItem item, DungeonItem targetItem)
			: base(player)
		{
			_item = item;
			// Decided once at construction: items with the TemporaryMaskMap skill make the player
			// face front for the use animation.
			_isForceTurnAroundFront = item.HasSkill(SkillType.TemporaryMaskMap);
			_targetItem = targetItem;
		}

		public override bool IsEscape
		{
			get { return _item.IsEscape; }
		}

		public override SkillEscapeDungeonType EscapeType
		{
			get { return _item.EscapeType; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			return UseItemInternal(_item, _isForceTurnAroundFront, _targetItem, sys);
		}

		public override void OnFinished(MainSystem sys)
		{
			Player.RemoveItem(_item);
			base.OnFinished(sys);
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			return CreatePlayerUseItemActRecord(_item, _targetItem, false);
		}
	}
}
