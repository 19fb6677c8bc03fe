/*
 * Wraps an id of any boxed type and defines equality, hashing and ordering over that boxed value.
 * Equality uses Object.Equals, so the runtime type matters: Identity(5) and Identity(5L) are not
 * equal. The default value holds null, has HasValue false, hashes to 0, and equals any other empty
 * identity.
 */
using System;

namespace WelneLio.Inventories
{
  public struct Identity : IEquatable<Identity>, IComparable<Identity>, IComparable
  {
    public Identity(object value) { this.Value = value; }

    /// <summary>int型の値を保持する、
    /// <see cref="Identity"/>型の新しいインスタンスを初期化します。</summary>
    /// <param name="value">保持する値です。</param>
    public Identity(int value) { this.Value = value; }

    /// <summary>int?型の値を保持する、
    /// <see cref="Identity"/>型の新しいインスタンスを初期化します。</summary>
    /// <param name="value">保持する値です。</param>
    public Identity(int? value) { this.Value = value; }

    /// <summary>long型の値を保持する、
    /// <see cref="Identity"/>型の新しいインスタンスを初期化します。</summary>
    /// <param name="value">保持する値です。</param>
    public Identity(long value) { this.Value = value; }

    /// <summary>long?型の値を保持する、
    /// <see cref="Identity"/>型の新しいインスタンスを初期化します。</summary>
    /// <param name="value">保持する値です。</param>
    public Identity(long? value) { this.Value = value; }

    /// <summary>
    /// Holds the boxed id. A null int? or long? is stored as null, and a non-null one is boxed as
    /// its plain int or long, so it equals the matching non-nullable Identity.
    /// </summary>
    public object Value { get; }

    /// <summary>ID内部に値を保持しているか調べます。</summary>
    public bool HasValue => Value != null;

    #region Equality Members

    public bool Equals(Identity other) => Object.Equals(Value, other.Value);
    public override bool Equals(object obj)
    {
      if (obj is Identity) return Object.Equals(this.Value, ((Identity)obj).Value);

      return false;
    }

    public override int GetHashCode() => Value?.GetHashCode() ?? 0;

    public static bool operator ==(Identity x, Identity y) => Object.Equals(x.Value, y.Value);
    public static bool operator !=(Identity x, Identity y) => !Object.Equals(x.Value, y.Value);
    #endregion

    /// <summary>
    /// Uses the boxed type's own CompareTo, so both Values must be of the same comparable type; obj
    /// must be an Identity.
    /// </summary>
    public int CompareTo(Identity other) => ((IComparable)Value).CompareTo(other.Value);
    public int CompareTo(object obj) => CompareTo((Identity)obj);
    public int CompareTo(int obj) => CompareTo(new Identity(obj));
    public int CompareTo(long obj) => CompareTo(new Identity(obj));
    public int CompareTo<T>(T obj) where T : GeneratedCommon.ITypeAlias<int> => CompareTo(new Identity(obj.Value));

    /// <summary>
    /// Unboxes directly, so it succeeds only when IsInt is true.
    /// </summary>
    public int AsInt() => (int)Value;
    public bool IsInt() => Value is int;

    public override string ToString() => Value?.ToString();
  }
}
