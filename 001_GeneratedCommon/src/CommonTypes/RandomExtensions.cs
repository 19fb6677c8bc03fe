/*
 * Decides whether a random draw succeeds for a probability given as a Percentage, Permyriad or
 * PerMillion. A probability of zero or less never hits, and one of full certainty or more always
 * hits, without drawing.
 */
using WelneLio.Randoms;
using System.Diagnostics.Contracts;

namespace GeneratedCommon.CommonTypes
{
	public static class RandomExtensions
	{
		/// <summary>
		/// <see cref="Percentage"/>で表す確率が成功したか判定します。
		/// </summary>
		public static bool Hit(this RandomBase random, Percentage probability)
		{
			if (probability.Value <= 0) return false;
			if (probability.Quotient >= 1) return true;

			// % 1 keeps only the fractional part of the draw. A draw equal to the quotient counts
			// as a hit.
			double r = random.NextDouble() % 1;
			return r <= probability.Quotient;
		}

		/// <summary>
		/// <see cref="Permyriad"/>で表す確率が成功したか判定します。
		/// </summary>
		public static bool Hit(this RandomBase random, Permyriad probability)
		{
			return HitInternal(random, probability.Value, Permyriad.Denominator);
		}

		/// <summary>
		/// <see cref="PerMillion"/>で表す確率が成功したか判定します。
		/// </summary>
		public static bool Hit(this RandomBase random, PerMillion probability)
		{
			return HitInternal(random, probability.Value, PerMillion.Denominator);
		}

		/// <summary>
		/// 同じ目が出やすい乱数のため、乱数の間隔を広げて生成した値で判定する必要があります。
		/// </summary>
		private static bool HitInternal(RandomBase random, int probability, int max)
		{
			if (probability <= 0) return false;
			if (probability >= max) return true;

			// Draws with bounds 1 and max + 1, and a draw at or below probability is a hit. For
			// example, Permyriad(2500) hits when the draw is 2500 or less.
			uint r = random.NextUInt(1, (uint)(max + 1));
			return r <= probability;
		}
	}
}
