using System;
using System.Collections.Generic;

namespace WelneLio
{
    public static class ListExtensions
    {
        /// <summary>
        /// Searches a list sorted in the order of compare. Returns the index of the match, or the
        /// bitwise complement of the index where item would be inserted.
        /// </summary>
        public static int BinarySearch<TItem, TElement>(this IList<TElement> list, TItem item, Func<TItem, TElement, int> compare)
        {
            var low = 0;
            var high = list.Count - 1;
            while (low <= high)
            {
                var middle = low + ((high - low) >> 1);
                var order = compare(item, list[middle]);
                if (order == 0) return middle;
                if (order > 0) low = middle + 1;
                else high = middle - 1;
            }
            return ~low;
        }
    }
}
