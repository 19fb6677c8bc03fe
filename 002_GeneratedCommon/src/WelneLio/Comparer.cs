/*
 * Adapters that turn delegates into IComparer<T> and IEqualityComparer<T> instances.
 * SequentialDelegateComparer chains several comparisons so that later ones only break ties left by
 * earlier ones. Its key-selector constructors turn each selector into a pairwise CompareTo call
 * before passing the array to the constructor that stores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio
{
    public class DelegateComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _comparer;

        public DelegateComparer(
            Func<T, T, int> comparer)
        {
            _comparer = comparer;
        }

        public int Compare(T x, T y)
            => _comparer(x, y);
    }

    public class SequentialDelegateComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int>[] _comparers;

        public SequentialDelegateComparer(
            params Func<T, IComparable>[] getOrderFunctions)
            : this(getOrderFunctions
                .Select(f => new Func<T, T, int>((u1, u2) =>
                    f(u1).CompareTo(f(u2))))
                .ToArray())
        {
        }

        public SequentialDelegateComparer(
            params Func<T, int>[] getOrderFunctions)
            : this(getOrderFunctions
                  .Select(f => new Func<T, T, int>((u1, u2) =>
                      f(u1).CompareTo(f(u2))))
                  .ToArray())
        {
        }

        public SequentialDelegateComparer(
            params Func<T, T, int>[] comparers)
        {
            _comparers = comparers;
        }

        /// <summary>
        /// The first non-zero result decides; e.g. with keys A then B, for items (1, 5) and (1, 3),
        /// A gives 0 and B gives a positive value, so x sorts after y. With no comparers, every
        /// pair compares equal.
        /// </summary>
        public int Compare(T x, T y)
        {
            foreach (var comparer in _comparers)
            {
                var res = comparer(x, y);
                if (res != 0)
                    return res;
            }
            return 0;
        }
    }

    public class DelegateEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;

        public DelegateEqualityComparer(
            Func<T, T, bool> equals)
        {
            _equals = equals;
        }

        public bool Equals(T x, T y)
            => _equals(x, y);

        public int GetHashCode(T obj)
            => obj.GetHashCode();
    }
}
