/*
 * Keeps a target list sorted in the selector's order, mirrors item adds, updates and removals into
 * it, and can cap its length. The static factory picks one of two variants: one disposes the
 * targets it replaces, evicts or removes, and the other only drops them. Both find an item's slot
 * by binary search through the selector's Compare, so the list must stay sorted in that order, as
 * the initial Select output is.
 */
using GeneratedCommon;
using WelneLio.Inventories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelneLio.ComponentModel.Inventories {
    public static class ObservableBinder {
        public static ObservableBinder<TSource, TSource> Create<TSource>(ISelector<TSource, TSource> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable
            => new ObservableBinderWithoutDispose<TSource, TSource>(selector, max, removeFirst);

        public static ObservableBinder<TSource, TTarget> Create<TSource, TTarget>(ISelector<TSource, TTarget> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable
            => new ObservableBinderWithoutDispose<TSource, TTarget>(selector, max, removeFirst);

        public static ObservableBinder<TSource, TTarget> CreateWithDispose<TSource, TTarget>(ISelector<TSource, TTarget> selector, int? max = null, bool removeFirst = false)
            where TSource : IIdentifiable where TTarget : IDisposable
            => new ObservableBinderWithDispose<TSource, TTarget>(selector, max, removeFirst);
    }

    internal partial class ObservableBinderWithDispose<TSource, TTarget> : ObservableBinder<TSource, TTarget> where TTarget : IDisposable {
        public ObservableBinderWithDispose(ISelector<TSource, TTarget> selector, int? max, bool removeFirst)
            : base(selector, max, removeFirst) { }

        public override void AddOrUpdate(IList<TTarget> collection, TSource item) {
            var existingIndex = IndexOf(collection, item);
            // A negative result is the bitwise complement of the insertion point, which the else
            // branch recovers with ~.
            if (existingIndex >= 0) {
                // Replace
                var existing = collection[existingIndex];
                var target = Selector.Select(item, existing);

                // Dispose only when the selector built a new object; if it returned the existing
                // one, disposing it would leave a disposed element in the list.
                if (!ReferenceEquals(target, existing)) {
                    existing.Dispose();
                }

                collection[existingIndex] = target;
            } else {
                existingIndex = ~existingIndex;
                // With Max null the lifted comparison is false, so the list grows without limit.
                // With RemoveFirst, ids [1,3,5] and Max 3: adding 4 gets slot 2, the 1 is evicted,
                // the slot shifts to 1, giving [3,4,5]; adding 0 gets slot 0 and is ignored.
                if (collection.Count >= Max) {
                    if (RemoveFirst) {
                        if (existingIndex == 0) {
                            // If first element already is greater than all others forget it
                            return;
                        } else {
                            collection[0]?.Dispose();
                            collection.RemoveAt(0);
                            existingIndex--;
                        }
                    } else {
                        // Keeps the low end: with [1,3,5] and Max 3, adding 6 lands at slot 3 and
                        // is dropped, while adding 2 evicts the 5 and gives [1,2,3].
                        if (existingIndex >= Max) {
                            return;
                        }
                        var lastIndex = collection.Count - 1;
                        collection[lastIndex]?.Dispose();
                        collection.RemoveAt(lastIndex);
                    }
                }
                collection.Insert(existingIndex, Selector.Select(item, default));
            }
        }

        public override void Remove(IList<TTarget> collection, TSource item) {
            var index = IndexOf(collection, item);
            if (index >= 0) {
                // The target is disposed as it leaves the list, matching how replacements and
                // evictions are handled above.
                collection[index].Dispose();
                collection.RemoveAt(index);
            }
        }
    }


    internal partial class ObservableBinderWithoutDispose<TSource, TTarget> : ObservableBinder<TSource, TTarget> {
        public ObservableBinderWithoutDispose(ISelector<TSource, TTarget> selector, int? max, bool removeFirst)
            : base(selector, max, removeFirst) { }

        /// <summary>
        /// Same sorted-insert and cap rules as the disposing variant, but targets that are replaced
        /// or evicted are only taken out of the list.
        /// </summary>
        public override void AddOrUpdate(IList<TTarget> collection, TSource item) {
            var existingIndex = IndexOf(collection, item);
            if (existingIndex >= 0) {
                // Replace
                var existing = collection[existingIndex];
                var target = Selector.Select(item, existing);


                collection[existingIndex] = target;
            } else {
                existingIndex = ~existingIndex;
                if (collection.Count >= Max) {
                    if (RemoveFirst) {
                        if (existingIndex == 0) {
                            // If first element already is greater than all others forget it
                            return;
                        } else {
                            collection.RemoveAt(0);
                            existingIndex--;
                        }
                    } else {
                        if (existingIndex >= Max) {
                            return;
                        }
                        var lastIndex = collection.Count - 1;
                        collection.RemoveAt(lastIndex);
                    }
                }
                collection.Insert(existingIndex, Selector.Select(item, default));
            }
        }

        public override void Remove(IList<TTarget> collection, TSource item) {
            var index = IndexOf(collection, item);
            if (index >= 0) {
                var existing = collection[index];
                collection.RemoveAt(index);
            }
        }
    }

    public abstract class ObservableBinder<TSource, TTarget> {
        public int? Max { get; private set; }
        public bool RemoveFirst { get; }
        protected ISelector<TSource, TTarget> Selector { get; }

        internal ObservableBinder(ISelector<TSource, TTarget> selector, int? max, bool removeFirst) {
            Selector = selector;
            Max = max;
            RemoveFirst = removeFirst;
        }

        public int IndexOf(IList<TTarget> collection, TSource item) => collection.BinarySearch(item, Selector.Compare);


        /// <summary>
        /// Sorts and trims the sources, then maps each one through the selector with no old
        /// instance. The mapping runs lazily when the result is enumerated, and null input yields
        /// null, which lets callers skip the fill.
        /// </summary>
        public IEnumerable<TTarget> Select(IEnumerable<TSource> sourceItems) {
            var bindingTargetItems = GetBindingTargets(sourceItems);
            return bindingTargetItems?.Select(x => Selector.Select(x, default));
        }

        public abstract void AddOrUpdate(IList<TTarget> collection, TSource item);

        protected IEnumerable<TSource> GetBindingTargets(IEnumerable<TSource> sourceItems) {
            if (sourceItems == null) {
                return null;
            }

            else if (Max.HasValue) {
                // Copied to an array so the input is enumerated once and then sorted in place.
                var sourceItemCache = sourceItems.ToArray();
                Array.Sort(sourceItemCache, Selector.Comparer);

                // RemoveFirst keeps the highest Max items, matching eviction from the front: 5
                // sorted items with Max 3 skip 2 and keep items 3 to 5; otherwise the first 3 are
                // taken. With fewer items than Max the skip count is negative and nothing is
                // skipped.
                return RemoveFirst
                           ? sourceItemCache.Skip(sourceItemCache.Length - Max.Value)
                           : sourceItemCache.Take(Max.Value);
            } else {
                return sourceItems.OrderBy(x => x, Selector.Comparer);
            }
        }

        /// <summary>
        /// Changing the cap rebuilds the list from the given sources through Reset, because the
        /// current contents may exceed or fall short of the new limit.
        /// </summary>
        public void ChangeMax(int? max, IList<TTarget> collection, IEnumerable<TSource> sourceItems) {
            Max = max;
            Reset(collection, sourceItems);
        }

        public abstract void Remove(IList<TTarget> collection, TSource item);
        public abstract void Reset(IList<TTarget> collection, IEnumerable<TSource> sourceItems);
    }
}
