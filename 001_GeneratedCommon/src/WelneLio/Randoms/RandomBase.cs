namespace WelneLio.Randoms
{
	/// <summary>
	/// A seeded source of random numbers; every draw is made from NextUInt.
	/// </summary>
	public abstract class RandomBase
	{
		/// <summary>
		/// A uniformly distributed value over the whole uint range.
		/// </summary>
		public abstract uint NextUInt();

		/// <summary>
		/// From minInclusive up to, but not including, maxExclusive; an empty range gives minInclusive.
		/// </summary>
		public uint NextUInt(uint minInclusive, uint maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return minInclusive + (uint)(NextUInt() % (ulong)(maxExclusive - minInclusive));
		}

		/// <summary>
		/// From 0 up to, but not including, maxExclusive.
		/// </summary>
		public int Next(int maxExclusive) => Next(0, maxExclusive);

		public int Next(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return (int)(minInclusive + (long)(NextUInt() % (ulong)((long)maxExclusive - minInclusive)));
		}

		/// <summary>
		/// From 0 up to, but not including, 1.
		/// </summary>
		public double NextDouble() => NextUInt() / 4294967296.0;
	}
}
