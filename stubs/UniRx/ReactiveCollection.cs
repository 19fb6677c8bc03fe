// Stand-in for UniRx (UniRx.ReactiveCollection, ReactiveDictionary and their events): collections that report changes as observables; hands on to System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;

namespace UniRx
{
    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; private set; }
        public T Value { get; private set; }

        public override string ToString() { return string.Format("Index:{0} Value:{1}", Index, Value); }
    }

    public class ReactiveCollection<T> : Collection<T>, IDisposable
    {
        private Subject<CollectionAddEvent<T>> m_Add;
        private Subject<int> m_CountChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            m_Add?.OnNext(new CollectionAddEvent<T>(index, item));
            m_CountChanged?.OnNext(Count);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            m_CountChanged?.OnNext(Count);
        }

        protected override void ClearItems()
        {
            var before = Count;
            base.ClearItems();
            if (before > 0) m_CountChanged?.OnNext(Count);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd()
        {
            return m_Add ?? (m_Add = new Subject<CollectionAddEvent<T>>());
        }

        /// <summary>Count after each add or remove; with notifyCurrentCount the current count comes first.</summary>
        public IObservable<int> ObserveCountChanged(bool notifyCurrentCount = false)
        {
            var subject = m_CountChanged ?? (m_CountChanged = new Subject<int>());
            if (!notifyCurrentCount) return subject;
            return System.Reactive.Linq.Observable.Create<int>(observer =>
            {
                observer.OnNext(Count);
                return subject.Subscribe(observer);
            });
        }

        public void Dispose()
        {
            m_Add?.OnCompleted();
            m_CountChanged?.OnCompleted();
        }
    }

    public struct DictionaryAddEvent<TKey, TValue>
    {
        public DictionaryAddEvent(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; private set; }
        public TValue Value { get; private set; }
    }

    public struct DictionaryRemoveEvent<TKey, TValue>
    {
        public DictionaryRemoveEvent(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }

        public TKey Key { get; private set; }
        public TValue Value { get; private set; }
    }

    public class ReactiveDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IDisposable
    {
        private readonly Dictionary<TKey, TValue> m_Inner = new Dictionary<TKey, TValue>();
        private Subject<DictionaryAddEvent<TKey, TValue>> m_Add;
        private Subject<DictionaryRemoveEvent<TKey, TValue>> m_Remove;

        public TValue this[TKey key]
        {
            get { return m_Inner[key]; }
            set
            {
                // Replacing the value under an existing key reports a remove of the old pair and
                // then an add of the new one. UniRx instead sends a single replace event, with no
                // add or remove.
                if (m_Inner.TryGetValue(key, out var old))
                {
                    m_Inner[key] = value;
                    m_Remove?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, old));
                    m_Add?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        public int Count { get { return m_Inner.Count; } }
        public bool IsReadOnly { get { return false; } }
        public ICollection<TKey> Keys { get { return m_Inner.Keys; } }
        public ICollection<TValue> Values { get { return m_Inner.Values; } }

        public void Add(TKey key, TValue value)
        {
            m_Inner.Add(key, value);
            m_Add?.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
        }

        public bool Remove(TKey key)
        {
            if (!m_Inner.TryGetValue(key, out var old)) return false;
            m_Inner.Remove(key);
            m_Remove?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, old));
            return true;
        }

        public void Clear()
        {
            // Clearing sends one remove event per pair, taken from a copy made before the clear.
            // UniRx's Clear sends a reset event and no remove events.
            var items = new List<KeyValuePair<TKey, TValue>>(m_Inner);
            m_Inner.Clear();
            foreach (var p in items) m_Remove?.OnNext(new DictionaryRemoveEvent<TKey, TValue>(p.Key, p.Value));
        }

        public bool ContainsKey(TKey key) { return m_Inner.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { return m_Inner.TryGetValue(key, out value); }

        public IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd()
        {
            return m_Add ?? (m_Add = new Subject<DictionaryAddEvent<TKey, TValue>>());
        }

        public IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove()
        {
            return m_Remove ?? (m_Remove = new Subject<DictionaryRemoveEvent<TKey, TValue>>());
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { Add(item.Key, item.Value); }
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) { return ((ICollection<KeyValuePair<TKey, TValue>>)m_Inner).Contains(item); }
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { ((ICollection<KeyValuePair<TKey, TValue>>)m_Inner).CopyTo(array, arrayIndex); }
        /// <summary>
        /// This removes the key whatever its value. UniRx removes the pair only when the stored
        /// value also equals the given one, and otherwise returns false.
        /// </summary>
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) { return Remove(item.Key); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return m_Inner.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public void Dispose()
        {
            m_Add?.OnCompleted();
            m_Remove?.OnCompleted();
        }
    }
}
