/*
 * Maps a source to a different target type through a supplied delegate and orders both sides by
 * Id, so a binder can binary-search targets using a source.
 */
using WelneLio.Inventories;
using System;
using System.Collections.Generic;

namespace WelneLio.ComponentModel.Inventories.Binders {
    class SelectorST<TSource, TTarget> : ISelector<TSource, TTarget> where TSource : IIdentifiable where TTarget : IIdentifiable {
        private readonly SelectorFunc<TSource, TTarget> _selector;

        public SelectorST(SelectorFunc<TSource, TTarget> selector) {
            _selector = selector;
        }

        public IComparer<TSource> Comparer => new SourceComparer();

        public int Compare(TSource newElement, TTarget existingElement) => newElement.Id.CompareTo(existingElement.Id);

        /// <summary>
        /// The delegate receives the existing target when replacing and default for a new entry, so
        /// it can reuse or rebuild the target.
        /// </summary>
        public TTarget Select(TSource source, TTarget oldInstance = default(TTarget)) => _selector(source, oldInstance);

        struct SourceComparer : IComparer<TSource> {
            public int Compare(TSource x, TSource y) => x.Id.CompareTo(y.Id);
        }
    }
}
