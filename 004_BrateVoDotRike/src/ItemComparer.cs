/*
 * Orders inventory items and lottery entries. ItemComparer first ranks each item by a sorting
 * bucket, which depends on whether the item's id is among the equipped ids. It then breaks ties
 * with the shared base comparison of category, Order and Name. ItemLotteryItemComparer uses the
 * same category buckets but sorts Order in descending order. The base class maps item categories
 * to buckets, and any category it does not list falls back to a weapon bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
	public class ItemComparer : ItemComparerBase, IComparer<Item> {
		
		int[] _equippedItemIds;
		
		
		public ItemComparer(int[] equippedItemIds)
		{
			_equippedItemIds = equippedItemIds;
		}
		
		/// <summary>
		/// An equipped item goes into an equipped bucket, so it ranks separately from unequipped
		/// items of the same category, as ordered by the ItemSortingOrder values.
		/// </summary>
		ItemSortingOrder GetSortingOrder(Item item)
		{
			if(_equippedItemIds.EmptyIfNull().Contains(item.Id))
			{
				return ConvertEquipmentSortingOrder(item.ItemMaster.Type);
			}
			else
			{
				return ConvertItemCategorySortingOrder(item.ItemMaster.Type);
			}
		}

		public int Compare(Item a, Item b) {
			var aSortingOrder = this.GetSortingOrder(a);
			var bSortingOrder = this.GetSortingOrder(b);
			// Equal buckets fall through to CompareItemMaster, which compares category again and
			// then Order ascending and Name.
			if (aSortingOrder != bSortingOrder) {
				return aSortingOrder.CompareTo(bSortingOrder);
			} else {
				return CompareItemMaster(a.ItemMaster, b.ItemMaster);
			}
		}
	}

	public class ItemLotteryItemComparer : ItemComparerBase, IComparer<ItemLotteryItem> {
		int CompareInternal(ItemMaster a, ItemMaster b)
		{
			var aSortingOrder = ConvertItemCategorySortingOrder(a.Type);
			var bSortingOrder = ConvertItemCategorySortingOrder(b.Type);

			if(aSortingOrder != bSortingOrder)
			{
				return aSortingOrder.CompareTo(bSortingOrder);
			}
			else if (a.Order != b.Order)
			{
				// Negated so that a higher Order sorts first: comparing Order 5 with 3 gives -1,
				// placing 5 ahead. This is the reverse of CompareItemMaster.
				return -a.Order.CompareTo(b.Order);
			}
			return a.Name.CompareTo(b.Name);
		}

		public int Compare(ItemLotteryItem a, ItemLotteryItem b) {
			return CompareInternal(a.ItemMaster, b.ItemMaster);
		}
	}

	public class ItemComparerBase {
		protected int CompareItemMaster(ItemMaster a, ItemMaster b)
		{
			var aSortingOrder = ConvertItemCategorySortingOrder(a.Type);
			var bSortingOrder = ConvertItemCategorySortingOrder(b.Type);
			
			if(aSortingOrder != bSortingOrder)
			{
				return aSortingOrder.CompareTo(bSortingOrder);
			}
			else if (a.Order != b.Order)
			{
				return a.Order.CompareTo(b.Order);
			}
			else
			{
				// String.CompareTo uses the current culture's comparison rules.
				return a.Name.CompareTo(b.Name);
			}
		}

		protected ItemSortingOrder ConvertItemCategorySortingOrder(ItemCategoryType categoryType)
		{
			switch(categoryType)
			{
				case ItemCategoryType.Weapon:
					return ItemSortingOrder.Weapon;
					
				case ItemCategoryType.Shield:
					return ItemSortingOrder.Shield;
					
				case ItemCategoryType.Accessory:
					return ItemSortingOrder.Accessory;
					
				case ItemCategoryType.Arrow:
					return ItemSortingOrder.Arrow;
					
				case ItemCategoryType.Food:
					return ItemSortingOrder.Food;
					
				case ItemCategoryType.Potion:
					return ItemSortingOrder.Potion;
					
				case ItemCategoryType.Magic:
					return ItemSortingOrder.Magic;
					
				case ItemCategoryType.Wand:
					return ItemSortingOrder.Wand;
					
				case ItemCategoryType.Gold:
					return ItemSortingOrder.Gold;
				
				default:
					break;
			}
			
			// Any category not listed above lands in the Weapon bucket and sorts among weapons.
			return ItemSortingOrder.Weapon;
		}
		
		protected ItemSortingOrder ConvertEquipmentSortingOrder(ItemCategoryType categoryType)
		{
			switch(categoryType)
			{
				case ItemCategoryType.Weapon:
					return ItemSortingOrder.EquippedWeapon;
					
				case ItemCategoryType.Shield:
					return ItemSortingOrder.EquippedShield;
					
				case ItemCategoryType.Accessory:
					return ItemSortingOrder.EquippedAccessory;
					
				case ItemCategoryType.Arrow:
					return ItemSortingOrder.EquippedArrow;
				
				default:
					break;
			}
			
			// Only the four listed categories have equipped buckets; an equipped item of any other
			// category ranks as an equipped weapon.
			return ItemSortingOrder.EquippedWeapon;
		}
	}
}
