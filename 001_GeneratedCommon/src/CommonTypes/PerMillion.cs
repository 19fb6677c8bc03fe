/*
 * Stores a ratio in millionths as an int, where 1000000 means 1, and scales numbers by it.
 * Products with an int widen both sides to long, so 3000 * PerMillion(1500000) computes 4500000000
 * / 1000000 = 4500 without overflowing int.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// 値の範囲は0以上。分母は<see cref="Denominator"/>。
	/// </summary>
	public struct PerMillion : ITypeAlias<int>, ITypeAlias, IEquatable<PerMillion>
	{
		internal const int Denominator = 1000000;
		public static readonly PerMillion Zero = new PerMillion(0);
		public static readonly PerMillion Unit = new PerMillion(Denominator);

		private readonly int _value;

		public double Quotient => Value / (double)Denominator;

		/// <summary>
		/// The division is done in long before the result becomes a double, so the fraction is
		/// dropped: 3 * PerMillion(500000) gives 1, not 1.5. The double overloads keep the
		/// fraction.
		/// </summary>
		public static double operator *(int x, PerMillion y) => (long)x * (long)y._value / Denominator;
		public static double operator *(double x, PerMillion y) => x * y._value / Denominator;
		public static double operator *(PerMillion x, int y) => (long)y * (long)x._value / Denominator;
		public static double operator *(PerMillion x, double y) => y * x._value / Denominator;
		/// <summary>
		/// Multiplies two ratios and truncates the result: 500000 * 500000 / 1000000 = 250000, that
		/// is, 0.5 × 0.5 = 0.25.
		/// </summary>
		public static PerMillion operator *(PerMillion x, PerMillion y)
			=> new PerMillion((int)((long)x._value * (long)y._value / Denominator));

		/// <summary>
		/// Combines two multipliers by adding their offsets from 1. For example, 1200000 and
		/// 1100000 give 1300000 (1.3), not 1.32.
		/// </summary>
		public static PerMillion AddRatio(PerMillion a, PerMillion b)
			=> new PerMillion(a.Value + b.Value - Denominator);

		/// <summary>
		/// Applies the same rule to any number of items. An empty sequence gives Unit.
		/// </summary>
		public static PerMillion SumRatio(IEnumerable<PerMillion> items)
			=> new PerMillion(items.Sum(a => a.Value - Denominator) + Denominator);

		public int Value => _value;
		object ITypeAlias.Value => _value;

		public PerMillion(int value)
		{
			_value = value;
		}

		public static explicit operator int(PerMillion x) => x._value;
		public static explicit operator PerMillion(int x) => new PerMillion(x);
		public static bool operator ==(PerMillion x, PerMillion y) => x._value == y._value;
		public static bool operator !=(PerMillion x, PerMillion y) => !(x._value == y._value);

		public bool Equals(PerMillion other) => _value.Equals(other._value);
		public override bool Equals(object obj) => obj is PerMillion other && _value.Equals(other._value);
		public override int GetHashCode() => _value.GetHashCode();
	}
}
