/*
 * Projects a source inventory through a selector without storing anything. Items, lookups and
 * change events are each converted on demand, so the selector runs again on every enumeration and
 * every event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    internal class MappedInventory<TSource, TResult> : INotifyItemChangedInventory<TResult>
        where TSource : IIdentifiable
        where TResult : IIdentifiable
    {
        INotifyItemChangedInventory<TSource> _source;
        Func<TSource, TResult> _selector;

        public MappedInventory(INotifyItemChangedInventory<TSource> source, Func<TSource, TResult> selector)
        {
            _source = source;
            _selector = selector;
        }

        public IEnumerable<TResult> Items => _source.Items.Select(_selector);

        public TResult GetItem(Identity id)
        {
            var item = _source.GetItem(id);
            // A missing source item, default(TSource), maps to default(TResult) without calling
            // the selector.
            if (EqualityComparer<TSource>.Default.Equals(default(TSource), item)) return default(TResult);
            return _selector(item);
        }

        public IEnumerable<TResult> GetItems(int sortType) => _source.GetItems(sortType).Select(_selector);

        public IObservable<IInventoryItemChangedArg<TResult>> Changed =>
            _source.Changed.Select(ConvertFromSource);

        /// <summary>
        /// Reset args map their three item lists, keeping a null list null; every other action,
        /// removals included, keeps its action and runs the selector on the single item.
        /// </summary>
        private IInventoryItemChangedArg<TResult> ConvertFromSource(IInventoryItemChangedArg<TSource> arg)
        {
            if (arg.Action == InventoryItemChangedAction.Reset)
                return InventoryItemChangedArg.Reset(arg.AllItems?.Select(_selector).ToArray(),
                    arg.NewItems?.Select(_selector).ToArray(),
                    arg.OldItems?.Select(_selector).ToArray());
            return new InventoryItemChangedArg<TResult>(arg.Action, _selector(arg.Item));
        }

        public IEnumerable<Identity> Keys => Items.Select(item => item.Id);
    }
}
