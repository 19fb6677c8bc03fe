/*
 * Sequence helpers: ZipEx pairs two sequences step by step until either ends, optionally passing a
 * zero-based position; With runs a side effect as each item is pulled; Append and Prepend add one
 * element at an end. These are deferred, while Equals and ToDictionary consume their input
 * immediately.
 */
using System;
using System.Collections.Generic;

namespace System.Linq
{
    public static partial class EnumerableEx
    {
        public static IEnumerable<TResult> ZipEx<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> resultSelector)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();
            // && short-circuits, so once first is exhausted second is not advanced; e.g. three
            // firsts and two seconds yield two results.
            while (e1.MoveNext() && e2.MoveNext())
            {
                yield return resultSelector(e1.Current, e2.Current);
            }
        }

        public static IEnumerable<TResult> ZipEx<TFirst, TSecond, TResult>(this IEnumerable<TFirst> first, IEnumerable<TSecond> second, Func<TFirst, TSecond, int, TResult> resultSelector)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();
            int i = 0;
            while (e1.MoveNext() && e2.MoveNext())
            {
                // i++ passes the current index and then increments, so the first pair gets 0 and
                // the second gets 1.
                yield return resultSelector(e1.Current, e2.Current, i++);
            }
        }

        /// <summary>
        /// Only pairs up to the shorter length are checked; the result is true when every checked
        /// pair satisfies equals, including when either sequence is empty.
        /// </summary>
        public static bool Equals(this IEnumerable<int?> first, IEnumerable<int?> second, Func<int?, int?, bool> equals)
        {
            var e1 = first.GetEnumerator();
            var e2 = second.GetEnumerator();
            while (e1.MoveNext() && e2.MoveNext())
            {
                var eq = equals(e1.Current, e2.Current);
                if (eq == false) return false;
            }
            return true;
        }

        /// <summary>
        /// Lazy: action runs only as the caller enumerates, once per item per enumeration, just
        /// before that item is yielded.
        /// </summary>
        public static IEnumerable<T> With<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        public static Dictionary<int, T> ToDictionary<T>(this IEnumerable<T> items, Func<T, int> keySelector)
        {
            var result = new Dictionary<int, T>();
            foreach (var item in items)
            {
                // Dictionary.Add throws ArgumentException when two items map to the same key.
                result.Add(keySelector(item), item);
            }

            return result;
        }

        public static IEnumerable<T> Append<T>(this IEnumerable<T> source, T element)
        {
            foreach (var value in source)
            {
                yield return value;
            }
            yield return element;
        }

        public static IEnumerable<T> Prepend<T>(this IEnumerable<T> source, T element)
        {
            yield return element;
            foreach (var value in source)
            {
                yield return value;
            }
        }
    }
}
