/*
 * Equality comparer for Identity keys that uses Identity's == operator for equality and its own
 * GetHashCode for hashing.
 */
using System.Collections.Generic;

namespace WelneLio.Inventories
{
    public struct IdEqualityComparer : IEqualityComparer<Identity>
    {
        public bool Equals(Identity x, Identity y)
        {
            return x == y;
        }

        public int GetHashCode(Identity obj)
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return obj.GetHashCode();
        }
    }
}
