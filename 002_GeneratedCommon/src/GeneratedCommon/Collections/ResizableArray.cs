/*
 * Growable array split into the backing array and a count of used slots. Capacity at least doubles
 * on growth, and the old contents up to Count are copied across. As a struct, a copy shares the
 * array but keeps its own count, so growth through one copy is not seen by the other. The
 * non-generic byte class holds one instance so that all references share a single buffer.
 */
using System;

namespace GeneratedCommon.Collections
{
    public struct ResizableArray<T>
    {
        T[] _array;

        int _count;

        public ResizableArray(int capacity)
        {
            _array = new T[capacity];
            _count = 0;
        }

        public ResizableArray(T[] array, int count = 0)
        {
            _array = array;
            _count = count;
        }

        public T[] Items
        {
            get { return _array; }
            set { _array = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public int Capacity => _array.Length;

        /// <summary>
        /// Returns a reference into the backing array, so callers can write in place; the index is
        /// checked only against capacity, not Count.
        /// </summary>
        public ref T this[int index]
        {
            get { return ref _array[index]; }
        }

        public void Add(T item)
        {
            if (_array.Length == _count)
            {
                ResizeCapacity();
            }
            _array[_count++] = item;
        }

        public void RemoveLast()
        {
            // Empty array: no change. The removed slot keeps its value.
            if (_count == 0) return;
            _count--;
        }

        public void AddAll(T[] items)
        {
            Reserve(items.Length);
            items.CopyTo(_array, _count);
            _count += items.Length;
        }

        public void Reserve(int length)
        {
            // Grows only when free slots are fewer than requested: capacity 8, count 6, reserve 5
            // gives 2 < 5, so ResizeCapacity(13) picks Math.Max(16, 13) = 16.
            if (length > (_array.Length - _count))
            {
                ResizeCapacity(_array.Length + length);
            }
        }

        /// <summary>
        /// No capacity check; callers must Reserve first or the write throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void UnsafeAdd(T item)
        {
            _array[_count++] = item;
        }

        public void AddAll(ArraySegment<T> items)
        {
            if (items.Count > _array.Length - _count)
            {
                ResizeCapacity(items.Count + _count);
            }

            Array.Copy(items.Array, items.Offset, _array, _count, items.Count);
            _count += items.Count;
        }

        public void Clear()
        {
            _count = 0;
        }

        public void Extend(int size)
        {
            Reserve(size);
            // Count grows without writing, so the new slots keep whatever the array held there,
            // default values after a fresh resize.
            _count += size;
        }

        public T[] ResizeCapacity(int newSize = -1)
        {
            var old = _array;
            if (newSize == -1)
            {
                // Doubles by default; Math.Max(1, ...) lets a zero-length array grow to one slot.
                newSize = Math.Max(1, _array.Length << 1);
            }
            else
            {
                newSize = Math.Max(_array.Length << 1, newSize);
            }
            var newArray = new T[newSize];
            // Only the first Count elements are copied; slots past Count start as default values.
            Array.Copy(_array, 0, newArray, 0, _count);
           
            _array = newArray;

            // Returns the previous array.
            return old;
        }

        /// <summary>
        /// Full covers the used slots and Free the unused tail, both viewing the current backing
        /// array.
        /// </summary>
        public ArraySegment<T> Full => new ArraySegment<T>(_array, 0, _count);
        public ArraySegment<T> Free => new ArraySegment<T>(_array, _count, _array.Length-_count);
    }

    /// <summary>
    /// A growable byte buffer; a class, so copies of a struct that holds it share it.
    /// </summary>
    public class ResizableArray
    {
        ResizableArray<byte> _array;

        public ResizableArray(int capacity)
        {
            _array = new ResizableArray<byte>(capacity);
        }

        public ArraySegment<byte> Full => _array.Full;

        public void Add(byte item) => _array.Add(item);

        public void AddAll(byte[] items) => _array.AddAll(items);

        public unsafe void AddAll(byte* p, int length)
        {
            _array.Reserve(length);
            // Room is reserved first, then length bytes from p are copied at Count, so p must
            // point to at least length readable bytes.
            ArraySegmentExtensions.Copy(p, length, _array.Items, _array.Count, length);
            _array.Count += length;
        }
    }
}
