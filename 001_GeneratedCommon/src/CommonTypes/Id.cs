/*
 * Gives int identifiers a separate type for each associated entity, so ids of different entities
 * cannot be mixed without an explicit cast. It also converts them to WelneLio Identity values for
 * inventory lookups. The struct is immutable, and its arithmetic operators return new ids.
 */
using WelneLio.Inventories;
using System;


namespace GeneratedCommon.CommonTypes
{
	public struct Id<TAssociated> : ITypeAlias<int>, ITypeAlias, IEquatable<Id<TAssociated>>, IIdentifiable
	{
		private readonly int _value;

		public override string ToString()
		{
			return _value.ToString();
		}
		
		public Identity ToIdentity()
		{
			return new Identity(_value);
		}
		
		/// <summary>
		/// Int arithmetic is unchecked unless checked arithmetic is enabled, so an id at
		/// int.MaxValue plus 1 wraps to int.MinValue.
		/// </summary>
		public static Id<TAssociated> operator +(Id<TAssociated> id, int x) => new Id<TAssociated>(id.Value + x);
		public static Id<TAssociated> operator -(Id<TAssociated> id, int x) => new Id<TAssociated>(id.Value - x);
		/// <summary>
		/// For example, ++ on Id 5 gives a new Id 6, reassigned to the variable.
		/// </summary>
		public static Id<TAssociated> operator ++(Id<TAssociated> id) => id + 1;
		public static Id<TAssociated> operator --(Id<TAssociated> id) => id - 1;

		public int Value => _value;
		object ITypeAlias.Value => _value;

		public Id(int value)
		{
			_value = value;
		}

		public static explicit operator int(Id<TAssociated> x) => x._value;
		public static explicit operator Id<TAssociated>(int x) => new Id<TAssociated>(x);
		public static bool operator ==(Id<TAssociated> x, Id<TAssociated> y) => x._value == y._value;
		public static bool operator !=(Id<TAssociated> x, Id<TAssociated> y) => !(x._value == y._value);

		/// <summary>
		/// Equality and hashing depend only on the int value. The type parameter carries no data.
		/// </summary>
		public bool Equals(Id<TAssociated> other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Id<TAssociated> other && _value.Equals(other._value);
		public override int GetHashCode() => _value.GetHashCode();

		/// <summary>
		/// Gives the same Identity as ToIdentity.
		/// </summary>
		Identity IIdentifiable.Id => new Identity(Value);
	}
}
