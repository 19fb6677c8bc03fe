/*
 * Selector that orders by an arbitrary key instead of Id: one delegate extracts the key from a
 * source, another from a target, and the supplied comparer ranks the keys. Compare ranks a new
 * source against an existing target for binary search, the Comparer property sorts sources for the
 * initial fill, and Select maps through the selector delegate.
 */
using System.Collections.Generic;

namespace WelneLio.ComponentModel.Inventories.Binders {
    class SelectorSTO<TSource, TTarget, TOrder> : ISelector<TSource, TTarget>
        {
        private readonly SelectorFunc<TSource, TTarget> _selector;
        private readonly SourceToOrderFunc<TSource, TOrder> _sourceToOrder;
        private readonly TargetToOrderFunc<TTarget, TOrder> _targetToOrder;
        private readonly IComparer<TOrder> _comparer;

        public SelectorSTO(SelectorFunc<TSource, TTarget> selector, SourceToOrderFunc<TSource, TOrder> sourceToOrder, TargetToOrderFunc<TTarget, TOrder> targetToOrder, IComparer<TOrder> comparer) {
            _selector = selector;
            _sourceToOrder = sourceToOrder;
            _targetToOrder = targetToOrder;
            _comparer = comparer;
            // Built once here, so every read of Comparer returns the same instance using the same
            // key delegate and comparer.
            Comparer = new SourceComparer(_sourceToOrder, _comparer);
        }

        public IComparer<TSource> Comparer { get; }

        public int Compare(TSource newElement, TTarget existingElement) => _comparer.Compare(_sourceToOrder(newElement), _targetToOrder(existingElement));

        public TTarget Select(TSource source, TTarget oldInstance = default(TTarget)) => _selector(source, oldInstance);

        struct SourceComparer : IComparer<TSource> {
            private SourceToOrderFunc<TSource, TOrder> _getOrder;
            private IComparer<TOrder> _comparer;

            internal SourceComparer(SourceToOrderFunc<TSource, TOrder> getOrder, IComparer<TOrder> comparer) {
                _getOrder = getOrder;
                _comparer = comparer;
            }

            public int Compare(TSource x, TSource y) => _comparer.Compare(_getOrder(x), _getOrder(y));
        }
    }
}
