/*
 * A fixed-capacity ring buffer queue that overwrites its oldest element when full. _head marks the
 * oldest element and Count the number of live ones, so the write slot is _head + Count wrapped
 * once by GetIndex; Enqueue, Dequeue, the indexer and the enumerator all address slots this way.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GeneratedCommon.Collections
{
    /// <summary>
    /// 固定サイズ配列キュー
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FixedSizeCircularBuffer<T> : IEnumerable<T>
    {
        T[] _buffer;
        /// <summary>
        /// Slot of the oldest element; indexer position 0 maps here.
        /// </summary>
        int _head;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="capacity"></param>
        public FixedSizeCircularBuffer(int capacity)
        {
            if (!(capacity > 0)) throw new ArgumentNullException("容量は0以上を指定してください。");
            _buffer = new T[capacity];
        }

        /// <summary>
        /// 使用済み要素数
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 最大容量
        /// </summary>
        public int Capacity => _buffer.Length;

        /// <summary>
        /// 空か
        /// </summary>
        public bool IsEmpty => Count == 0;

        /// <summary>
        /// 満杯か
        /// </summary>
        public bool IsFull => Capacity == Count;

        /// <summary>
        /// 要素追加
        /// バッファに空きがない場合、古い要素から上書きする
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(T item)
        {
            // Example: capacity 3, _head 0, full: the item goes to GetIndex(3) = 0, replacing the
            // oldest, and _head moves to 1 so the next-oldest becomes first.
            var index = GetIndex(_head + Count);
            _buffer[index] = item;

            if (Count == Capacity)
            {
                _head = GetIndex(_head + 1);
            }
            else
            {
                Count++;
            }
        }

        /// <summary>
        /// 先頭要素の取得及び削除
        /// </summary>
        /// <exception cref="InvalidOperationException">要素がない場合</exception>
        /// <returns></returns>
        public T Dequeue()
        {
            if (IsEmpty) { throw new InvalidOperationException("要素がありません。"); }

            var item = _buffer[_head];
            // Clears the slot so the buffer keeps no reference to the removed item.
            _buffer[_head] = default;
            _head = GetIndex(_head + 1);
            Count--;
            return item;
        }

        /// <summary>
        /// インデックスアクセス
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T this[int index] => _buffer[GetIndex(_head + index)];

        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            _head = 0;
            Count = 0;
        }

        /// <summary>
        /// Wraps by subtracting the capacity once, so inputs must stay below twice the capacity, as
        /// _head plus Count or plus 1 does.
        /// </summary>
        private int GetIndex(int x) => x >= _buffer.Length ? x - Capacity : x;

        #region IEnumerable
        public IEnumerator<T> GetEnumerator()
        {
            var buffer = _buffer;
            var head = _head;
            var tail = GetIndex(head + Count);

            // A full buffer also has tail equal to head, so it takes the wrapped branch, where
            // Count rather than the positions bounds the loops.
            if (head < tail)
            {
                // 有効要素が詰まっている場合
                for (; head < tail; head++)
                {
                    yield return buffer[head];
                }
            }
            else
            {
                // 有効要素が巻き戻っている場合
                var count = Count;
                // Example: capacity 4, _head 3, Count 3: tail is 2, this loop yields slot 3, then
                // the next loop yields slots 0 and 1.
                var rawCount = 0;
                for (; head < buffer.Length && rawCount < count; head++, rawCount++)
                {
                    yield return buffer[head];
                }

                // 巻き戻っている場合のみ
                var remaining = Count - rawCount;
                for (head = 0; head < remaining; head++)
                {
                    yield return buffer[head];
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        #endregion
    }
}
