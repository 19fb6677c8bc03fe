using WelneLio.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.ComponentModel.Inventories {
    internal partial class ObservableBinderWithDispose<TSource, TTarget> {
        /// <summary>
        /// Every entry is disposed before the list is filled anew from the source items.
        /// </summary>
        public override void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems) {
            foreach (var existing in collection) {
                existing?.Dispose();
            }
            collection.Reset(Select(sourceItems) ?? Enumerable.Empty<TTarget>());
        }
    }
}
