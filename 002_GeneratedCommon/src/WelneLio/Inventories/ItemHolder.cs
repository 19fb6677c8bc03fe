/*
 * Holds one item and announces its changes as inventory change args. Change replaces the held item
 * at once and raises the event either immediately or when the returned disposable is disposed.
 * When an event is raised from another context, it is posted to the synchronization context
 * captured at construction.
 */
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

            // Posting is asynchronous, so an observer on the captured context may see the event
            // after Change has returned; from that context itself, or with no context captured,
            // observers run inline.
            if (_sync != null && _sync != SynchronizationContext.Current)
                _sync.Post(x => _Changed.OnNext((IInventoryItemChangedArg<T>)x), arg);
            else
                _Changed.OnNext(arg);
        }


        /// <summary>
        /// Holds the changed item (nothing after a remove). An update equal to the held item, by
        /// the update checker, is dropped. With deferred set, nothing is raised until the returned
        /// disposable is disposed.
        /// </summary>
        public GeneratedCommon.Common.ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred)
        {
            if (arg.Action == InventoryItemChangedAction.Update)
            {
                if (_updateChecker != null && _updateChecker.Equals(arg.Item, Item)) return GeneratedCommon.Common.ActionDisposable.Null;
                // Item still holds the previous value here, so the rebuilt arg carries both the
                // new and the previously held item.
                arg = InventoryItemChangedArg.Update(arg.Item, Item);
            }
            Item = arg.Action == InventoryItemChangedAction.Remove ? default(T) : arg.Item;

            if (!deferred)
            {
                OnChanged(arg);
                return GeneratedCommon.Common.ActionDisposable.Null;
            }

            return new GeneratedCommon.Common.ActionDisposable(() => OnChanged(arg));
        }

        /// <summary>
        /// Null by default, in which case every update is raised.
        /// </summary>
        IEqualityComparer<T> _updateChecker;

        public void SetUpdateChecker(IEqualityComparer<T> comparer)
        {
            _updateChecker = comparer;
        }
    }
}
