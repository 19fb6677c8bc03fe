/*
 * Turns numeric, string and time values into Identity. Small integers are widened to int and
 * larger ones to long, so ids from different source types compare equal under Identity's
 * type-sensitive equality.
 */
using System;

namespace WelneLio.Inventories
{
  public static class IdentityExtensions
  {
    /// <summary>
    /// Returns null both for a missing Identity and for one whose Value is null; otherwise Value
    /// must be a boxed int.
    /// </summary>
    public static int? AsInt(this Identity? id) =>
        id == null || !id.Value.HasValue ? default(int?) : (int)id.Value.Value;

    /// <summary>
    /// byte, sbyte, short and ushort widen implicitly, so these calls pick the int constructor and
    /// store an int.
    /// </summary>
    public static Identity ToIdentity(this byte id) => new Identity(id);
    public static Identity ToIdentity(this sbyte id) => new Identity(id);
    public static Identity ToIdentity(this short id) => new Identity(id);
    public static Identity ToIdentity(this ushort id) => new Identity(id);
    public static Identity ToIdentity(this int id) => new Identity(id);
    /// <summary>
    /// The value is stored as int rather than uint, so the result equals ToIdentity of the same
    /// int; ulong is likewise stored as long.
    /// </summary>
    public static Identity ToIdentity(this uint id) => new Identity((int)id);
    public static Identity ToIdentity(this long id) => new Identity(id);
    public static Identity ToIdentity(this ulong id) => new Identity((long)id);
    public static Identity ToIdentity(this string id) => new Identity(id);
    /// <summary>
    /// Only Ticks is kept, so two offsets with the same clock time but different offsets give equal
    /// identities.
    /// </summary>
    public static Identity ToIdentity(this DateTimeOffset id) => new Identity(id.Ticks);
    /// <summary>
    /// The conditional has type int?, so null gives an empty Identity and any other value stores an
    /// int.
    /// </summary>
    public static Identity ToIdentity(this byte? id) => new Identity(id == null ? default(int?) : id);
    public static Identity ToIdentity(this sbyte? id) => new Identity(id == null ? default(int?) : id);
    public static Identity ToIdentity(this short? id) => new Identity(id == null ? default(int?) : id);
    public static Identity ToIdentity(this ushort? id) => new Identity(id == null ? default(int?) : id);
    public static Identity ToIdentity(this int? id) => new Identity(id);
    public static Identity ToIdentity(this uint? id) => new Identity(id == null ? default(int?) : (int)id);
    public static Identity ToIdentity(this long? id) => new Identity(id);
    public static Identity ToIdentity(this ulong? id) => new Identity(id == null ? default(long?) : (long)id);
    public static Identity ToIdentity(this DateTimeOffset? id) => new Identity(id == null ? default(long?) : id.Value.Ticks);
  }
}
