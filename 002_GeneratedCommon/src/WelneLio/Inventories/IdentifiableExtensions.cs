/*
 * Removes from one sequence the items whose Id appears in another and returns the result as an
 * array snapshot.
 */
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Inventories
{
  internal static class IdentifiableExtensions
  {
    public static IEnumerable<T> Except<T>(this IEnumerable<T> first, IEnumerable<T> second)
        where T : IIdentifiable
    {
      // A null first gives an empty sequence, and a null second gives a copy of first;
      // Enumerable.Except also drops items repeated by Id.
      return first == null ? System.Linq.Enumerable.Empty<T>() :
          (second == null ? first.ToArray() :
          System.Linq.Enumerable.Except(first, second, IdComparer<T>.Instance).ToArray());
    }
  }
}
