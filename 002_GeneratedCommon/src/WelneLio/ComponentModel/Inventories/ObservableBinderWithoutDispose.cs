using WelneLio.Collections;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.ComponentModel.Inventories {
    internal partial class ObservableBinderWithoutDispose<TSource, TTarget> {
        /// <summary>
        /// The list is filled anew from the source items, sorted and capped by Max.
        /// </summary>
        public override void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems) {
            collection.Reset(Select(sourceItems) ?? Enumerable.Empty<TTarget>());
        }
    }
}
