/*
 * Adds Where for single-item change sources, wrapping them in a FilteredItem that only passes on
 * changes matching the predicate.
 */
using System;
using WelneLio.Inventories;

namespace WelneLio.Inventories
{
    public static class NotifyItemChangedExtensions
    {
        public static INotifyItemChanged<T> Where<T>(this INotifyItemChanged<T> source, Func<T, bool> predicate) where T : IIdentifiable
        {
            return new FilteredItem<T>(source, predicate);
        }
    }
}
