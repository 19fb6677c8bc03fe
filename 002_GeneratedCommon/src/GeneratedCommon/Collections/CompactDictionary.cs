/*
 * Builds a fixed hash table once from key-value pairs and answers lookups by stepping through
 * buckets; nothing is added or removed afterwards. The table size is a power of two at least twice
 * the item count, so a mask replaces modulo and at least half the buckets stay empty. Both TryGet
 * overloads retrace the probe path the constructor used, so they need the same hash for a key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeneratedCommon.Collections
{
    /// <summary>
    /// Read-only open-addressing hash table built once from a sequence, on the model of
    /// <see cref="CompactSet{TKey, TComparer}"/>. A default instance has no table: check IsNull
    /// before TryGet.
    /// </summary>
    public struct CompactDictionary<TKey, TValue, TComparer>
        where TComparer : struct, IEqualityComparer<TKey>
    {
        /// <summary>
        /// Probe step; because it is odd, it visits every bucket of a power-of-two table before
        /// repeating, so insertion always finds a free slot.
        /// </summary>
        const int Skip = 655883;

        public bool IsNull => _buckets == null;

        Bucket[] _buckets;

        public CompactDictionary(IEnumerable<KeyValuePair<TKey, TValue>> values)
        {
            var items = values.ToArray();
            // Example: 5 items give PowerOf2(10) = 16 buckets and mask 15; 0 items give a single
            // empty bucket.
            var tableSize = PowerOf2(items.Length * 2);
            _buckets = new Bucket[tableSize];
            var mask = tableSize - 1;
            var comparer = default(TComparer);

            foreach (var item in items)
            {
                // Masking with tableSize - 1 also clears the sign bit, so a negative hash still
                // gives a valid index.
                var hash = comparer.GetHashCode(item.Key) & mask;

                while (true)
                {
                    ref var b = ref _buckets[hash];
                    // Duplicate keys are each stored; a lookup meets the one added first, because
                    // later copies probe past it.
                    if (!b.HasValue)
                    {
                        b.HasValue = true;
                        b.Key = item.Key;
                        b.Value = item.Value;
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

        public bool TryGet(TKey key, out TValue value)
        {
            var mask = _buckets.Length - 1;
            var comparer = default(TComparer);
            var hash = comparer.GetHashCode(key) & mask;

            while (true)
            {
                ref var b = ref _buckets[hash];
                // An empty bucket ends the search, since the constructor would have filled it
                // before going further along this key's path.
                if (!b.HasValue) break;
                if (comparer.Equals(b.Key, key))
                {
                    value = b.Value;
                    return true;
                }

                hash = (hash + Skip) & mask;
            }

            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Looks up by a key of another type; TOtherComparer's hash of it must agree with
        /// TComparer's hash of the stored key.
        /// </summary>
        public bool TryGet<TOtherKey, TOtherComparer>(TOtherKey key, out TValue value)
            where TOtherComparer : struct, IAsymmetricEqualityComparer<TKey, TOtherKey>
        {
            var mask = _buckets.Length - 1;
            var comparer = default(TOtherComparer);
            var hash = comparer.GetHashCode2(key) & mask;

            while (true)
            {
                ref var b = ref _buckets[hash];
                if (!b.HasValue) break;
                if (comparer.Equals(b.Key, key))
                {
                    value = b.Value;
                    return true;
                }

                hash = (hash + Skip) & mask;
            }

            value = default(TValue);
            return false;
        }

        /// <summary>
        /// HasValue tells a filled bucket from one holding a default key and value.
        /// </summary>
        struct Bucket
        {
            public bool HasValue;
            public TKey Key;
            public TValue Value;
        }
    }
}
