/*
 * Stores a plain multiplier as a double with no denominator, where 1 means unchanged, so x *
 * Ratio(1.5) is simply 1.5 times x.
 */
using System;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 値の範囲は0以上。
	/// </summary>
	public struct Ratio : ITypeAlias<double>, ITypeAlias, IEquatable<Ratio>
	{
		private readonly double _value;

		public static double operator *(double x, Ratio y) => x * y._value;
		public static double operator *(Ratio x, double y) => y * x._value;
		/// <summary>
		/// Chaining two ratios multiplies them: 1.2 and 1.5 give 1.8.
		/// </summary>
		public static Ratio operator *(Ratio x, Ratio y) => new Ratio(x._value * y._value);

		public double Value => _value;
		object ITypeAlias.Value => _value;

		public Ratio(double value)
		{
			_value = value;
		}

		public static explicit operator double(Ratio x) => x._value;
		public static explicit operator Ratio(double x) => new Ratio(x);
		/// <summary>
		/// Doubles are compared exactly. Also, == is false for NaN, while Equals treats two NaN
		/// values as equal.
		/// </summary>
		public static bool operator ==(Ratio x, Ratio y) => x._value == y._value;
		public static bool operator !=(Ratio x, Ratio y) => !(x._value == y._value);

		public bool Equals(Ratio other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Ratio other && _value.Equals(other._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
