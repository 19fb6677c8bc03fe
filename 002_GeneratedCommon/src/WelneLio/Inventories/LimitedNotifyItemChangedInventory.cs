/*
 * Keeps a bounded, filtered and ordered subset of a source inventory in an internal
 * DictionaryInventory and exposes that subset as an inventory. Source changes only mark the subset
 * dirty. The subset is recomputed, and its change events raised, only when Flush is called: once
 * in the constructor and afterwards by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.Inventories
{
    public class LimitOption<T> where T : IIdentifiable
    {
        public int MaxCount { get; }
        public IComparer<T> Comparer { get; }
        public Func<T, bool> Predicator { get; }

        public LimitOption(int maxCount, IComparer<T> comparer, Func<T, bool> predicator)
        {
            MaxCount = maxCount;
            Comparer = comparer;
            Predicator = predicator;
        }
    }

    public class LimitedNotifyItemChangedInventory<T> : INotifyItemChangedInventory<T>, IDisposable where T : IIdentifiable
    {
        readonly DictionaryInventory<T> _limited;

        readonly INotifyItemChangedInventory<T> _source;

        readonly int _maxCount;
        readonly LimitOption<T> _limitOption;
        IDisposable _subscribeChanged;
        readonly T[] _removingBuffer;
        bool _dirty;

        public LimitedNotifyItemChangedInventory(INotifyItemChangedInventory<T> source, int maxCount, LimitOption<T> limitOption)
        {
            _limited = new DictionaryInventory<T>(false);
            _source = source;
            _maxCount = maxCount;
            _limitOption = limitOption;
            // Sized to the limit because the subset holds at most that many items, so at most that
            // many can leave it in one Flush.
            _removingBuffer = new T[_maxCount];
            _dirty = true;
            _subscribeChanged = source.Changed.Subscribe(_ => _dirty = true);
            Flush();
        }

        public void Flush()
        {
            if (!_dirty) return;
            _dirty = false;

            // Items passing the predicate are sorted by the comparer and the first maxCount are
            // kept. For example, with maxCount 3 and five matching items ranked a to e, only a, b
            // and c remain, keyed by identity.
            var allItems = _source.Items.Where(_limitOption.Predicator)
                .OrderBy(x => x, _limitOption.Comparer)
                .Take(_maxCount)
                .ToDictionary(x => x.Id, x => x);

            var removings = 0;
            foreach (var item in _limited.Items.Where(x => !allItems.ContainsKey(x.Id)))
            {
                _removingBuffer[removings++] = item;
            }
            // Clearing the unused tail drops references to items removed in earlier flushes.
            for (int i = removings; i < _maxCount; i++)
            {
                _removingBuffer[i] = default(T);
            }

            for (int i = 0; i < removings; i++)
            {
                _limited.Change(InventoryItemChangedArg.Remove(_removingBuffer[i]), false);
            }

            // After the removals, every kept item is sent as an update, including ones already
            // present and unchanged.
            foreach (var item in allItems.Values)
            {
                _limited.Change(InventoryItemChangedArg.Update(item), false);
            }
        }

        bool Contains(Identity id) => _limited.GetItem(id) != null;


        public IObservable<IInventoryItemChangedArg<T>> Changed => _limited.Changed;
        public IEnumerable<T> Items => _limited.Items;
        public IEnumerable<Identity> Keys => _limited.Keys;

        public T GetItem(Identity id) => _limited.GetItem(id);
        public IEnumerable<T> GetItems(int sortType) => _limited.GetItems(sortType);
        public void Dispose() => _subscribeChanged.Dispose();
    }
}
