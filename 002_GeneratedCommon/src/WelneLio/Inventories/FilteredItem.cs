/*
 * Filters the change stream of a single-item change source by a predicate. A non-Reset change is
 * forwarded when its Item passes. A Reset is forwarded when any item in AllItems or OldItems
 * passes, and is rebuilt with AllItems, NewItems and OldItems each filtered. The source's stream
 * is not cached, and each read of Changed creates a new query.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using WelneLio.Inventories;

namespace WelneLio.Inventories
{
    class FilteredItem<T> : INotifyItemChanged<T> where T : IIdentifiable
    {
        private readonly INotifyItemChanged<T> _source;
        private readonly Func<T, bool> _predicate;

        public FilteredItem(INotifyItemChanged<T> source, Func<T, bool> predicate)
        {
            _source = source;
            _predicate = predicate;
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed
        {
            get
            {
                return _source.Changed.Where(arg =>
                {
                    var r = false;

                    // A Reset can touch both the current and the previous items, so a match in
                    // either list is enough to forward it.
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
                        // For Add, Update and Remove, only arg.Item is tested.
                        r |= _predicate(arg.Item);
                    }

                    return r;
                })
                    .Select(arg =>
                    {
                        if (arg.Action != InventoryItemChangedAction.Reset) return arg;

                        // Non-null lists are filtered to the items that pass and null lists stay
                        // null. A forwarded Reset can therefore carry an empty list when only the
                        // other list matched.
                        return (IInventoryItemChangedArg<T>)InventoryItemChangedArg.Reset(arg.AllItems?.Where(_predicate)?.ToArray(), arg.NewItems?.Where(_predicate)?.ToArray(), arg.OldItems?.Where(_predicate)?.ToArray());
                    });
            }
        }
    }
}
