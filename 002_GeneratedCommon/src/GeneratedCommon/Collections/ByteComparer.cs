/*
 * Compares bytes by value and hashes each to itself (0 to 255); it is a struct, as
 * CompactDictionary's TComparer must be.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Collections
{
    public struct ByteComparer : IEqualityComparer<byte>
    {
        public bool Equals(byte x, byte y)
        {
            return x == y;
        }

        public int GetHashCode(byte obj)
        {
            return obj;
        }
    }
}
