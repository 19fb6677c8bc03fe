/*
 * Pairs each item of a sequence with its zero-based position, yielding IndexedItem structs that
 * deconstruct to (item, index).
 */
using SystemTuple = System.Tuple;
using System;
using System.Collections.Generic;

namespace GeneratedCommon.Common
{
    public static class TupleExtensions
    {
        /// <summary>
        /// Split into an eager wrapper and an iterator, so a null source throws when Indexed is
        /// called rather than on first enumeration.
        /// </summary>
        public static IEnumerable<IndexedItem<T>> Indexed<T>(this IEnumerable<T> source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            return IndexedInternal(source);
        }

        static IEnumerable<IndexedItem<T>> IndexedInternal<T>(IEnumerable<T> source)
        {
            var index = 0;
            foreach (var item in source)
            {
                yield return new IndexedItem<T>(item, index);
                // The index is incremented after the yield, so the first item gets 0.
                ++index;
            }
        }
    }

    public struct IndexedItem<T>
    {
        public T Item;
        public int Index;

        public IndexedItem(T item, int index)
        {
            Item = item;
            Index = index;
        }

        public void Deconstruct(out T item, out int index)
        {
            item = Item;
            index = Index;
        }
    }
}
