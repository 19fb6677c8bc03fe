/*
 * Shared use sequence for item acts. UseItemInternal posts the use message, plays a sound for the
 * item category, clears the player's sealing for that item type, runs the category animation, adds
 * satiety for potions, reveals unidentified potions and scrolls, and then applies the item with or
 * without a target item. CreatePlayerUseItemActRecord encodes the act depending on whether there
 * is a target and whether the item is the foot item.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	public abstract class ActPlayerUseItemBase : ActPlayerBase
	{
		protected ActPlayerUseItemBase(Player player)
			: base(player)
		{
		}

		protected IEnumerator Anim_UseItem(DungeonItem item, bool isForceTurnAroundFront)
		{
			// Forcing front overrides the player's current facing for the animation only.
			Dir forceDir = isForceTurnAroundFront ? Dir.Front : Player.Dir;

			switch (item.Type)
			{
				case ItemCategoryType.Potion:
					// A MeltingPotion drink tells ActionDrink not to restore equipment.
					bool dontRestoreEquipment = (item.SkillId == SkillType.MeltingPotion);
					yield return Player.ActionDrink(forceDir, dontRestoreEquipment);
					break;
				case ItemCategoryType.Plant:
					yield return Player.ActionEat(forceDir);
					break;
				case ItemCategoryType.Scroll:
					yield return Player.ActionRead(forceDir);
					break;
				case ItemCategoryType.CrystalOfEnemy:
					yield return ActionUseEnemyCrystal(item);
					break;

				// These categories have no use animation, so the coroutine ends at once.
				case ItemCategoryType.Clicker:
				case ItemCategoryType.Coin:
				case ItemCategoryType.MedalBronze:
				case ItemCategoryType.MedalSilver:
				case ItemCategoryType.MedalGold:
				case ItemCategoryType.PotionSet:
				case ItemCategoryType.Wand:
				case ItemCategoryType.WandThrowing:
				case ItemCategoryType.Furniture:
					break;
			}
		}

		private IEnumerator ActionUseEnemyCrystal(DungeonItem item)
		{
			var isHideWeaponTrail = false;
			switch (item.SkillId)
			{
				// These two crystal skills hide the weapon trail during the crystal animation.
				case SkillType.RantouNoSekiei:
				case SkillType.TennenNoKaisyo:
					isHideWeaponTrail = true;
					break;
			}

			Player.DeactivateStatusIcon();

			// The item's Value is passed on as the enemy image id.
			var enemyImageId = item.Value;
			yield return Player.EnemyCrystal(enemyImageId, Player.Dir, Player.ActualPosition, isHideWeaponTrail);

			Player.ActivateStatusIcon();
		}

		protected IEnumerator UseItemInternal(
			DungeonItem item, bool isForceTurnAroundFront, DungeonItem targetItem, MainSystem sys)
		{
			sys.Msg.UseItem(item);

			switch (item.Type)
			{
				case ItemCategoryType.Potion:
					sys.Play(SoundEffects.PlayerSwallowing);
					break;
				case ItemCategoryType.Scroll:
					sys.Play(SoundEffects.PlayerMagic);
					break;
				case ItemCategoryType.Plant:
					sys.Play(SoundEffects.PlayerEating);
					break;
				case ItemCategoryType.CrystalOfEnemy:
					sys.Play(SoundEffects.CrystalInvoke);
					break;
			}

			Player.ClearSealing(item.Type.ToSealType());

			// Animation.
			yield return Anim_UseItem(item, isForceTurnAroundFront);

			if (item.IsPotion)
				Player.IncreaseSatiety(sys.DungeonSettingMaster.PlayerSatietyIncreaseValueByPotion);

			// Identify.
			if (item.Type == ItemCategoryType.Potion || item.Type == ItemCategoryType.Scroll)
			{
				if (item.IsUnidentified)
				{
					RevealUnidentifiedItem(item, ItemIdentificationState.Unknown, null, sys);
					// Short pause after the reveal, before the item's effect is applied.
					yield return new WaitForSeconds(0.45f);
				}
			}

			if (targetItem != null)
				yield return item.Use(Actor, targetItem, sys);
			else
				yield return item.Use(Actor, sys);
		}


		protected PlayerActRecord CreatePlayerUseItemActRecord(DungeonItem item, DungeonItem targetItem, bool isFootItem)
		{
			// There are four record kinds: foot or own item, each with or without a target. The
			// target id is included whenever there is a target.
			if (targetItem == null)
			{
				if (isFootItem)
					return new PlayerActRecord(PlayerActType.UseFootItem, Player.Dir);
				else
					return new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, item.Id);
			}

			if (isFootItem)
				return new PlayerActRecord(PlayerActType.ApplyOwnItemByFootItem, Player.Dir, targetItem.Id);
			else
				return new PlayerActRecord(PlayerActType.ApplyOwnItemByOwnItem, Player.Dir, item.Id, targetItem.Id);
		}
	}
}
