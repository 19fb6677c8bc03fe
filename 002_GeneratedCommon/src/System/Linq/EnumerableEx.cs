/*
 * Array-specific Any overloads check Length or loop by index instead of using an enumerator, and
 * throw ArgumentNullException for a null array or predicate.
 */
using System;

namespace System.Linq
{
    public static partial class EnumerableEx
    {
        public static bool Any<T>(this T[] items)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            return items.Length != 0;
        }

        public static bool Any<T>(this T[] items, Func<T, bool> predicate)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            for (int i = 0; i < items.Length; i++)
            {
                T item = items[i];
                if (predicate(item)) return true;
            }

            return false;
        }
    }
}
