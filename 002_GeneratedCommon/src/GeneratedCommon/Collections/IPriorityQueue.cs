/*
 * Declares priority queue contracts: items expose their queue state by reference, the queue
 * supports enqueue, dequeue, removal and priority updates, and sources report their current
 * priority.
 */
namespace GeneratedCommon.Collections
{
    public interface IPriorityQueueItem<TPriority>
    {
        ref PriorityQueueItemState<TPriority> State { get; }
    }

    public interface IPriorityQueue<T, TPriority>
    {
        void Enqueue(TPriority priority, T elem);
        bool TryDequeue(out T value);
        bool Remove(T elem);
        void Update(TPriority newPriority, T elem);

        T First { get; }
        int Count { get; }
    }

    /// <summary>
    /// TryDequeue時に別スレッドからUpdateされる優先度を取得するために、型Tから更新後の優先度を取得できる
    /// </summary>
    public interface IPrioritySource<TPriority> : IPriorityQueueItem<TPriority>
    {
        TPriority GetPriority();
    }
}
