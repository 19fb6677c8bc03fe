using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// Collection helpers of the dungeon. The random ones draw only from the given random, so one
    /// random sequence always gives one result.
    /// </summary>
    public static class CollectionExtensions
    {
        public static T Choose<T>(this IReadOnlyList<T> source, RandomBase random)
        {
            return source[random.Next(source.Count)];
        }

        /// <summary>
        /// Shuffles the array in place (Fisher-Yates).
        /// </summary>
        public static void Shuffle<T>(this T[] source, RandomBase random)
        {
            for (var i = source.Length - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                var t = source[i];
                source[i] = source[j];
                source[j] = t;
            }
        }

        /// <summary>
        /// Shuffle, returning the same array for chaining.
        /// </summary>
        public static T[] InplaceShuffle<T>(this T[] source, RandomBase random)
        {
            source.Shuffle(random);
            return source;
        }

        /// <summary>
        /// Item1 holds the elements that match, Item2 the others, both in their order.
        /// </summary>
        public static Tuple<T[], T[]> Partition<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            var lookup = source.ToLookup(predicate);
            return Tuple.Create(lookup[true].ToArray(), lookup[false].ToArray());
        }

        public static IEnumerable<T> CollectNotNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.Where(e => e != null);
        }

        /// <summary>
        /// The sequence with item after it; just the sequence when item is null.
        /// </summary>
        public static IEnumerable<T> ConcatOrEmpty<T>(this IEnumerable<T> source, T item) where T : class
        {
            return item == null ? source : source.Concat(new[] { item });
        }

        /// <summary>
        /// The element at index; default when the index is outside the array.
        /// </summary>
        public static T SafeGet<T>(this T[] source, int index)
        {
            return index >= 0 && index < source.Length ? source[index] : default(T);
        }

        /// <summary>
        /// The first element with the least key.
        /// </summary>
        public static T MinBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector) where TKey : IComparable<TKey>
        {
            return source.Aggregate((a, b) => keySelector(b).CompareTo(keySelector(a)) < 0 ? b : a);
        }

        /// <summary>
        /// Removes and returns the last element.
        /// </summary>
        public static T Pop<T>(this List<T> source)
        {
            var last = source[source.Count - 1];
            source.RemoveAt(source.Count - 1);
            return last;
        }
    }
}
