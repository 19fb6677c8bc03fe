/*
 * Calls action with the current item at once, then for each value ItemChanged produces until the
 * subscription is disposed.
 */
using System;

namespace WelneLio.Inventories
{
  public static class NotifyItemChangedItemExtensions
  {
    public static IDisposable SubscribeItemChanged<T>(this INotifyItemChangedItem<T> item, Action<T> action)
    {
      action(item.Item);
      return item.ItemChanged().Subscribe(action);
    }
  }
}
