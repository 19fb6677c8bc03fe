/*
 * Runs asynchronous actions drawn lazily from a sequence, keeping at most a fixed number in
 * flight. Run fills an array of slots, waits for any slot to finish, and refills that slot from
 * the enumerator. Once the sequence runs out, a slot is parked on a task that never completes, so
 * Task.WhenAny passes over it. Each action receives a token from a source derived from ct, and
 * that source is cancelled when Run exits for any reason, so any work still running is told to
 * stop. The first failure or cancellation ends Run.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using SystemAsync;

namespace GeneratedCommon.Common
{
    public struct TaskQueue
    {
        readonly IEnumerable<AsyncAction> _taskStarter;
        readonly int _concurrencyLimit;

        /// <summary>
        /// Created on first use and shared by all idle slots.
        /// </summary>
        TaskCompletionSource<Null> _neverCompleted;
        Task NeverCompleted => (_neverCompleted ?? (_neverCompleted = new TaskCompletionSource<Null>())).Task;

        public TaskQueue(IEnumerable<AsyncAction> taskStarter, int concurrencylimit = 1)
        {
            _taskStarter = taskStarter;
            _concurrencyLimit = concurrencylimit;
            _neverCompleted = null;
        }

        public async Task Run(CancellationToken ct)
        {
            IEnumerator<AsyncAction> enumerator = null;
            try
            {
                var innerCts = ct.ToCancellationTokenSourceOneWay();
                using (Disposable.Create(() => innerCts.Cancel()))
                {
                    enumerator = _taskStarter.GetEnumerator();
                    // With a limit of 2 and three actions, the slots start with actions 1 and 2.
                    // When one finishes, action 3 takes its slot. When the next finishes, the
                    // enumerator is empty, so that slot gets the placeholder and activeCount drops
                    // to 1.
                    var q = new Task[_concurrencyLimit];
                    var activeCount = 0;
                    for (int i = 0; i < q.Length; i++)
                    {
                        if (enumerator.MoveNext())
                        {
                            q[i] = enumerator.Current(innerCts.Token);
                            activeCount++;
                        }
                        else
                        {
                            q[i] = NeverCompleted;
                        }
                    }
                    while (activeCount > 0)
                    {
                        // WhenAny returns the finished task without throwing; the check below
                        // rethrows its AggregateException.
                        var completed = await Task.WhenAny(q);
                        // Checked after every completion, so a cancellation ends Run with
                        // OperationCanceledException even while other actions are still pending.
                        innerCts.Token.ThrowIfCancellationRequested();
                        if (completed.Exception != null) throw completed.Exception;
                        // Finds the slot by reference; the placeholder never completes, so it is
                        // never the task returned here.
                        var index = Array.IndexOf(q, completed);
                        if (enumerator.MoveNext())
                        {
                            q[index] = enumerator.Current(innerCts.Token);
                        }
                        else
                        {
                            q[index] = NeverCompleted;
                            activeCount--;
                        }
                    }
                }
            }
            finally
            {
                enumerator?.Dispose();
                // Cancels the shared placeholder so that it does not stay pending after Run ends.
                _neverCompleted?.TrySetCanceled();
            }
        }
    }
}
