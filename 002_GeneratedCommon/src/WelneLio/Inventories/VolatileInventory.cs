/*
 * Relays item changes as events without storing any item. Change turns each update into an add and
 * raises it either immediately or when the returned disposable is disposed.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;

namespace WelneLio.Inventories
{
    public class VolatileInventory<T> : INotifyItemChanged<T>, IChangeable<T> where T : IIdentifiable
    {
        readonly SynchronizationContext _sync;

        public VolatileInventory(bool synchronized = true)
        {
            if (synchronized) _sync = SynchronizationContext.Current;
        }

        Subject<IInventoryItemChangedArg<T>> _Changed = new Subject<IInventoryItemChangedArg<T>>();
        public IObservable<IInventoryItemChangedArg<T>> Changed => _Changed;

        GeneratedCommon.Common.ActionDisposable IChangeable<T>.Change(IInventoryItemChangedArg<T> arg, bool deferred)
        {
            if (arg.Action == InventoryItemChangedAction.Update)
                arg = InventoryItemChangedArg.Add(arg.Item); // this is a feature.

            if (!deferred)
            {
                OnChanged(arg);
                return GeneratedCommon.Common.ActionDisposable.Null;
            }

            return new GeneratedCommon.Common.ActionDisposable(() => OnChanged(arg));
        }

        void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            // Changes raised from a thread other than the captured context are posted there and
            // delivered asynchronously; with no captured context they are delivered inline on the
            // calling thread.
            if (_sync != null && _sync != SynchronizationContext.Current)
                _sync.Post(x => { _Changed.OnNext((IInventoryItemChangedArg<T>)x); }, arg);
            else
                _Changed.OnNext(arg);
        }
    }
}
