/*
 * Stores a ratio in ten-thousandths as an int, where 10000 means 1, and converts between it and
 * plain numbers. Int products widen to long and divide in integer arithmetic before becoming a
 * double, so 3 * Permyriad(5000) is 1. The double overloads give 1.5.
 */
using System;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 値の範囲は0以上。分母は<see cref="Denominator"/>。
	/// </summary>
	public struct Permyriad : ITypeAlias<int>, ITypeAlias, IEquatable<Permyriad>
	{
		internal const int Denominator = 10000;
		public static readonly Permyriad Zero = new Permyriad(0);
		public static readonly Permyriad Unit = new Permyriad(Denominator);

		private readonly int _value;

		public double Quotient => (double)Value / Denominator;

		public static double operator *(int x, Permyriad y) => (long)x * (long)y._value / Denominator;
		public static double operator *(double x, Permyriad y) => x * y._value / Denominator;
		public static double operator *(Permyriad x, int y) => (long)y * (long)x._value / Denominator;
		public static double operator *(Permyriad x, double y) => y * x._value / Denominator;
		/// <summary>
		/// For example, 500 * 500 / 10000 = 25: 5% of 5% is 0.25%.
		/// </summary>
		public static Permyriad operator *(Permyriad x, Permyriad y)
			=> new Permyriad((int)((long)x._value * (long)y._value / Denominator));
		/// <summary>
		/// Builds a ratio from a fraction, truncating toward zero: Division(1, 3) computes 10000 /
		/// 3 = 3333. The numerator is widened to long before multiplying. A zero denominator throws
		/// DivideByZeroException in the integer overloads.
		/// </summary>
		public static Permyriad Division(int numerator, int denominator) => new Permyriad((int)(numerator * (long)Denominator / denominator));
		public static Permyriad Division(long numerator, long denominator) => new Permyriad((int)(numerator * (long)Denominator / denominator));
		/// <summary>
		/// This overload works in float, so it keeps fewer significant digits than the double
		/// overload.
		/// </summary>
		public static Permyriad Division(float numerator, float denominator) => new Permyriad((int)(numerator * (float)Denominator / denominator));
		public static Permyriad Division(double numerator, double denominator) => new Permyriad((int)(numerator * Denominator / denominator));

		public int Value => _value;
		object ITypeAlias.Value => _value;

		public Permyriad(int value)
		{
			_value = value;
		}

		public static explicit operator int(Permyriad x) => x._value;
		public static explicit operator Permyriad(int x) => new Permyriad(x);
		public static bool operator ==(Permyriad x, Permyriad y) => x._value == y._value;
		public static bool operator !=(Permyriad x, Permyriad y) => !(x._value == y._value);

		public bool Equals(Permyriad other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is Permyriad other && _value.Equals(other._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
