/*
 * Wraps a getter and a signal stream as an item holder: each signal becomes an update carrying the
 * getter's value at that moment, and Item calls the getter on every read.
 */
using System;
using System.Reactive.Linq;

namespace WelneLio.Inventories
{
    public class SimpleItemHolder<T> : INotifyItemChangedItem<T>
    {
        readonly Func<T> _getValue;
        readonly IObservable<Null> _changed;

        public SimpleItemHolder(Func<T> getValue, IObservable<Null> changed)
        {
            _getValue = getValue;
            _changed = changed;
        }

        public IObservable<IInventoryItemChangedArg<T>> Changed => _changed.Select(_ => (IInventoryItemChangedArg<T>)InventoryItemChangedArg.Update(Item));

        public T Item => _getValue();
    }
}
