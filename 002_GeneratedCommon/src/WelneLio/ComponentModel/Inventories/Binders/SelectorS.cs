/*
 * Identity selector for binders whose source and target types match: Select returns the source
 * unchanged, and every comparison orders elements by Id.
 */
using WelneLio.Inventories;
using System;
using System.Collections.Generic;

namespace WelneLio.ComponentModel.Inventories.Binders {
    class SelectorS<TSource> : ISelector<TSource, TSource> where TSource : IIdentifiable {
        public IComparer<TSource> Comparer => new SourceComparer();

        public int Compare(TSource newElement, TSource existingElement) => newElement.Id.CompareTo(existingElement.Id);

        public TSource Select(TSource source, TSource oldInstance = default(TSource))
            => source;

        struct SourceComparer : IComparer<TSource> {
            public int Compare(TSource x, TSource y) => x.Id.CompareTo(y.Id);
        }
    }
}; 
