/*
 * A lock-guarded binary heap whose root is the item with the greatest priority under TComparer.
 * Each item stores its priority and current array index in its State, and every swap keeps that
 * index in step, so Remove and Update find an item's slot directly instead of searching. The
 * static heap helpers report whether the root was affected, and the public methods use that to
 * raise _firstChanged, which TakeAsync waits on.
 */
using WelneLio;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Collections;
using System.Diagnostics;
using GeneratedCommon.Tasks;

namespace GeneratedCommon.Collections
{
    /// <summary>
    /// Shortcuts for items that report their own priority through GetPriority.
    /// </summary>
    public static class PriorityQueueExtensions
    {
        public static void Enqueue<T, TPriority>(this IPriorityQueue<T, TPriority> queue, T item)
            where T : IPrioritySource<TPriority>
        {
            queue.Enqueue(item.GetPriority(), item);
        }

        public static void Update<T, TPriority>(this IPriorityQueue<T, TPriority> queue, T item)
            where T : IPrioritySource<TPriority>
        {
            queue.Update(item.GetPriority(), item);
        }
    }

    /// <summary>
    /// Variant whose items serve as their own priority, ordered through
    /// ComparableComparer&lt;T&gt;.
    /// </summary>
    public class PriorityQueue<T> : PriorityQueue<T, T, ComparableComparer<T>>
        where T : class, IComparable<T>, IEquatable<T>, IPriorityQueueItem<T>
    {
        public PriorityQueue()
            : base()
        { }
    }

    public class PriorityQueue<T, TPriority, TComparer> : IPriorityQueue<T, TPriority>
        where T : class, IEquatable<T>, IPriorityQueueItem<TPriority>
        where TComparer : struct, IComparer<TPriority>
    {
        /// <summary>
        /// Compares the stored priorities, not the items, through a default TComparer instance.
        /// </summary>
        static int Compare(T a, T b) => default(TComparer).Compare(a.State.Priority, b.State.Priority);
        static bool Equals(T a, T b) => a.Equals(b);

        /// <summary>
        /// Swaps the two array slots, then swaps the stored indices so each moved item again
        /// records the slot it now occupies.
        /// </summary>
        static void Swap(ref T a, ref T b)
        {
            var tmp = b;
            b = a;
            a = tmp;

            ref int idx_a = ref a.State.Index;
            ref int idx_b = ref b.State.Index;
            (idx_a, idx_b) = (idx_b, idx_a);
        }

        /// <summary>
        /// 先頭要素が変わった場合
        /// </summary>
        static bool PushHeap(ref ResizableArray<T> array, TPriority priority, T elem)
        {
            // Priority and the tail index are stamped before the sift-up so the item's State is
            // valid while it moves.
            var index = array.Count;
            elem.State.Priority = priority;
            elem.State.Index = index;
            array.Add(elem);
            return PushHeapIndex(ref array, index);
        }

        /// <summary>
        /// 先頭要素が変わった場合
        /// </summary>
        static bool PushHeapIndex(ref ResizableArray<T> array, int startIndex)
        {
            int i;
            var index = startIndex;
            // Sift-up: a child swaps with its parent while it compares greater. Example:
            // priorities 9, 5, 7 plus 8 at index 3: parent 1 holds 5, so they swap; parent 0 holds
            // 9, so it stops at index 1 and returns false.
            while (index != 0)
            {
                i = (index - 1) / 2;
                ref var a = ref array[index];
                ref var b = ref array[i];
                if (Compare(a, b) <= 0)
                {
                    break;
                }
                Swap(ref a, ref b);
                index = i;
            }

            Debug.Assert(index >= 0 && array[index].State.Index == index);
            // True when the item sits at the root afterward, including when it started there.
            return index == 0;
        }

        static void PopHeap(ref ResizableArray<T> array) => PopHeapIndex(ref array, 0);

        static void PopHeapIndex(ref ResizableArray<T> array, int startIndex)
        {
            var lastIndex = array.Count - 1;
            if (lastIndex < startIndex) throw new IndexOutOfRangeException();

            // Marks the removed item as out of the queue, so a later IndexOf on it returns -1.
            array[startIndex].State.Index = -1;
            if (startIndex == lastIndex)
            {
                array.RemoveLast();
                return;
            }
            // The last item fills the gap and is then sifted either way, since after removing a
            // middle item the replacement can be greater than its new parent.
            array[startIndex] = array[lastIndex];
            array[startIndex].State.Index = startIndex;
            array.RemoveLast();

            UpdateHeapIndex(ref array, startIndex);
        }

        /// <summary>
        /// 先頭要素が変わった場合
        /// </summary>
        /// <returns></returns>
        static bool UpdateHeapIndex(ref ResizableArray<T> array, int startIndex)
        {
            // An item greater than its parent moves up; otherwise it moves down, swapping with the
            // greater child until neither child exceeds it.
            if (startIndex > 0 && Compare(array[startIndex], array[(startIndex - 1) / 2]) > 0)
            {
                return PushHeapIndex(ref array, startIndex);
            }
            else
            {
                var count = array.Count;
                var index = startIndex;
                while (true)
                {
                    var i = 2 * index + 1;
                    if (i >= count)
                    {
                        break;
                    }
                    else
                    {
                        if (i != count - 1 && Compare(array[i], array[i + 1]) < 0)
                        {
                            ++i;
                        }
                        ref var a = ref array[index];
                        ref var b = ref array[i];
                        if (Compare(a, b) >= 0)
                        {
                            break;
                        }
                        Swap(ref a, ref b);
                        index = i;
                    }
                }

                Debug.Assert(index >= 0 && array[index].State.Index == index);
                // In the downward path the root counts as changed whenever the start was the root,
                // even if nothing moved.
                return startIndex == 0;
            }
        }

        public void Enqueue(TPriority priority, T elem)
        {
            lock (_sync)
            {
                if (PushHeap(ref _buffer, priority, elem))
                {
                    _firstChanged.OnNext(null);
                }
            }
        }

        public bool TryDequeue(out T value)
        {
            Optional<T> dummy;
            return TryDequeue(out value, out dummy);
        }

        /// <summary>
        /// second gets the element that is first after the removal, or default(T) once the queue is
        /// empty.
        /// </summary>
        public bool TryDequeue(out T first, out Optional<T> second)
        {
            lock (_sync)
            {
                if (TryGetFirst(out first))
                {
                    PopHeap(ref _buffer);
                    second = Count == 0 ? default(T) : First;
                    return true;
                }
                else
                {
                    second = default;
                    return false;
                }
            }
        }

        public void Dequeue()
        {
            lock (_sync)
            {
                if (Count != 0)
                {
                    PopHeap(ref _buffer);
                    _firstChanged.OnNext(null);
                }
            }
        }

        public bool TryGetFirst(out T value)
        {
            lock (_sync)
            {
                if (Count == 0)
                {
                    value = default;
                    return false;
                }
                else
                {
                    value = First;
                    return true;
                }
            }
        }

        public T First => _buffer[0];

        public int Count => _buffer.Count;

        /// <summary>
        /// Completes at once when the queue is non-empty and, if first is given, the current root's
        /// priority differs from first's; otherwise it returns ToFirstTask over the first-changed
        /// subject with the token.
        /// </summary>
        public Task TakeAsync(Optional<T> first, CancellationToken cancellationToken)
        {
            lock (_sync)
            {
                if (first.HasValue)
                {
                    if (Count != 0 && Compare(first.GetValueOrDefault(), First) != 0)
                    {
                        return Task.CompletedTask;
                    }
                }
                else
                {
                    if (Count != 0)
                    {
                        return Task.CompletedTask;
                    }
                }
                return _firstChanged.ToFirstTask(cancellationToken);
            }
        }

        public bool Remove(T elem)
        {
            lock (_sync)
            {
                var index = IndexOf(ref _buffer, elem);
                if (index == 0)
                {
                    // Removing the root goes through Dequeue so the change is announced; lock is
                    // reentrant on the same thread, so the nested lock does not block.
                    Dequeue();
                }
                else if (index > 0)
                {
                    PopHeapIndex(ref _buffer, index);
                }
                else
                {
                    return false;
                }
                return true;
            }
        }

        public void Update(TPriority newPriority, T elem)
        {
            lock (_sync)
            {
                var index = IndexOf(ref _buffer, elem);
                if (index >= 0)
                {
                    // The new priority is written in place, then the item is sifted from its slot
                    // in whichever direction it now needs.
                    _buffer[index].State.Priority = newPriority;
                    if (UpdateHeapIndex(ref _buffer, index))
                    {
                        _firstChanged.OnNext(null);
                    }
                }
            }
        }

        /// <summary>
        /// The stored index is only a hint: it must be in range and the slot must hold an equal
        /// item, which rules out removed items (index -1) and stale indices.
        /// </summary>
        static int IndexOf(ref ResizableArray<T> array, T elem)
        {
            var index = elem.State.Index;
            if (index >= 0 && index < array.Count)
            {
                if (Equals(array[index], elem)) return index;
            }
            return -1;
        }

        /// <summary>
        /// capacity is the initial size handed to ResizableArray.
        /// </summary>
        public PriorityQueue(int capacity = 128)
        {
            _buffer = new ResizableArray<T>(capacity);
        }

        ResizableArray<T> _buffer;
        readonly object _sync = new object();
        /// <summary>
        /// Carries no data; a notification only signals that the root element changed.
        /// </summary>
        readonly Subject<Null> _firstChanged = new Subject<Null>();
    }

    /// <summary>
    /// Per-item heap bookkeeping; Index is -1 after removal and is checked against the array by
    /// IndexOf before use.
    /// </summary>
    public struct PriorityQueueItemState<TPriority>
    {
        internal TPriority Priority;
        internal int Index;

        internal PriorityQueueItemState(TPriority priority, int index)
        {
            (Priority, Index) = (priority, index);
        }
    }
}
