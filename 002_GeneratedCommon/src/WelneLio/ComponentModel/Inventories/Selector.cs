/*
 * Builds selectors through a factory and adapts collections into change-notifying views.
 * FilteredObservableCollection is a read-only live view of an ObservableCollection: every read
 * filters the source again, and each source change event is raised again with its items filtered
 * and its indices recounted against the filtered sequence. InventoryAsObservable exposes an
 * inventory's Changed stream as INotifyCollectionChanged, gives each attached handler its own
 * subscription and uses item ids as event indices. Both types keep an event link to their source
 * until it is released: through Dispose for the filtered view, and through handler removal for the
 * inventory wrapper.
 */
using WelneLio.Collections;
using WelneLio.ComponentModel.Inventories.Binders;
using WelneLio.Inventories;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace WelneLio.ComponentModel.Inventories
{
    public static class Selector
    {
        public static ISelector<TSource, TSource> Create<TSource>() where TSource : IIdentifiable
            => new SelectorS<TSource>();

        /// <summary>
        /// Items map to themselves, and both source and target are ordered by their Id, so the
        /// comparer alone decides the order of identities.
        /// </summary>
        public static ISelector<TSource, TSource> Create<TSource>(IComparer<Identity> comparer) where TSource : IIdentifiable
            => new SelectorSTO<TSource, TSource, Identity>((x, y) => x, x => x.Id, x => x.Id, comparer);

        public static ISelector<TSource, TTarget> Create<TSource, TTarget>(SelectorFunc<TSource, TTarget> selector)
            where TSource : IIdentifiable
            where TTarget : IIdentifiable
            => new SelectorST<TSource, TTarget>(selector);

        /// <summary>
        /// The plain Func is wrapped into a SelectorFunc that ignores its second argument, so only
        /// the source item decides the target.
        /// </summary>
        public static ISelector<TSource, TTarget> Create<TSource, TTarget>(Func<TSource, TTarget> selector)
            where TSource : IIdentifiable
            where TTarget : IIdentifiable
            => Create<TSource, TTarget>((x, y) => selector(x));

        public static ISelector<TSource, TTarget> Create<TSource, TTarget, TOrder>(
            SelectorFunc<TSource, TTarget> selector,
            SourceToOrderFunc<TSource, TOrder> sourceToOrder,
            TargetToOrderFunc<TTarget, TOrder> targetToOrder,
            IComparer<TOrder> comparer)
            where TSource : IIdentifiable
            => new SelectorSTO<TSource, TTarget, TOrder>(selector, sourceToOrder, targetToOrder, comparer);

        /// <summary>
        /// As in the two-argument overload above, the second SelectorFunc argument is dropped.
        /// </summary>
        public static ISelector<TSource, TTarget> Create<TSource, TTarget, TOrder>(
            Func<TSource, TTarget> selector,
            SourceToOrderFunc<TSource, TOrder> sourceToOrder,
            TargetToOrderFunc<TTarget, TOrder> targetToOrder,
            IComparer<TOrder> comparer)
            where TSource : IIdentifiable
            => Create<TSource, TTarget, TOrder>((x, y) => selector(x), sourceToOrder, targetToOrder, comparer);
    }

    /// <summary>
    /// Every query walks the whole source through the predicate, so Count, the indexer and IndexOf
    /// take time linear in the source size.
    /// </summary>
    public class FilteredObservableCollection<T> : ICollection<T>, ICollection, IList, INotifyCollectionChanged, IDisposable
    {
        private readonly ObservableCollection<T> _collection;
        /// <summary>
        /// This field is not readonly because the Predicate setter swaps it at run time.
        /// </summary>
        private Func<T, bool> _predicate;

        public FilteredObservableCollection(ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            _collection = collection;
            _predicate = predicate;

            // The handler keeps this view reachable from the source until Dispose removes it.
            collection.CollectionChanged += Collection_CollectionChanged;
        }

        public Func<T, bool> Predicate
        {
            get { return _predicate; }
            set
            {
                _predicate = value;
                // A new predicate can admit or drop any item, so only a Reset can describe the
                // change, and consumers must read the view again.
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void Dispose()
        {
            _collection.CollectionChanged -= Collection_CollectionChanged;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var args = FilterArgs(e);
            if (args != null)
                CollectionChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Returns null when nothing in the change passes the predicate, and
        /// Collection_CollectionChanged then raises nothing.
        /// </summary>
        private NotifyCollectionChangedEventArgs FilterArgs(NotifyCollectionChangedEventArgs e)
        {
            var added = FilterItems(e.NewItems);
            var removed = FilterItems(e.OldItems);

            int ai = FilterIndex(e.NewStartingIndex);
            int ri = FilterIndex(e.OldStartingIndex);

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    return (added?.Any() ?? false) ? new NotifyCollectionChangedEventArgs(e.Action, added, ai) : null;
                case NotifyCollectionChangedAction.Move:
                    // A move is passed on only when the moved items pass the predicate, with both
                    // the new and the old index recounted.
                    return (added?.Any() ?? false) ? new NotifyCollectionChangedEventArgs(e.Action, added, ai, ri) : null;
                case NotifyCollectionChangedAction.Remove:
                    return (removed?.Any() ?? false) ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, ri) : null;
                case NotifyCollectionChangedAction.Replace:
                    // Raised as Replace when both sides match, otherwise as Add or Remove of the matching side.
                    return 
                        (added?.Any() ?? false) && (removed?.Any() ?? false) ? 
                            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, added, removed, ai) :
                        (added?.Any() ?? false) ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, ai) :
                        (removed?.Any() ?? false) ? new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, ri) : null;
                case NotifyCollectionChangedAction.Reset:
                    // A Reset from an ObservableCollection carries no items and a starting index
                    // of -1. FilterItems and FilterIndex leave those unchanged, so it is passed on
                    // as a plain Reset.
                    return new NotifyCollectionChangedEventArgs(e.Action, added, ai);
            }

            return null;
        }

        private int FilterIndex(int index)
        {
            // Counts the matching items among the first index source items, which gives the
            // position in the filtered sequence. Example: the source is [a, b, c, d] and only a
            // and c pass, so index 3 takes a, b, c and yields 2. Zero and -1 (no index) are
            // returned unchanged.
            return index > 0 ? _collection.Take(index).Count(_predicate) : index;
        }

        private T[] FilterItems(IList items)
        {
            // A null list stays null rather than becoming empty, which the ?.Any() ?? false checks
            // in FilterArgs rely on.
            return items?.Cast<T>().Where(_predicate).ToArray();
        }

        public int Count => _collection.Count(_predicate);

        /// <summary>
        /// The predicate is checked first, so an item that fails it is reported absent without
        /// scanning the source.
        /// </summary>
        public bool Contains(T item) => _predicate(item) && _collection.Contains(item);

        public bool IsReadOnly => true;

        public IEnumerator<T> GetEnumerator() => _collection.Where(_predicate).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        /// <summary>
        /// Writes the filtered items in enumeration order, starting at arrayIndex. The array needs
        /// room for Count items from that point on.
        /// </summary>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            int i = 0;
            foreach (var item in this)
            {
                array[arrayIndex + i] = item;
                i++;
            }
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        int ICollection.Count => Count;

        /// <summary>
        /// The view offers itself as the lock object, but no locking happens in this class.
        /// </summary>
        object ICollection.SyncRoot => this;

        bool ICollection.IsSynchronized => false;

        void ICollection.CopyTo(Array array, int index)
        {
            int i = 0;
            foreach (var item in this)
            {
                array.SetValue(item, index + i);
                i++;
            }
        }

        bool IList.IsFixedSize => false;

        object IList.this[int index]
        {
            get
            {
                // ElementAt walks the filtered sequence up to index, so each indexed read is
                // linear.
                return this.ElementAt(index);
            }
            set { throw new NotSupportedException("NotSupported_ReadOnlyCollection"); }
        }

        bool IList.Contains(object value) => ((IList)this).IndexOf(value) >= 0;

        int IList.IndexOf(object value)
        {
            // Because of this cast, a value that is not a T throws instead of returning -1.
            var val = (T)value;
            var comparer = EqualityComparer<T>.Default;

            int i = 0;
            foreach (var item in this)
            {
                // Uses default equality for T, while Contains(T) goes through the source's own
                // Contains.
                if (comparer.Equals(item, val))
                    return i;

                i++;
            }

            return -1;
        }

        bool IList.IsReadOnly => true;

        int IList.Add(object value)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        void IList.Clear()
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException("NotSupported_ReadOnlyCollection");
        }
    }

    /// <summary>
    /// A read-only, non-generic list view over an inventory. Events, Count, Contains, the index
    /// getter and enumeration work; mutation, IndexOf, CopyTo and the sync members throw
    /// NotSupportedException.
    /// </summary>
    public class InventoryAsObservable<T> : INotifyCollectionChanged, IList, ICollection, IEnumerable where T : class, IIdentifiable
    {
        private INotifyItemChangedInventory<T> _inventory;
        /// <summary>
        /// Keyed by the handler delegate, so remove can find and dispose exactly the subscription
        /// that add created for it.
        /// </summary>
        private Dictionary<NotifyCollectionChangedEventHandler, IDisposable> _subscription = new Dictionary<NotifyCollectionChangedEventHandler, IDisposable>();

        public InventoryAsObservable(INotifyItemChangedInventory<T> inventory)
        {
            _inventory = inventory;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged {

            add
            {
                // Adding the same delegate twice is ignored, so it gets each event once and a
                // single remove detaches it.
                if (_subscription.ContainsKey(value)) return;

                var disposers = new CompositeDisposable();
                
                // Each inventory action maps onto one collection action. The item's id, converted
                // with AsInt, is passed as the index, so consumers see ids as positions.
                disposers.Add(_inventory.Changed.Subscribe(args =>
                {
                    switch (args.Action)
                    {
                        case InventoryItemChangedAction.Reset:
                            value(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            break;
                        case InventoryItemChangedAction.Add:
                            value(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, args.Item, args.Item.Id.AsInt()));
                            break;
                        case InventoryItemChangedAction.Update:
                            // An update becomes a Replace with the first old item, or with null
                            // when the event carries no old items.
                            value(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, args.Item, args.OldItems?.FirstOrDefault(), args.Item.Id.AsInt()));
                            break;
                        case InventoryItemChangedAction.Remove:
                            value(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, args.Item, args.Item.Id.AsInt()));
                            break;
                    }
                }));

                _subscription[value] = disposers;
            }

            remove
            {
                // Removing a handler that was never added does nothing.
                if(_subscription.TryGetValue(value, out var disposable))
                {
                    _subscription.Remove(value);
                    disposable.Dispose();
                }
            }
        }

        object IList.this[int index] { 
            // The index is turned back into an identity, which matches the ids sent as event
            // indices.
            get => _inventory.GetItem(index.ToIdentity());
            set { throw new NotSupportedException(); } 
        }

        /// <summary>
        /// Enumerates every item on each call.
        /// </summary>
        int ICollection.Count => _inventory.Items.Count();

        bool IList.IsFixedSize => false;

        bool IList.IsReadOnly => true;

        bool ICollection.IsSynchronized => throw new NotSupportedException();

        object ICollection.SyncRoot => throw new NotSupportedException();

        int IList.Add(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// == between a class-typed T and an object compares references, so only the very same
        /// instance counts as contained.
        /// </summary>
        bool IList.Contains(object value) => _inventory.Items.Any(x => x == value);

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator() => _inventory.Items.GetEnumerator();

        int IList.IndexOf(object value)
        {
            throw new NotSupportedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        void IList.Remove(object value)
        {
            throw new NotSupportedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }
    }
}
