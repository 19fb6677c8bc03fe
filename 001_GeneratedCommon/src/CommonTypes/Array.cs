/*
 * Wraps a T[] as a type alias whose equality is reference equality of the underlying array, not a
 * comparison of its elements.
 */
using System;

namespace GeneratedCommon.CommonTypes
{
	public struct Array<T> : ITypeAlias<T[]>, ITypeAlias, IEquatable<Array<T>>
	{
		private readonly T[] _value;

		public T[] Value => _value;
		object ITypeAlias.Value => _value;

		public Array(T[] value)
		{
			_value = value;
		}

		public static explicit operator T[](Array<T> x) => x._value;
		public static explicit operator Array<T>(T[] x) => new Array<T>(x);
		public static bool operator ==(Array<T> x, Array<T> y) => x._value == y._value;
		public static bool operator !=(Array<T> x, Array<T> y) => !(x._value == y._value);

		/// <summary>
		/// Two wrappers are equal only when they hold the same array instance or both hold null.
		/// Separate arrays with equal contents are not equal.
		/// </summary>
		public bool Equals(Array<T> other) => _value == null ? other._value == null : _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Array<T> other && Equals(other);
		public override int GetHashCode() => _value?.GetHashCode() ?? 0;
	}
}
