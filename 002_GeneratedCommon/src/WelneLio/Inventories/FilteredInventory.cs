/*
 * Presents a read-only view of another notifying inventory that holds only the items passing a
 * predicate. It stores no items of its own. Keys, Items, GetItem and GetItems filter the source
 * again on every call. Changed forwards a non-Reset change when its Item passes. It forwards a
 * Reset when any item in AllItems or OldItems passes, and rebuilds that Reset with each of its
 * lists filtered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using WelneLio.Inventories;

namespace WelneLio.Inventories
{
    class FilteredInventory<T> : INotifyItemChangedInventory<T> where T : IIdentifiable
    {
        private readonly INotifyItemChangedInventory<T> _source;
        private readonly Func<T, bool> _predicate;

        public FilteredInventory(INotifyItemChangedInventory<T> source, Func<T, bool> predicate)
        {
            _source = source;
            _predicate = predicate;
        }

        #region INotifyItemChangedInventory<T> 멤버

        public IEnumerable<Identity> Keys
        {
            get { return _source.Items.Where(_predicate).Select(x => x.Id); }
        }

        public IEnumerable<T> Items
        {
            get { return _source.Items.Where(_predicate); }
        }

        public T GetItem(Identity id)
        {
            var r = _source.GetItem(id);
            // A default result means the id is missing in the source; returning early keeps the
            // predicate from ever being called with a default value.
            if (EqualityComparer<T>.Default.Equals(default(T), r)) return default(T);

            return _predicate(r) ? r : default(T);
        }

        public IEnumerable<T> GetItems(int sortType)
        {
            // Where keeps the source order, so the source's sorting for sortType still holds.
            return _source.GetItems(sortType).Where(_predicate);
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed
        {
            get {
                // Each read of Changed builds a new query over the source stream; the query is not
                // cached.
                return _source.Changed.Where(arg =>
                {
                    var r = false;

                    // For a Reset, only AllItems and OldItems are tested; NewItems is not looked
                    // at when deciding whether to forward.
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.AllItems != null)
                        {
                            foreach (var item in arg.AllItems)
                            {
                                r |= _predicate(item);
                            }
                        }

                        if (arg.OldItems != null)
                        {
                            foreach (var item in arg.OldItems)
                            {
                                r |= _predicate(item);
                            }
                        }
                    }
                    else
                    {
                        // Only the current Item is tested, so for an Update the decision rests on
                        // the new value, not the old one.
                        r |= _predicate(arg.Item);
                    }

                    return r;
                })
                    .Select(arg =>
                    {
                        if (arg.Action != InventoryItemChangedAction.Reset) return arg;

                        // Every list is filtered and a null list stays null through the ?. chain.
                        // Example: AllItems {a,b} where only a passes gives a Reset whose AllItems
                        // is {a}.
                        return (IInventoryItemChangedArg<T>)InventoryItemChangedArg.Reset(arg.AllItems?.Where(_predicate)?.ToArray(), arg.NewItems?.Where(_predicate)?.ToArray(), arg.OldItems?.Where(_predicate)?.ToArray());
                    });
            }
        }

        #endregion
    }
}
