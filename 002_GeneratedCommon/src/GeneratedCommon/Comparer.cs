/*
 * Struct comparers for IComparable types; the negated one flips the sign of another struct
 * comparer to reverse its ordering.
 */
using System;
using System.Collections.Generic;

namespace GeneratedCommon {
    public struct ComparableComparer<T> : IComparer<T> where T : IComparable<T> {

        public int Compare(T x, T y) {
            return x.CompareTo(y);
        }
    }

    public struct NegatedComparer<T, TComparer> : IComparer<T> where T : IComparable<T> where TComparer : struct, IComparer<T> {

        public int Compare(T x, T y) {
            // The struct constraint lets default(TComparer) stand in for an instance, so no
            // comparer field is needed.
            var c = default(TComparer);
            return -c.Compare(x, y);
        }
    }
}
