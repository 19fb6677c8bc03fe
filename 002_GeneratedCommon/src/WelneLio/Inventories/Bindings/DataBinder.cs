/*
 * Builds DataBinder instances from an observable inventory and a holder of containers, differing
 * only in how containers are created and refreshed. The overloads without an update delegate
 * supply a default that forwards each item change to the container's own InvalidateData.
 */
using System;

namespace WelneLio.Inventories.Bindings
{
    public class DataBinder
    {
        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            INotifyItemChangedInventory<Item> items, IItemsHolder<ItemContainer> itemsHolder, CreateFunc<Item, ItemContainer> create, UpdateAction<Item, ItemContainer> update,
            Action beginUpdate = null, Action endUpdate = null)
                    where Item : IIdentifiable
            => new DataBinder<Item, ItemContainer>(items, itemsHolder, create, update, beginUpdate, endUpdate);

        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            INotifyItemChangedInventory<Item> items, IItemsHolder<ItemContainer> itemsHolder, CreateFunc<Item, ItemContainer> create,
            Action beginUpdate = null, Action endUpdate = null)
                    where Item : IIdentifiable
        {
            // Containers implementing the typed interface are checked first, then the untyped one;
            // a container implementing neither is left untouched on updates.
            UpdateAction<Item, ItemContainer> update = (newItem, prop, target) =>
            {
                if (target is IItemContainer<Item>)
                {
                    var c = (IItemContainer<Item>)target;
                    c.InvalidateData(newItem, prop);
                }
                else if (target is IItemContainer)
                {
                    var c = (IItemContainer)target;
                    c.InvalidateData(newItem, prop);
                }
            };
            return new DataBinder<Item, ItemContainer>(items, itemsHolder, create, update, beginUpdate, endUpdate);
        }

        /// <summary>
        /// Each container is made with its parameterless constructor, whatever the item; the null
        /// casts pick the overload that installs the default update and no begin or end hooks.
        /// </summary>
        public static DataBinder<Item, ItemContainer> New<Item, ItemContainer>(
            INotifyItemChangedInventory<Item> items, IItemsHolder<ItemContainer> list)
            where Item : IIdentifiable where ItemContainer : new()
            => New<Item, ItemContainer>(items, list, _ => new ItemContainer(), (Action)null, (Action)null);

    }
}
