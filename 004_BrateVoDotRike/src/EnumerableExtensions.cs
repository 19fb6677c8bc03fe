using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// A null sequence reads as an empty one, so callers can enumerate optional arrays.
        /// </summary>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// A sequence of the one item.
        /// </summary>
        public static IEnumerable<T> Singleton<T>(this T item)
        {
            yield return item;
        }
    }
}
