/*
 * Stores identifiable items in a dictionary keyed by Id, applies change args to it and publishes
 * each change that took effect on an Rx subject. Change edits the dictionary first and then
 * rewrites the arg to describe what actually happened. For example, an Update of an unknown key is
 * reported as Add, and an id-only Remove carries the removed item. Changes that are rejected
 * return ActionDisposable.Null and publish nothing. Publishing happens at once, or is wrapped in
 * an ActionDisposable when the caller asks for deferral. If a SynchronizationContext was captured,
 * calls made from another context are posted to it. Comparers registered per sort type order
 * GetItems, and an optional equality checker drops updates that change nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using GeneratedCommon.Common;

namespace WelneLio.Inventories
{
    public class DictionaryInventory<T> : INotifyItemChangedInventory<T>, ISortableInventory<T>, IChangeable<T> where T : IIdentifiable
    {
        /// <summary>
        /// Captured once at construction; it stays null when synchronized is false or no context is
        /// current, and then OnChanged always raises on the calling thread.
        /// </summary>
        private readonly SynchronizationContext _sync;
        /// <summary>
        /// Not readonly because a Reset with items swaps in a new dictionary instance.
        /// </summary>
        private Dictionary<Identity, T> _items = new Dictionary<Identity, T>();
        
        private readonly Subject<IInventoryItemChangedArg<T>> _Changed = new Subject<IInventoryItemChangedArg<T>>();
        /// <summary>
        /// Created lazily by AddComparable; while null, GetItems returns the values unsorted.
        /// </summary>
        Dictionary<int, IComparer<T>> _comparers;
        /// <summary>
        /// While null, every Update of an existing key is published, even when the new value equals
        /// the stored one.
        /// </summary>
        private IEqualityComparer<T> _updateChecker;

        public DictionaryInventory(bool synchronized = true)
        {
            if(synchronized) _sync = SynchronizationContext.Current;
        }

        /// <summary>
        /// A missing id yields default(T), which is null for reference types.
        /// </summary>
        public T GetItem(Identity id)
        {
            T r;
            
            return _items.TryGetValue(id, out r) ? r : default(T);
        }

        #region IInventory<T> 멤버

        public IEnumerable<T> Items
        {
            get
            {
                return _items.Values;
            }
        }
        public IEnumerable<Identity> Keys
        {
            get
            {
                return _items.Keys;
            }
        }
        /// <summary>
        /// An unknown sort type falls back to plain dictionary order; a known one returns a lazy
        /// OrderBy that is evaluated on each enumeration.
        /// </summary>
        public IEnumerable<T> GetItems(int sortType)
        {
            IComparer<T> comparer = null;
            if (_comparers == null || !_comparers.TryGetValue(sortType, out comparer))
                return _items.Values;

            return _items.Values.OrderBy(x => x, comparer);
        }

        #endregion

        #region IObservable<IInventoryItemChanged<T>> 멤버

        public IObservable<IInventoryItemChangedArg<T>> Changed
        {
            get { return _Changed; }
        }

        #endregion

        #region IChangeable<T> 멤버

        /// <summary>
        /// An item whose Id is already present is rejected rather than overwriting, so the first
        /// stored item keeps that id.
        /// </summary>
        private bool TryAdd(T item)
        {
            if (_items.ContainsKey(item.Id)) return false;

            try
            {
                _items.Add(item.Id, item);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removal matches by Id only, so any item with the same Id removes the stored one.
        /// </summary>
        private bool TryRemove(T item)
        {
            if (!_items.ContainsKey(item.Id)) return false;

            try
            {
                _items.Remove(item.Id);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hands back the stored item so the notification can carry a full item instead of a bare
        /// id.
        /// </summary>
        private bool TryRemove(Identity id, out T removed)
        {
            removed = default(T);

            if (_items.TryGetValue(id, out removed))
            {
                _items.Remove(id);
                return true;
            }

            return false;
        }

        public ActionDisposable Change(IInventoryItemChangedArg<T> arg, bool deferred)
        {
            switch (arg.Action)
            {
                case InventoryItemChangedAction.Add:
                    if (!TryAdd(arg.Item)) return ActionDisposable.Null;
                    break;
                case InventoryItemChangedAction.Remove:
                    // An id-based Remove has no item of its own, so the stored item is looked up
                    // by id.
                    if (arg.Id.HasValue)
                    {
                        T removed;
                        if (!TryRemove(arg.Id, out removed)) return ActionDisposable.Null;

                        // The arg is rebuilt around the stored item, so subscribers receive the
                        // item and not just its id.
                        arg = InventoryItemChangedArg.Remove(removed);
                    }
                    else
                    {
                        if (!TryRemove(arg.Item)) return ActionDisposable.Null;
                    }
                    break;
                case InventoryItemChangedAction.Update:
                    // An Update for a key that is not present acts as an insert and is published
                    // as Add.
                    if (!_items.ContainsKey(arg.Item.Id))
                    {
                        arg = InventoryItemChangedArg.Add(arg.Item);
                    }
                    else
                    {
                        var old = _items[arg.Item.Id];
                        // When a checker is set and judges the new item equal to the stored one,
                        // nothing is stored or published; otherwise the arg is rebuilt to carry
                        // the old value as well.
                        if(_updateChecker == null || !_updateChecker.Equals(arg.Item, old))
                            arg = InventoryItemChangedArg.Update(arg.Item, old);
                        else
                            return ActionDisposable.Null;
                    }
                    // Runs for both the Add-converted and the genuine Update paths, and overwrites
                    // the value stored under the Id.
                    _items[arg.Item.Id] = arg.Item;
                    break;
                case InventoryItemChangedAction.Reset:
                    // Each incoming item is removed from the old dictionary, so whatever is left
                    // there was dropped. Items not found there count as new. Example: old ids
                    // {1,2,3} and AllItems ids {2,3,4} give NewItems {4} and OldItems {1}. If an
                    // id repeats in AllItems, its second occurrence is no longer in the old
                    // dictionary, so it is listed in NewItems, and the last occurrence wins in
                    // storage.
                    if (arg.AllItems != null && arg.AllItems.Any())
                    {
                        var oldItems = _items;
                        var newItems = new List<T>();
                        // A fresh dictionary is needed because the old one is consumed to find the
                        // dropped items.
                        _items = new Dictionary<Identity, T>();
                        foreach (var item in arg.AllItems)
                        {
                            _items[item.Id] = item;
                            if(!oldItems.Remove(item.Id))
                                newItems.Add(item);
                        }

                        arg = InventoryItemChangedArg.Reset(arg.AllItems, newItems, oldItems.Values);
                    }
                    else
                    {
                        // Values is a live view, so it is copied with ToArray before Clear;
                        // otherwise OldItems would come out empty.
                        arg = InventoryItemChangedArg.Reset<T>(null, null, _items.Values.ToArray());
                        _items.Clear();
                    }
                    break;
                default:
                    // An unknown action throws before any state is changed.
                    throw new ArgumentException("Invalid arg.Action");
            }

            if (!deferred)
            {
                OnChanged(arg);

                return ActionDisposable.Null;
            }
            
            // The closure captures the rewritten arg. The dictionary is already changed at this
            // point, and only the notification waits.
            return new ActionDisposable(() => OnChanged(arg));
        }

        private void OnChanged(IInventoryItemChangedArg<T> arg)
        {
            // A call from a different context is posted there asynchronously, so subscribers see
            // it later. A call from the same context, or with no captured context, notifies
            // synchronously.
            if (_sync != null && _sync != SynchronizationContext.Current)
                _sync.Post(x => _Changed.OnNext((IInventoryItemChangedArg<T>)x), arg);
            else
                _Changed.OnNext(arg);
        }

        public void AddComparable(int sortType, Func<T, T, int> comparer)
        {
            AddComparable(sortType, new DelegateComparer<T>(comparer));
        }

        public void AddComparable(int sortType, IComparer<T> comparer)
        {
            _comparers = _comparers ?? new Dictionary<int, IComparer<T>>();

            // Registering the same sort type again replaces the earlier comparer.
            _comparers[sortType] = comparer;
        }

        public void SetUpdateChecker(IEqualityComparer<T> comparer)
        {
            _updateChecker = comparer;
        }

        #endregion
    }
}
