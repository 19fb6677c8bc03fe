/*
 * Provides LINQ-style and event-projecting extensions over notifying inventories and items. Where,
 * Select, OfType and Limit wrap a source in a filtering, mapping or limiting view. The Item* and
 * CountChanged methods subscribe to the source's Changed stream inside Observable.Create. Each
 * subscriber therefore gets its own source subscription, and disposing it detaches from the
 * source. These methods translate each change arg, Reset included, into the item-level events a
 * caller wants.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using WelneLio.Inventories;

namespace WelneLio.Inventories
{
    public static class NotifyItemChangedInventoryExtensions
    {
        public static INotifyItemChangedInventory<T> Where<T>(this INotifyItemChangedInventory<T> source, Func<T, bool> predicate) where T : IIdentifiable
        {
            return new FilteredInventory<T>(source, predicate);
        }

        /// <summary>
        /// Emits the current value: Item on Add and Update, default on Remove. On Reset it emits
        /// the first of AllItems, or default when AllItems is null or empty; AllItems {a,b} gives
        /// a.
        /// </summary>
        public static IObservable<TItem> ItemChanged<TItem>(this INotifyItemChanged<TItem> item)
        {
            return Observable.Create<TItem>(e =>
            {
                return item.Changed.Subscribe(arg =>
                {
                    switch (arg.Action)
                    {
                        case InventoryItemChangedAction.Add:
                            e.OnNext(arg.Item);
                            break;
                        case InventoryItemChangedAction.Remove:
                            e.OnNext(default(TItem));
                            break;
                        case InventoryItemChangedAction.Update:
                            e.OnNext(arg.Item);
                            break;
                        case InventoryItemChangedAction.Reset:
                            if (arg.AllItems != null)
                                e.OnNext(arg.AllItems.FirstOrDefault());
                            else
                                e.OnNext(default(TItem));
                            break;
                    }

                });
            });
        }

        /// <summary>
        /// Emits every item in AllItems on Reset and arg.Item on every other action except Remove,
        /// so an Add also counts as an update here.
        /// </summary>
        public static IObservable<TItem> ItemUpdated<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e =>
            {
                return inventory.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.AllItems != null)
                        {
                            foreach (var item in arg.AllItems)
                            {
                                e.OnNext(item);
                            }
                        }
                    }
                    else if (arg.Action != InventoryItemChangedAction.Remove)
                        e.OnNext(arg.Item);
                });
            });
        }

        /// <summary>
        /// On a Reset with items, this reads item.Item from the holder instead of the arg; an empty
        /// or null Reset emits nothing.
        /// </summary>
        public static IObservable<TItem> ItemUpdated<TItem>(this INotifyItemChangedItem<TItem> item)
        {
            return Observable.Create<TItem>(e =>
            {
                return item.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.AllItems != null && arg.AllItems.Any())
                            e.OnNext(item.Item);
                    }
                    else if (arg.Action != InventoryItemChangedAction.Remove)
                        e.OnNext(arg.Item);
                });
            });
        }

        /// <summary>
        /// Uses IIdentifiable as the element type because an id-only Remove carries no item; such a
        /// remove is wrapped in an Identifiable built from the id.
        /// </summary>
        public static IObservable<IIdentifiable> ItemRemoved<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<IIdentifiable>(e =>
            {
                return inventory.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.OldItems != null)
                        {
                            foreach (var item in arg.OldItems)
                            {
                                // On Reset, each item in OldItems counts as removed; AllItems and
                                // NewItems are ignored.
                                e.OnNext(item);
                            }
                        }                            
                    }
                    else if (arg.Action == InventoryItemChangedAction.Remove)
                    {
                        var r = !arg.Id.HasValue ? (IIdentifiable)arg.Item : new Identifiable(arg.Id);
                        e.OnNext(r);
                    }
                });
            });
        }

        /// <summary>
        /// For a single item, a Reset reports only the first of OldItems, and only when OldItems is
        /// non-empty.
        /// </summary>
        public static IObservable<TItem> ItemRemoved<TItem>(this INotifyItemChangedItem<TItem> item)
        {
            return Observable.Create<TItem>(e =>
            {
                return item.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.OldItems != null && arg.OldItems.Any())
                            e.OnNext(arg.OldItems.First());
                    }
                    else if (arg.Action == InventoryItemChangedAction.Remove)
                            e.OnNext(arg.Item);
                });
            });
        }

        /// <summary>
        /// On Reset, this emits only NewItems, not AllItems, so items that were already present are
        /// not reported again.
        /// </summary>
        public static IObservable<TItem> ItemAdded<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e =>
            {
                return inventory.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.NewItems != null)
                        {
                            foreach (var item in arg.NewItems)
                            {
                                e.OnNext(item);
                            }
                        }
                    }
                    else if (arg.Action == InventoryItemChangedAction.Add)
                        e.OnNext(arg.Item);
                });
            });
        }

        /// <summary>
        /// The same as the inventory overload, but over a single-item change source.
        /// </summary>
        public static IObservable<TItem> ItemAdded<TItem>(this INotifyItemChanged<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<TItem>(e =>
            {
                return inventory.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        if (arg.NewItems != null)
                        {
                            foreach (var item in arg.NewItems)
                            {
                                e.OnNext(item);
                            }
                        }
                    }
                    else if (arg.Action == InventoryItemChangedAction.Add)
                        e.OnNext(arg.Item);
                });
            });
        }

        /// <summary>
        /// Emits a null signal rather than a count. Add and Remove always signal, and Update never
        /// does.
        /// </summary>
        public static IObservable<Null> CountChanged<TItem>(this INotifyItemChangedInventory<TItem> inventory) where TItem : IIdentifiable
        {
            return Observable.Create<Null>(e =>
            {
                return inventory.Changed.Subscribe(arg =>
                {
                    if (arg.Action == InventoryItemChangedAction.Reset)
                    {
                        // A Reset without AllItems but with non-empty OldItems is the cleared
                        // case.
                        if (arg.AllItems == null && arg.OldItems != null && arg.OldItems.Any())
                        {
                            e.OnNext(null);
                        }
                        else
                        {
                            // For any other Reset, a null list counts as 0, and the method signals
                            // only when the AllItems and NewItems counts differ.
                            if ((arg.AllItems?.Count() ?? 0) != (arg.NewItems?.Count() ?? 0))
                            {
                                e.OnNext(null);
                            }
                        }
                    }
                    else if (arg.Action != InventoryItemChangedAction.Update)
                    {
                        e.OnNext(null);
                    }
                });
            });
        }
        
        /// <summary>
        /// Wraps the source in a LimitedNotifyItemChangedInventory with the given maxCount and
        /// limitOption.
        /// </summary>
        public static LimitedNotifyItemChangedInventory<T> Limit<T>(this INotifyItemChangedInventory<T> source, int maxCount, LimitOption<T> limitOption) where T : IIdentifiable
        {
            return new LimitedNotifyItemChangedInventory<T>(source, maxCount, limitOption);
        }

        /// <summary>
        /// Wraps the source in a MappedInventory that applies selector to its items.
        /// </summary>
        public static INotifyItemChangedInventory<TResult> Select<TSource, TResult>(this INotifyItemChangedInventory<TSource> source, Func<TSource, TResult> selector) where TSource : IIdentifiable where TResult : IIdentifiable
        {
            return new MappedInventory<TSource, TResult>(source, selector);
        }

        public static INotifyItemChangedInventory<TResult> OfType<TSource, TResult>(this INotifyItemChangedInventory<TSource> source) where TSource : class, IIdentifiable where TResult : class, TSource
        {
            // The as-cast maps items of another type to null, and the Where step then removes
            // them. Both constraints are class constraints, which is what makes the as-cast legal.
            return source.Select(x => x as TResult).Where(x => x != null);
        }
    }
}
