/*
 * Extends ObservableCollection so that bulk changes raise a single CollectionChanged event instead
 * of one per item. Each bulk method sets _suppressNotification, makes its per-item Add, Remove or
 * Clear calls silently, clears the flag, and then raises one summary event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace GeneratedCommon.Data {
    public class RangeObservableCollection<T> : ObservableCollection<T> {
        private bool _suppressNotification;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            if (!_suppressNotification) {
                base.OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// For the list {a, b}, the two Add calls raise nothing, and afterwards one Add event
        /// carries both items.
        /// </summary>
        public void AddRange(IEnumerable<T> list) {
            if (list == null)
                throw new ArgumentNullException(nameof(list));

            _suppressNotification = true;

            foreach (var item in list) {
                Add(item);
            }

            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list.ToArray()));
        }

        /// <summary>
        /// Clear and the refill are both silent, and listeners get a single Reset event.
        /// </summary>
        public void Reset(IEnumerable<T> list) {
            if (list == null)
                throw new ArgumentNullException(nameof(list));

            _suppressNotification = true;

            Clear();

            foreach (var item in list) {
                Add(item);
            }

            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveIf(Func<T, bool> predicate) {
            _suppressNotification = true;

            // Matches are copied into an array first because removing items while enumerating the
            // collection itself would throw.
            var removed = this.Where(predicate).ToArray();

            foreach (var item in removed) {
                Remove(item);
            }

            _suppressNotification = false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
        }

        /// <summary>
        /// The event arguments are built before Clear because afterwards Items is empty and the
        /// removed items could no longer be listed.
        /// </summary>
        public void RemoveAll() {
            var e = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove,
                Items?.ToArray());

            _suppressNotification = true;

            Clear();

            _suppressNotification = false;
            OnCollectionChanged(e);
        }
    }
}
