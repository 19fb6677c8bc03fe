using GeneratedCommon;
using WelneLio.Collections;
using WelneLio.ComponentModel.Inventories.Binders;
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;

namespace WelneLio.ComponentModel.Inventories {
    public static class InventoryInteropExtensions {

        /// <summary>
        /// Wraps the store in an InventoryAsObservable view. This is the only overload here that
        /// requires T to be a reference type.
        /// </summary>
        public static InventoryAsObservable<T> AsObservableCollection<T>(this INotifyItemChangedInventory<T> inventory) where T : class, IIdentifiable => new InventoryAsObservable<T>(inventory);


        /// <summary>
        ///     Bind an notify inventory to a target collection that contains all updateable items
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChangedInventory<TSource> inventory, ObservableBinder<TSource, TTarget> binder)
            where TSource : IIdentifiable => Bind(collection, inventory, inventory.Items, binder);


        /// <summary>
        ///     Bind an notify inventory to a target collection that contains all updateable items
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="collection"></param>
        /// <param name="binder"></param>
        /// <returns>Returns an IDiposable that ends the binding of collections</returns>
        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChanged<TSource> inventory, ObservableBinder<TSource, TTarget> binder)
            where TSource : IIdentifiable => Bind(collection, inventory, null, binder);

        /// <summary>
        ///     Bind an notify inventory to a target collection that contains all updateable items
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="collection"></param>
        /// <param name="binder"></param>
        /// <returns>Returns an IDiposable that ends the binding of collections</returns>
        public static IDisposable Bind<TSource, TTarget>(this IList<TTarget> collection, INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, ObservableBinder<TSource, TTarget> binder)
            where TSource : IIdentifiable {
            // The target is emptied first so that it holds only items from this binding. Its
            // previous contents are dropped without being disposed.
            collection.Clear();
            // binder.Select sorts the items with the binder's comparer and trims them to Max. It
            // returns null when initialItems is null, which leaves the list empty until events
            // arrive.
            var initial = binder.Select(initialItems);
            if (initial != null) {
                collection.AddRange(initial);
            }


            // Events are applied to the list one at a time, as they arrive. Every later step
            // assumes the list stays sorted by the binder's comparer.
            var changedDisposable = inventory.Changed.Subscribe(args => {
                switch (args.Action) {
                    case InventoryItemChangedAction.Add:
                        binder.AddOrUpdate(collection, args.Item);

                        // Max is an int?, so when it is null this lifted comparison is false and
                        // the list is never trimmed.
                        if (collection.Count > binder.Max) {
                            // Only one entry is dropped per add. That is enough as long as the
                            // list held at most Max entries before the add.
                            if (binder.RemoveFirst) {
                                collection.RemoveAt(0);
                            } else {
                                collection.RemoveAt(collection.Count - 1);
                            }
                        }
                        break;
                    case InventoryItemChangedAction.Remove:
                        // The binder removes the entry only if its binary search finds it. An
                        // unknown item is ignored.
                        binder.Remove(collection, args.Item);
                        break;
                    case InventoryItemChangedAction.Update:
                        binder.AddOrUpdate(collection, args.Item);
                        break;
                    case InventoryItemChangedAction.Reset:
                        // Reset rebuilds the list from the full item set carried by the event, not
                        // from the items passed in at bind time.
                        binder.Reset(collection, args.AllItems);
                        break;
                    default:
                        break;
                }
            });

            // When the binding ends, every entry that implements IDisposable is disposed. The
            // entries stay in the list, so the caller still owns the list itself.
            var collectionDisposable = Disposable.Create(() => {
                foreach (var element in collection) {
                    (element as IDisposable)?.Dispose();
                }
            });

            // CompositeDisposable disposes in the order the items were added. The subscription
            // therefore stops before the entries are disposed.
            return new CompositeDisposable(changedDisposable, collectionDisposable);
        }


        /// <summary>
        /// Bind a list of TTarget to an INotifyItemCHanged inventory. Source elements will be sorted based on the selected order element.
        /// This function is inherently unsafe. It requires the assumption that the target element UNIQUELY represents the source element 
        /// (or source element selector is stable to the type). (Defined by equality and the returned object of the sourceToOrderSelector).
        /// Item removal selects the first of the target items that contains the given order element
        /// </summary>
        /// <typeparam name="TTarget"></typeparam>
        /// <param name="inventory"></param>
        /// <param name="collection">Target bound collection</param>
        /// <param name="selector">Function to map from the source inventory items to the target container</param>
        /// <param name="sourceToOrderSelector">Function to find the property of a source element that will be used to compare order elements</param>
        /// <param name="targetToOrderSelector">Function to find the equal type of the target element that has equal the same value as used by the sourceToOrderSelector</param>
        /// <param name="comparer"></param>
        /// <param name="max">Limit on the number of elements that can exist in the collection. Calling Add will remove the neccessary number of first elements to make room for the new ones.</param>
        /// <param name="removeFirst">Elements that should be removed if the target length goes beyond the max value. TRUE removes the first element, FALSE removes the last.</param>
        /// <returns>Disposable object to stop binding</returns>
        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChangedInventory<TSource> inventory, IList<TTarget> collection, Func<TSource, TTarget> selector, Func<TSource, TOrder> sourceToOrderSelector, Func<TTarget, TOrder> targetToOrderSelector,
            IComparer<TOrder> comparer = null, int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable where TOrder : IComparable<TOrder>
            => Bind(inventory, inventory.Items, collection, (x, _) => selector(x), sourceToOrderSelector, targetToOrderSelector, comparer ?? new ComparableComparer<TOrder>(), max, removeFirst);

        /// <summary>
        /// Bind a list of TTarget to an INotifyItemCHanged inventory. Source elements will be sorted based on the selected order element.
        /// This function is inherently unsafe. It requires the assumption that the target element UNIQUELY represents the source element 
        /// (or source element selector is stable to the type). (Defined by equality and the returned object of the sourceToOrderSelector).
        /// Item removal selects the first of the target items that contains the given order element
        /// </summary>
        /// <typeparam name="TTarget"></typeparam>
        /// <param name="inventory"></param>
        /// <param name="collection">Target bound collection</param>
        /// <param name="selector">Function to map from the source inventory items to the target container</param>
        /// <param name="sourceToOrderSelector">Function to find the property of a source element that will be used to compare order elements</param>
        /// <param name="targetToOrderSelector">Function to find the equal type of the target element that has equal the same value as used by the sourceToOrderSelector</param>
        /// <param name="max">Limit on the number of elements that can exist in the collection. Calling Add will remove the neccessary number of first elements to make room for the new ones.</param>
        /// <param name="removeFirst">Elements that should be removed if the target length goes beyond the max value. TRUE removes the first element, FALSE removes the last.</param>
        /// <returns>Disposable object to stop binding</returns>
        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector, Func<TSource, TOrder> sourceToOrderSelector, Func<TTarget, TOrder> targetToOrderSelector,
            int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable where TOrder : IComparable<TOrder>
            => Bind(inventory, initialItems, collection, selector, sourceToOrderSelector, targetToOrderSelector, new ComparableComparer<TOrder>(), max, removeFirst);

        /// <summary>
        /// Keeps the list sorted by the order key, with duplicate keys allowed. Entries are located
        /// by key, so a source and its target must produce equal keys.
        /// </summary>
        public static IDisposable Bind<TSource, TTarget, TOrder>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector, Func<TSource, TOrder> sourceToOrderSelector, Func<TTarget, TOrder> targetToOrderSelector,
            IComparer<TOrder> comparer = null, int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable {
            // The default Comparer falls back to IComparable<TOrder>, or to the non-generic
            // IComparable.
            comparer = comparer ?? Comparer<TOrder>.Default;
            collection.Clear();
            // Take(max) keeps the max smallest keys. The query is lazy and runs selector only when
            // AddRange enumerates it.
            var initial = initialItems?.OrderBy(sourceToOrderSelector, comparer).Take(max).Select(x => selector(x, default));
            if (initial != null) {
                collection.AddRange(initial);
            }

            return inventory.Changed.Subscribe(args => {
                switch (args.Action) {
                    case InventoryItemChangedAction.Add:
                        // This is a linear scan that counts the entries whose key is strictly
                        // smaller than the new item's key. For keys [1,3,5] and a new key of 4,
                        // newIndex is 2. A new key equal to an existing one lands before it.
                        var newIndex = collection
                            .TakeWhile(x => {
                                var order = targetToOrderSelector(x);
                                return comparer.Compare(order, sourceToOrderSelector(args.Item)) < 0;
                            }).Count();

                        // The list is full, so one entry must make room before the insert.
                        if (collection.Count >= max) {
                            if (removeFirst) {
                                // With newIndex at 0, the new item would be the first entry and
                                // would be the very one dropped, so the event is ignored.
                                if (newIndex == 0) {
                                    return;
                                }
                                collection.RemoveAt(0);
                                // Removing index 0 shifts every later entry left by one, so the
                                // insert position moves with them.
                                newIndex--;
                            } else {
                                // The new item would sort at or past the last kept slot. It would
                                // be cut immediately, so it is skipped.
                                if (newIndex >= max) {
                                    return;
                                }
                                collection.RemoveAt(collection.Count - 1);
                            }
                        }
                        // selector is given default as the old instance, so it always builds a
                        // fresh target here.
                        collection.Insert(newIndex, selector(args.Item, default));

                        break;
                    case InventoryItemChangedAction.Remove:
                        // This finds the first entry whose key is not below the removed item's
                        // key, the same position Add would use.
                        var removeIndex = collection
                            .TakeWhile(x => {
                                var order = targetToOrderSelector(x);
                                return comparer.Compare(order, sourceToOrderSelector(args.Item)) < 0;
                            }).Count();

                        // Only the first entry with an equal key is removed. For keys [2,4,4,7],
                        // removing key 4 leaves [2,4,7]. The loop stops after that removal, at
                        // the first different key or at the end of the list.
                        var cont = true;
                        while (cont) {
                            if (collection.Count > removeIndex) {
                                var item = collection[removeIndex];
                                var target = targetToOrderSelector(item);
                                if (comparer.Compare(target, sourceToOrderSelector(args.Item)) != 0) {
                                    cont = false;
                                } else {
                                    collection.RemoveAt(removeIndex);
                                    cont = false;
                                }
                            } else {
                                break;
                            }
                        }
                        break;
                    case InventoryItemChangedAction.Update:
                        // Update replaces the first entry with the same key, passing it to
                        // selector as the old instance. When no such entry exists, a new entry is
                        // inserted using the same position rule as Add, and the max cap is not
                        // checked.
                        var updateIndex = collection
                            .TakeWhile(x => {
                                var order = targetToOrderSelector(x);
                                return comparer.Compare(order, sourceToOrderSelector(args.Item)) < 0;
                            }).Count();
                        if (updateIndex < collection.Count && comparer.Compare(targetToOrderSelector(collection[updateIndex]), sourceToOrderSelector(args.Item)) == 0) {
                            collection[updateIndex] = selector(args.Item, collection[updateIndex]);
                        } else {
                            collection.Insert(updateIndex, selector(args.Item, default));
                        }
                        break;
                    case InventoryItemChangedAction.Reset:
                        collection.Clear();
                        // Reset reads the initialItems captured at bind time, not any item set
                        // carried by the event.
                        initial = initialItems?.OrderBy(sourceToOrderSelector, comparer).Take(max).Select(x => selector(x, default));
                        if (initial != null) {
                            collection.AddRange(initial);
                        }
                        break;
                    default:
                        break;
                }
            });
        }


        /// <summary>
        ///     Bind an notify inventory to a target collection that has an IComparable element that is linked to the IDs of the INotifyItemChangedInventory
        /// </summary>
        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, IList<TTarget> collection, Func<TSource, TTarget> selector,
            IComparer<Identity> idComparer = null, int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, initialItems, collection, (x, _) => selector(x), x => x.Id, x => x.Id, idComparer, max, removeFirst);
        /// <summary>
        /// The identity overload: the source items themselves are stored, sorted by Id.
        /// </summary>
        public static IDisposable Bind<TSource>(this INotifyItemChanged<TSource> inventory, IEnumerable<TSource> initialItems, IList<TSource> collection, IComparer<Identity> idComparer = null, int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable
            => Bind(inventory, initialItems, collection, x => x, idComparer, max, removeFirst);

        /// <summary>
        ///     Bind an notify inventory to a target collection that has an IComparable element that is linked to the IDs of the INotifyItemChangedInventory
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="collection">The collection to bind items to. WILL BE CLEARED upon calling</param>
        /// <param name="idComparer"></param>
        /// <param name="max">Limit on the number of elements that can exist in the collection. Calling Add will remove the neccessary number of first elements to make room for the new ones.</param>
        /// <param name="removeFirst">TRUE removes the oldest items / first elements in the collection, FALSE removes the newest items / last elements in the collection</param>
        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChangedInventory<TSource> inventory, IList<TTarget> collection, Func<TSource, TTarget> selector, IComparer<Identity> idComparer = null, int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, collection, selector, x => x.Id, x => x.Id, idComparer, max, removeFirst);

        /// <summary>
        ///     Bind an notify inventory to a target collection that has an IComparable element that is linked to the IDs of the INotifyItemChangedInventory
        /// </summary>
        /// <param name="inventory"></param>
        /// <param name="collection">The collection to bind items to. WILL BE CLEARED upon calling</param>
        /// <param name="idComparer"></param>
        /// <param name="max">Limit on the number of elements that can exist in the collection. Calling Add will remove the neccessary number of first elements to make room for the new ones.</param>
        /// <param name="removeFirst">TRUE removes the oldest items / first elements in the collection, FALSE removes the newest items / last elements in the collection</param>
        public static IDisposable Bind<TSource, TTarget>(this INotifyItemChangedInventory<TSource> inventory, IList<TTarget> collection, Func<TSource, TTarget, TTarget> selector, IComparer<Identity> idComparer = null, int max = int.MaxValue, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IIdentifiable
            => Bind(inventory, inventory.Items, collection, selector, x => x.Id, x => x.Id, idComparer, max, removeFirst);

        /// <summary>
        /// Stores the store's own items sorted by Id, using the Items snapshot taken at bind time
        /// as the initial set.
        /// </summary>
        public static IDisposable Bind<TSource>(this INotifyItemChangedInventory<TSource> inventory, IList<TSource> collection, IComparer<Identity> idComparer = null, int max = int.MaxValue, bool removeFirst = false) where TSource : IIdentifiable
            => Bind(inventory, collection, x => x, idComparer, max, removeFirst);
    }
}
