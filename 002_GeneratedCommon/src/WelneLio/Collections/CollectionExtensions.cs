/*
 * Replaces or appends the contents of any ICollection. List and RangeObservableCollection targets
 * get their own bulk methods, and any other collection falls back to Clear and Add for each item.
 */
using GeneratedCommon.Data;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Collections
{
    public static class CollectionExtensions
    {
        public static void Reset<T>(this ICollection<T> list, IEnumerable<T> newItems)
        {
            switch (list)
            {
                case List<T> x:
                    x.Clear();
                    x.AddRange(newItems);
                    break;
                // The range collection clears and refills itself through its own Reset, so the
                // per-item loop below is never used for it.
                case RangeObservableCollection<T> y:
                    y.Reset(newItems);
                    break;
                default:
                    list.Clear();

                    foreach (var item in newItems)
                        list.Add(item);
                    break;
            }
        }

        public static void AddRange<T>(this ICollection<T> list, IEnumerable<T> newItems)
        {            
            // A null source leaves the collection unchanged instead of throwing.
            if (newItems == null)
                return;
                       
            switch (list)
            {
                case List<T> x:
                    x.AddRange(newItems);
                    break;
                case RangeObservableCollection<T> y:
                    y.AddRange(newItems);
                    break;
                default:
                    foreach (var item in newItems)
                        list.Add(item);
                    break;
            }
        }

        /// <summary>
        /// This is declared without this, so it is called as a plain static method. A null sequence
        /// gives null rather than an empty array.
        /// </summary>
        public static T[] ToArrayOrDefault<T>(IEnumerable<T> items) => items?.ToArray();
    }
}
