/*
 * Builds a fixed, insert-only hash set from a sequence in one pass and answers membership queries
 * by open addressing. The bucket array is a power of two at least twice the item count, so hashes
 * are masked rather than divided and probes always find an empty bucket. The constructor and
 * Contains share one probe sequence and use a default instance of the comparer struct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Collections
{
    public struct CompactSet<TKey, TComparer>
        where TComparer : struct, IEqualityComparer<TKey>
    {
        /// <summary>
        /// Odd step, so in a power-of-two table the probe sequence visits every bucket before
        /// repeating.
        /// </summary>
        const int Skip = 655883;

        public bool IsNull => _buckets == null;

        Bucket[] _buckets;

        public CompactSet(IEnumerable<TKey> values)
        {
            var capacity = values.Count() * 2;
            var tableSize = PowerOf2(capacity);
            _buckets = new Bucket[tableSize];
            var mask = tableSize - 1;

            var comparer = default(TComparer);

            foreach (var item in values)
            {
                // Masking also keeps negative hash codes in range; equal items are not merged, so
                // a duplicate takes a further bucket.
                var hash = comparer.GetHashCode(item) & mask;

                while (true)
                {
                    ref var b = ref _buckets[hash];
                    if (!b.HasValue)
                    {
                        b.HasValue = true;
                        b.Key = item;
                        break;
                    }

                    hash = (hash + Skip) & mask;
                }
            }
        }

        static int PowerOf2(int x)
        {
            var i = 1;
            while (i < x)
            {
                i <<= 1;
            }
            return i;
        }

        public bool Contains(TKey key)
        {
            var mask = _buckets.Length - 1;
            var hash = default(TComparer).GetHashCode(key) & mask;
            var comparer = default(TComparer);

            while (true)
            {
                ref var b = ref _buckets[hash];
                if (!b.HasValue)
                {
                    return false;
                }
                if (comparer.Equals(b.Key, key))
                {
                    return true;
                }

                hash = (hash + Skip) & mask;
            }
        }

        struct Bucket
        {
            public bool HasValue;
            public TKey Key;
        }
    }
}
