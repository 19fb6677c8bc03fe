/*
 * Helpers for a dequeue that does not throw and for tuple-style deconstruction of key-value pairs.
 */
using System.Collections.Generic;

namespace GeneratedCommon.Collections
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Checks Count first, so an empty queue returns false with a default value instead of
        /// Dequeue throwing.
        /// </summary>
        public static bool TryDequeue<T>(this Queue<T> queue, out T value)
        {
            if (queue.Count == 0)
            {
                value = default(T);
                return false;
            }

            value = queue.Dequeue();
            return true;
        }

        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> kv, out TKey key, out TValue value)
        {
            var tKey = kv.Key;
            var tValue = kv.Value;
            key = tKey;
            value = tValue;
        }
    }
}
