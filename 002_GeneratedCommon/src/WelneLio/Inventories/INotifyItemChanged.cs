/*
 * Declares a source of an observable stream of inventory change arguments.
 */
using GeneratedCommon;
using System;

namespace WelneLio.Inventories
{
    public interface INotifyItemChanged<T>
    {
        IObservable<IInventoryItemChangedArg<T>> Changed { get; }
    }
}
