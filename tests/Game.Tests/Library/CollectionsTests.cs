/*
 * Tests PriorityQueue, with Job as an item type that keeps its own queue bookkeeping. The queue
 * reads and writes that bookkeeping through the ref State property, and equality is by reference,
 * so two jobs never match each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Collections;
using Xunit;

namespace Game.Tests.Library
{
    public class CollectionsTests
    {
        class Job : IEquatable<Job>, IPriorityQueueItem<int>
        {
            PriorityQueueItemState<int> _state;
            public string Name;
            /// <summary>
            /// State returns a reference to the field, so the queue updates the job's stored state
            /// in place instead of a copy.
            /// </summary>
            public ref PriorityQueueItemState<int> State => ref _state;
            public bool Equals(Job other) => ReferenceEquals(this, other);
        }

        [Fact]
        public void PriorityQueueGivesTheHighestPriorityFirstAfterUpdatesAndRemovals()
        {
            // Worked example: the priorities start as 3,9,1,7,5,8,2. Job 1 moves to 10, job 9
            // drops to 0 and job 7 is removed, leaving j1(10), j8(8), j5(5), j3(3), j2(2), j9(0)
            // from highest to lowest.
            var queue = new PriorityQueue<Job, int, ComparableComparer<int>>();
            var jobs = new[] { 3, 9, 1, 7, 5, 8, 2 }.ToDictionary(p => p, p => new Job { Name = "j" + p });
            foreach (var pair in jobs) queue.Enqueue(pair.Key, pair.Value);

            queue.Update(10, jobs[1]);
            queue.Update(0, jobs[9]);
            Assert.True(queue.Remove(jobs[7]));
            // Removing an item that is already gone returns false.
            Assert.False(queue.Remove(jobs[7]));

            var order = new List<string>();
            while (queue.TryDequeue(out var job)) order.Add(job.Name);
            Assert.Equal(new[] { "j1", "j8", "j5", "j3", "j2", "j9" }, order);
        }

        [Fact]
        public async Task TakeAsyncWaitsUntilTheFrontChanges()
        {
            var queue = new PriorityQueue<Job, int, ComparableComparer<int>>();
            var first = new Job();

            // With the queue empty, TakeAsync stays pending until the first Enqueue. WaitAsync
            // caps each wait at 5 seconds, so a hang fails the test.
            var anything = queue.TakeAsync(default, CancellationToken.None);
            Assert.False(anything.IsCompleted);
            queue.Enqueue(1, first);
            await anything.WaitAsync(TimeSpan.FromSeconds(5));

            // Taking against first waits for a different front item. Enqueuing priority 0 leaves
            // first (priority 1) in front, so the task stays pending. Priority 5 then takes the
            // front and completes it.
            var another = queue.TakeAsync(first, CancellationToken.None);
            queue.Enqueue(0, new Job());
            Assert.False(another.IsCompleted);
            queue.Enqueue(5, new Job());
            await another.WaitAsync(TimeSpan.FromSeconds(5));
        }
    }
}
