/*
 * Presents the collection that a selector derives from one observed item as an inventory. Nothing
 * is stored: Items reruns the selector on the source's current item on each access, and every
 * source update is reported as a Reset carrying the freshly selected items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    public static class ItemInventoryAdapter
    {
        public static INotifyItemChangedInventory<U> ToInventory<T, U>(this INotifyItemChangedItem<T> source,
            Func<T, IEnumerable<U>> selector)
            where T : IIdentifiable
            where U : IIdentifiable
            => new ItemInventoryAdapter<T, U>(source, selector);
    }

    public class ItemInventoryAdapter<T, U> : INotifyItemChangedInventory<U>
        where T : IIdentifiable
        where U : IIdentifiable
    {
        INotifyItemChangedItem<T> _source;
        Func<T, IEnumerable<U>> _selector;

        public ItemInventoryAdapter(INotifyItemChangedItem<T> source, Func<T, IEnumerable<U>> selector)
        {
            _source = source;
            _selector = selector;
        }


        /// <summary>
        /// Each subscription subscribes to the source afresh; source removals are not forwarded.
        /// </summary>
        public IObservable<IInventoryItemChangedArg<U>> Changed => Observable.Create<IInventoryItemChangedArg<U>>(observer =>
        {
            return _source.ItemUpdated()
            .Subscribe(x =>
            {
                var items = _selector(x);
                observer.OnNext(InventoryItemChangedArg.Reset(items));
            });
        });
        public IEnumerable<U> Items => _selector(_source.Item);
        public IEnumerable<Identity> Keys => Items.Select(x => x.Id);
        /// <summary>
        /// Lookup reruns the selector and scans its result linearly, giving default(U) when no item
        /// has the id.
        /// </summary>
        public U GetItem(Identity id)
            => Items.FirstOrDefault(x => x.Id == id);

        IEnumerable<U> ISortableInventory<U>.GetItems(int sortType)
        {
            throw new NotSupportedException();
        }
    }
}
