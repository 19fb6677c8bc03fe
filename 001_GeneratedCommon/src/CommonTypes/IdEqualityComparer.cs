/*
 * Compares ids by their int value, the same rule Id's own equality uses, without going through
 * object Equals.
 */
using System.Collections.Generic;

namespace GeneratedCommon.CommonTypes
{
	public struct IdEqualityComparer<T> : IEqualityComparer<Id<T>>
	{
		public bool Equals(Id<T> x, Id<T> y)
		{
			return x.Value == y.Value;
		}

		public int GetHashCode(Id<T> obj)
		{
			return obj.Value.GetHashCode();
		}
	}
}
