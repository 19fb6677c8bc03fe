/*
 * Looks up an inventory item by a typed Id by turning the id's int value into an Identity.
 */
using WelneLio.Inventories;

namespace GeneratedCommon.CommonTypes
{
	public static class InventoryExtensions
	{
		public static T GetItem<T>(this IInventory<T> inventory, Id<T> id) where T : IIdentifiable
		{
			return inventory.GetItem(new Identity(id.Value));
		}
	}
}
