/*
 * Builds live views of a single item, or of a value derived from items, over observable
 * inventories and item sources. Each factory hands InventoryItemHolder a getter for the current
 * value, a stream of updated values and a stream of removals. The holder caches the last value,
 * turns the streams into update and remove notifications, and rereads the getter whenever Item is
 * read. Predicate-based holders remember which identity last matched, so that only that item's
 * removal is reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace WelneLio.Inventories
{
    public static class InventoryItemHolder
    {
        /// <summary>
        /// Wraps a predicate and remembers the identity of the last item it accepted, so removal
        /// events can be matched to the item the predicate picked. Example: with x =&gt; x.Level
        /// &gt; 5, checking an item with id 7 and level 9 records 7, and a later removal of id 7
        /// passes IdCheck.
        /// </summary>
        private class HookedPredicate<T> where T : IIdentifiable
        {
            readonly Func<T, bool> _predicate;

            public HookedPredicate(Func<T, bool> predicate)
            {
                _predicate = predicate;
            }

            public Identity Id { get; private set; }

            public bool Check(T x)
            {
                var r = _predicate(x);
                if (r) Id = x.Id;
                return r;
            }

            /// <summary>
            /// An Id with no value, before any item has matched, rejects every removal.
            /// </summary>
            public bool IdCheck(Identity id) => Id.HasValue && Id == id;
        }

        public static InventoryItemHolder<T> GetItemHolder<T>(
            this INotifyItemChangedInventory<T> inventory,
            Func<T, bool> predicate) where T : IIdentifiable
        {
            // One filter instance is shared by the getter and the update stream, so whichever of
            // them accepted an item last decides which removal is reported.
            var filter = new HookedPredicate<T>(predicate);
            // FirstOrDefault stops at the first match, so the getter records the first matching
            // item in inventory order; with no match the holder starts at default(T).
            return new InventoryItemHolder<T>(
                () => inventory.Items.Where(filter.Check).FirstOrDefault(),
                inventory.ItemUpdated().Where(filter.Check),
                inventory.ItemRemoved().Where(x => filter.IdCheck(x.Id))
            );
        }

        public static InventoryItemHolder<T2> GetItemHolder<T1, T2>(
            this INotifyItemChangedInventory<T1> inventory,
            Func<T1, bool> predicate, Func<T1, T2> selector) where T1 : IIdentifiable
        {
            // The predicate and the recorded identity act on source items; the selector only
            // shapes what the holder exposes, and removals are still matched against source
            // identities.
            var filter = new HookedPredicate<T1>(predicate);
            return new InventoryItemHolder<T2>(
                () => inventory.Items.Where(filter.Check).Select(selector).FirstOrDefault(),
                inventory.ItemUpdated().Where(filter.Check).Select(selector),
                inventory.ItemRemoved().Where(x => filter.IdCheck(x.Id))
            );
        }

        /// <summary>
        /// Tracks one fixed identity: updates and removals are filtered by Id equality, and the
        /// current value comes from GetItem on every read.
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, Identity id)
            where T : IIdentifiable
            => new InventoryItemHolder<T>(
                () => inventory.GetItem(id),
                inventory.ItemUpdated().Where(x => x.Id == id),
                inventory.ItemRemoved().Where(x => x.Id == id)
            );

        /// <summary>
        /// A null id gives a null holder rather than an empty one, so callers must check the
        /// result.
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, int? id)
            where T : IIdentifiable => id.HasValue ? inventory.GetItemHolder(id.ToIdentity()) : null;

        public static InventoryItemHolder<T> GetItemHolder<T>(
            this INotifyItemChangedInventory<T> inventory, long? id)
            where T : IIdentifiable => id.HasValue ? inventory.GetItemHolder(id.ToIdentity()) : null;

        public static InventoryItemHolder<T> GetItemHolder<T>(this INotifyItemChangedInventory<T> inventory, T item)
            where T : IIdentifiable => inventory.GetItemHolder(item.Id);

        public static IEnumerable<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory)
            where T : IIdentifiable
            => inventory.Items.Select(item => inventory.GetItemHolder(item));

        /// <summary>
        /// Wraps a fixed value with no update or removal streams, so Changed never emits and Item
        /// always returns the captured value.
        /// </summary>
        public static InventoryItemHolder<T> GetItemHolder<T>(this T item)
            => new InventoryItemHolder<T>(() => item, null, null);

        /// <summary>
        /// Builds one holder per id in order, keeping positions aligned with the input. A null
        /// array gives an empty list, and an id without a value gives a holder fixed at default(T).
        /// </summary>
        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(this INotifyItemChangedInventory<T> inventory, Identity[] ids) where T : IIdentifiable
        {
            var count = ids?.Length ?? 0;
            var holders = new InventoryItemHolder<T>[count];
            for (int i = 0; i < count; i++)
            {
                var id = ids[i];
                holders[i] = id.HasValue ? inventory.GetItemHolder(id) : default(T).GetItemHolder();
            }
            return holders;
        }

        /// <summary>
        /// Wraps each element in an Identity through its object constructor; a null list passes
        /// through as null and so yields an empty holder list.
        /// </summary>
        static Identity[] ToIdentityArray<T>(this IList<T> items)
        {
            if (items == null) return null;
            var ids = new Identity[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                ids[i] = new Identity((object)items[i]);
            }
            return ids;
        }

        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(
            this INotifyItemChangedInventory<T> inventory, IList<int> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(
            this INotifyItemChangedInventory<T> inventory, IList<long> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(
            this INotifyItemChangedInventory<T> inventory, IList<int?> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        public static IList<InventoryItemHolder<T>> GetItemHolders<T>(
            this INotifyItemChangedInventory<T> inventory, IList<long?> ids) where T : IIdentifiable
            => inventory.GetItemHolders(ids.ToIdentityArray());

        /// <summary>
        /// The current value combines both sources' current items. Changed recomputes the result
        /// whenever either source changes, pairing the changed side's item with the other side's
        /// current item. Both subscriptions live in one CompositeDisposable, so unsubscribing
        /// releases both. No removal stream is passed.
        /// </summary>
        public static InventoryItemHolder<TResult> Merge<T1, T2, TResult>(this INotifyItemChangedItem<T1> source1,
            INotifyItemChangedItem<T2> source2, Func<T1, T2, TResult> selector)
            => new InventoryItemHolder<TResult>(
                () => selector(source1.Item, source2.Item),
                Observable.Create<TResult>(list =>
                {
                    var resultDisposable = new CompositeDisposable();
                    resultDisposable.Add(source1.Changed.Subscribe(x =>
                        list.OnNext(selector(x.Item, source2.Item))));
                    resultDisposable.Add(source2.Changed.Subscribe(x =>
                        list.OnNext(selector(source1.Item, x.Item))));
                    return resultDisposable;
                })
            );

        /// <summary>
        /// Any change in the inventory, to any item, reruns getCurrent and is reported as an
        /// update; no removal is ever reported.
        /// </summary>
        public static InventoryItemHolder<TResult> GetItemHolder<T, TResult>(
            this INotifyItemChangedInventory<T> inventory, Func<TResult> getCurrent) where T : IIdentifiable
            => new InventoryItemHolder<TResult>(getCurrent, inventory.Changed.Select(x => getCurrent()));
    
        /// <summary>
        /// Updates rerun getCurrent rather than using the updated item; a removal of the source
        /// item is passed on as the holder's removal.
        /// </summary>
        public static InventoryItemHolder<TResult> GetItemHolder<T, TResult>(
            this INotifyItemChangedItem<T> item, Func<TResult> getCurrent)
            => new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(x => getCurrent()), item.ItemRemoved().Select(x => x as IIdentifiable));


        public static InventoryItemHolder<TResult> Select<T, TResult>(this INotifyItemChangedItem<T> item, Func<T, TResult> selector)
        {
            var getCurrent = new Func<TResult>(() => selector(item.Item));
            return new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(selector), item.ItemRemoved().Select(x => x as IIdentifiable));
        }

        /// <summary>
        /// The getter reruns the selector only when the source item differs by Equals from the one
        /// last seen; a null previous item always reruns it. The update stream applies the selector
        /// directly and does not touch this cache.
        /// </summary>
        public static InventoryItemHolder<TResult> CachedSelect<T, TResult>(this INotifyItemChangedItem<T> item, Func<T, TResult> selector)
        {
            var prev = item.Item;
            var selected = selector(prev);
            Func<TResult> getCurrent = () =>
            {
                var next = item.Item;
                if (prev != null && prev.Equals(next)) return selected;
                prev = next;
                selected = selector(next);
                return selected;
            };

            return new InventoryItemHolder<TResult>(getCurrent, item.ItemUpdated().Select(selector), item.ItemRemoved().Select(x => x as IIdentifiable));
        }
    }

    /// <summary>
    /// Shared by every factory above. The getter runs once in the constructor to seed the cache;
    /// each read of Item calls it again and stores the result.
    /// </summary>
    public class InventoryItemHolder<T> : INotifyItemChangedItem<T>
    {
        readonly Func<T> _getCurrent;
        readonly IObservable<T> _sourceUpdated;
        readonly IObservable<IIdentifiable> _removed;
        T _cache;

        internal InventoryItemHolder(Func<T> getCurrent, IObservable<T> sourceUpdated, IObservable<IIdentifiable> removed = null)
        {
            _getCurrent = getCurrent;
            _cache = _getCurrent();
            _sourceUpdated = sourceUpdated ?? Observable.Empty<T>();
            _removed = removed ?? Observable.Empty<IIdentifiable>();
            // The removal event carries the last cached value, not the removed identity, and
            // leaves the cache at its default; it is read once and shared by all subscribers.
            var removedItems = _removed.Select(x =>
            {
                var item = _cache;
                _cache = default(T);
                return item;
            }).Publish().RefCount();
            // The test uses the constructor argument, not the field, so a holder built without an
            // update stream never emits, even when a removal stream was supplied. Each subscriber
            // subscribes to the update stream separately, and each delivery overwrites the shared
            // cache.
            Changed = sourceUpdated != null ? Observable.Create<IInventoryItemChangedArg<T>>(handler =>
            {
                var r = new CompositeDisposable();
                r.Add(_sourceUpdated.Subscribe(x =>
                {
                    _cache = x;
                    handler.OnNext(InventoryItemChangedArg.Update(x));
                }));
                r.Add(removedItems.Subscribe(item =>
                {
                    handler.OnNext(InventoryItemChangedArg.Remove(item));
                }));
                return r;
            }) : Observable.Empty<IInventoryItemChangedArg<T>>();
        }



        public IObservable<IInventoryItemChangedArg<T>> Changed { get; }

        public T Item => _cache = _getCurrent();
    }
}
