/*
 * Extension helpers over sequences: three ways of pairing each element with its successor, which
 * differ in whether a default(T) partner is added before the first or after the last element, and
 * SelectToArray overloads that project one sequence into two, three or four parallel arrays in a
 * single pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Collections
{
    public static class EnumerableEx
    {
        /// <summary>
        /// Yields each consecutive pair: for a, b, c it gives (a, b) and (b, c); a sequence of zero
        /// or one element yields nothing.
        /// </summary>
        public static IEnumerable<(T, T)> Adjacent2<T>(this IEnumerable<T> source)
        {
            using (var e = source.GetEnumerator())
            {
                if (!e.MoveNext()) yield break;
                var value1 = e.Current;
                while (e.MoveNext())
                {
                    var value2 = e.Current;
                    yield return (value1, value2);
                    value1 = value2;
                }
            }
        }

        /// <summary>
        /// Pairs each element with its predecessor, using default(T) before the first: a, b, c
        /// gives (default, a), (a, b), (b, c); an empty sequence yields nothing.
        /// </summary>
        public static IEnumerable<(T, T)> Adjacent2First<T>(this IEnumerable<T> source)
        {
            using (var e = source.GetEnumerator())
            {
                var value1 = default(T);
                while (e.MoveNext())
                {
                    var value2 = e.Current;
                    yield return (value1, value2);
                    value1 = value2;
                }
            }
        }

        /// <summary>
        /// Adjacent2 plus a closing (last, default) pair: a, b, c gives (a, b), (b, c), (c,
        /// default), and a single element x gives (x, default).
        /// </summary>
        public static IEnumerable<(T, T)> Adjacent2Last<T>(this IEnumerable<T> source)
        {
            using (var e = source.GetEnumerator())
            {
                if (!e.MoveNext()) yield break;
                var value1 = e.Current;
                while (e.MoveNext())
                {
                    var value2 = e.Current;
                    yield return (value1, value2);
                    value1 = value2;
                }
                yield return (value1, default(T));
            }
        }

        /// <summary>
        /// Each selector runs once per item, in selector order, and the result arrays share the
        /// source's indexing.
        /// </summary>
        public static (T1[], T2[]) SelectToArray<T, T1, T2>(this IEnumerable<T> source, Func<T, T1> selector1, Func<T, T2> selector2)
        {
            // An IList source is indexed directly; any other sequence is materialized once so it
            // is enumerated a single time.
            var arr = (source as IList<T>) ?? source.ToArray();
            var count = arr.Count;

            var values1 = new T1[count];
            var values2 = new T2[count];
            for (int i = 0; i < count; i++)
            {
                var item = arr[i];
                values1[i] = selector1(item);
                values2[i] = selector2(item);
            }
            return (values1, values2);
        }

        /// <summary>
        /// Same scheme with three parallel arrays.
        /// </summary>
        public static (T1[], T2[], T3[]) SelectToArray<T, T1, T2, T3>(this IEnumerable<T> source, Func<T, T1> selector1, Func<T, T2> selector2, Func<T, T3> selector3)
        {
            var arr = (source as IList<T>) ?? source.ToArray();
            var count = arr.Count;

            var values1 = new T1[count];
            var values2 = new T2[count];
            var values3 = new T3[count];
            for (int i = 0; i < count; i++)
            {
                var item = arr[i];
                values1[i] = selector1(item);
                values2[i] = selector2(item);
                values3[i] = selector3(item);
            }
            return (values1, values2, values3);
        }


        public static (T1[], T2[], T3[], T4[]) SelectToArray<T, T1, T2, T3, T4>(this IEnumerable<T> source, Func<T, T1> selector1, Func<T, T2> selector2, Func<T, T3> selector3, Func<T, T4> selector4)
        {
            var arr = (source as IList<T>) ?? source.ToArray();
            var count = arr.Count;

            var values1 = new T1[count];
            var values2 = new T2[count];
            var values3 = new T3[count];
            var values4 = new T4[count];
            for (int i = 0; i < count; i++)
            {
                var item = arr[i];
                values1[i] = selector1(item);
                values2[i] = selector2(item);
                values3[i] = selector3(item);
                values4[i] = selector4(item);
            }
            return (values1, values2, values3, values4);
        }
    }
}
