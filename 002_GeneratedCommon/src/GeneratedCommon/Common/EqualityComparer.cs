/*
 * Comparers for uint and int that use == and the values' own hash codes; because they are structs,
 * they can be used as generic type arguments without a heap allocation.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Common
{
    public struct UIntEqualityComparer : IEqualityComparer<uint>
    {
        public bool Equals(uint x, uint y)
        {
            return x == y;
        }

        public int GetHashCode(uint obj)
        {
            return obj.GetHashCode();
        }
    }

    public struct IntEqualityComparer : IEqualityComparer<int>
    {
        public bool Equals(int x, int y)
        {
            return x == y;
        }

        public int GetHashCode(int obj)
        {
            return obj.GetHashCode();
        }
    }
}
