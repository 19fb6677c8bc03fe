/*
 * Keeps a holder of containers, keyed by each item's integer id, in step with an inventory. The
 * constructor subscribes to the inventory's change stream and then binds any items already
 * present. Binding an item creates its container, fills it through the update callback with a null
 * property name and stores it. For items that raise PropertyChanged, it also hooks a handler that
 * refills the container with the changed property's name. The handler removers in _disposers share
 * keys with the holder, and Add, Refresh and Remove change the two together.
 */
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace WelneLio.Inventories.Bindings
{
    public class DataBinder<Item, ItemContainer> : IDisposable where Item : IIdentifiable
    {
        private INotifyItemChangedInventory<Item> _items;
        private IItemsHolder<ItemContainer> _itemsHolder;

        private CreateFunc<Item, ItemContainer> _create;
        private UpdateAction<Item, ItemContainer> _update;
        private Action _begin;
        private Action _end;

        private IDisposable _subscription;
        /// <summary>
        /// An entry is null for items that do not implement INotifyPropertyChanged, which is why
        /// every call goes through ?.Invoke.
        /// </summary>
        private Dictionary<int, Action> _disposers = new Dictionary<int, Action>();

        public DataBinder(
            INotifyItemChangedInventory<Item> items,
            IItemsHolder<ItemContainer> itemsHolder,
            CreateFunc<Item, ItemContainer> create,
            UpdateAction<Item, ItemContainer> update,
            Action beginUpdate,
            Action endUpdate)
        {
            _items = items;
            _itemsHolder = itemsHolder;
            _create = create;
            _update = update;
            _begin = beginUpdate;
            _end = endUpdate;

            _subscription = items.Changed.Subscribe(OnInventoryChanged);

            // An empty inventory leaves the holder untouched at construction.
            if (items.Items.Any())
            {
                Reset(items.Items, null);
            }
        }

        private void OnInventoryChanged(IInventoryItemChangedArg<Item> args)
        {
            switch (args.Action)
            {
                case InventoryItemChangedAction.Add:
                    Add(args.Item);
                    break;
                case InventoryItemChangedAction.Remove:
                    // A remove event may carry only an id, so the id field wins and the item is
                    // only consulted when the id holds no value.
                    Remove(args.Id.HasValue ? args.Id : args.Item.Id);
                    break;
                case InventoryItemChangedAction.Update:
                    Refresh(args.Item);
                    break;
                case InventoryItemChangedAction.Reset:
                    // Old items are reduced to integer ids because Remove works by key.
                    Reset(args.NewItems, args.OldItems.Select(x => x.Id.AsInt()));
                    // The ids the reset keeps may come with new item objects.
                    foreach (var kept in args.AllItems?.Where(x => args.GetNewItem(x.Id) == null) ?? Enumerable.Empty<Item>())
                        Refresh(kept);
                    break;
            }
        }

        private void Add(Item item)
        {            
            var obj = _create(item);
            Add(item, obj);
        }

        private void Add(Item item, ItemContainer container)
        {
            // A null property name asks the update callback to fill the whole container before the
            // holder sees it.
            _update(item, null, container);
            _itemsHolder.Add(item.Id.AsInt(), container);

            var dispose = SubscribePropertyChanged(item, container);
            // Dictionary.Add throws on a duplicate key, so an id that is already bound cannot be
            // added again.
            _disposers.Add(item.Id.AsInt(), dispose);
        }

        /// <summary>
        /// Fills the container held under the item's id again and moves its property handler to
        /// this item, which may be a new object for the same id.
        /// </summary>
        private void Refresh(Item item)
        {
            int key = item.Id.AsInt();
            _update(item, null, _itemsHolder[key]);
            // The old handler may be attached to a different object with the same id, so it is
            // detached before a handler is hooked to this item.
            _disposers[key]?.Invoke();
            _disposers[key] = SubscribePropertyChanged(item, _itemsHolder[key]);
        }

        private Action SubscribePropertyChanged(Item item, ItemContainer container)
        {
            Action dispose = null;

            if (item is INotifyPropertyChanged publisher)
            {
                var handler = new PropertyChangedEventHandler((sender, arg) =>
                {
                    // Uses the sender rather than the captured item, and always updates the
                    // container this handler was created for.
                    var updated = (Item)sender;

                    _update(updated, arg.PropertyName, container);
                });
                publisher.PropertyChanged += handler;

                dispose = () => publisher.PropertyChanged -= handler;
            }

            return dispose;
        }

        private void Remove(Identity id)
        {
            int key = id.AsInt();
            var container = _itemsHolder[key];
            // A disposable container is disposed before it leaves the holder.
            if (container is IDisposable dtx)
                dtx.Dispose();

            _itemsHolder.Remove(key);

            // The indexer throws when the id was never bound.
            _disposers[key]?.Invoke();
            _disposers.Remove(key);
        }

        private void Reset(IEnumerable<Item> addedItems, IEnumerable<int> removedIds)
        {
            if(addedItems != null)
            {
                // New items are bound before old ids are unbound.
                foreach(var added in addedItems)
                    Add(added);
            }

            if(removedIds != null)
            {
                foreach(var removedId in removedIds)
                    Remove(removedId.ToIdentity());
            }
        }

        public void Dispose()
        {
            // Property handlers are detached first, then the inventory subscription, so neither
            // source calls back into the containers before the holder is disposed.
            foreach (var dispose in _disposers.Values)
                dispose?.Invoke();

            _subscription.Dispose();

            if (_itemsHolder is IDisposable it)
                it.Dispose();
        }
    }
}
