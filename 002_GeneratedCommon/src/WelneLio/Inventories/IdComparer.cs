/*
 * Supplies comparers for identities: three ordering comparers that unbox each Identity's Value as
 * a fixed type, and a per-type equality comparer that matches items by their Id.
 */
using System;
using System.Collections.Generic;

namespace WelneLio.Inventories
{
  public static class IdComparer
  {
    /// <summary>int型の値を保持する場合に有効です。</summary>
    public static readonly IComparer<Identity> IntComparer = new Comperer<int>();

    /// <summary>long型の値を保持する場合に有効です。</summary>
    public static readonly IComparer<Identity> LongComparer = new Comperer<long>();

    /// <summary>string型の値を保持する場合に有効です。</summary>
    public static readonly IComparer<Identity> StringComparer = new Comperer<string>();

    /// <summary>
    /// Both Values are cast to TValue, so every Identity compared must hold exactly that type; the
    /// int comparer cannot order a long-valued Identity.
    /// </summary>
    private struct Comperer<TValue> : IComparer<Identity> where TValue : IComparable<TValue>
    {
      public int Compare(Identity x, Identity y)
      {
        var vX = (TValue)x.Value;
        return vX.CompareTo((TValue)y.Value);
      }
    }
  }

  public static class IdComparer<T> where T : IIdentifiable
  {
    public static readonly IEqualityComparer<T> Instance =
        new DelegateEqualityComparer<T>((x, y) =>
        {
          // Two null items count as equal and a single null never matches; otherwise only the Ids
          // are compared, using Identity equality.
          if (x == null && y == null) return true;
          if (x == null || y == null) return false;
          return x.Id.Equals(y.Id);
        });
  }
}
