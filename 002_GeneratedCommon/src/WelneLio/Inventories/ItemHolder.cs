using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading;

namespace WelneLio.Inventories
{
    public class ItemHolder<T> : INotifyItemChangedItem<T>, IChangeable<T>
    {
        readonly SynchronizationContext _sync;

        public ItemHolder(bool synchronized = true)
        {
            // Captures the context of the creating thread; later changes raised on another thread
            // are posted back to it.
            if (synchronized) _sync = SynchronizationContext.Current;
        }

        public ItemHolder(T item, bool synchronized = true)
        {
            if (synchronized) _sync = SynchronizationContext.Current;
            Item = item;
        }

        public T Item { get; private set; }

        Subject<IInventoryItemChangedArg<T>> _Changed = new Subject<IInventoryItemChangedArg<T>>();
        public IObservable<IInventoryItemChangedArg<T>> Changed => _Changed;

        void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            if (arg == null) return;

            // Changes raised on the captured context are delivered at once; those from any other
            // thread are queued to it.
            if (_sync != null && _sync != SynchronizationContext.Current)
                _sync.Post(x => _Changed.OnNext((IInventoryItemChangedArg<T>)x), arg);
            else
                _Changed.OnNext(arg);
        }


        IEqualityComparer<T> _updateChecker;

        public void SetUpdateChecker(IEqualityComparer<T> comparer)
        {
            _updateChecker = comparer;
        }
    }
}
