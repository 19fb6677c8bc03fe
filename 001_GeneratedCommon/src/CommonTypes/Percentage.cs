/*
 * Stores a ratio in hundredths as a double, where 100 means 1, and scales numbers by it. All
 * products are computed in double, so fractions are kept: 3 * Percentage(50) gives 1.5.
 */
using System;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 値の範囲は0以上。分母は<see cref="Denominator"/>。
	/// </summary>
	public struct Percentage : ITypeAlias<double>, ITypeAlias, IEquatable<Percentage>
	{
		internal const int Denominator = 100;
		public static readonly Percentage Zero = new Percentage(0);
		public static readonly Percentage Unit = new Percentage(Denominator);

		private readonly double _value;

		/// <summary>
		/// For example, Percentage(25).Quotient is 0.25, and Percentage(150).Quotient is 1.5.
		/// </summary>
		public double Quotient => Value / (double)Denominator;

		public static double operator *(int x, Percentage y) => x * y._value / Denominator;
		public static double operator *(double x, Percentage y) => x * y._value / Denominator;
		public static double operator *(Percentage x, int y) => y * x._value / Denominator;
		public static double operator *(Percentage x, double y) => y * x._value / Denominator;
		/// <summary>
		/// Multiplying two percentages divides by 100 once: 50 * 50 / 100 = 25, that is, 0.5 × 0.5
		/// = 0.25.
		/// </summary>
		public static Percentage operator *(Percentage x, Percentage y)
			=> new Percentage(x._value * y._value / Denominator);

		public double Value => _value;
		object ITypeAlias.Value => _value;

		public Percentage(double value)
		{
			_value = value;
		}

		public static explicit operator double(Percentage x) => x._value;
		public static explicit operator Percentage(double x) => new Percentage(x);
		/// <summary>
		/// Doubles are compared exactly. Also, == is false for NaN, while Equals treats two NaN
		/// values as equal.
		/// </summary>
		public static bool operator ==(Percentage x, Percentage y) => x._value == y._value;
		public static bool operator !=(Percentage x, Percentage y) => !(x._value == y._value);

		public bool Equals(Percentage other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Percentage other && _value.Equals(other._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
