using GeneratedCommon.ApplicationModel;
using SystemAsync;
using SystemAsync.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks
{
    /// <summary>
    /// Each helper awaits the source first, so a fault or cancellation passes to the returned task
    /// and the handler is skipped.
    /// </summary>
    public static class TaskExtensions
    {
        public static async Task OnSuccess(this Task t, Action succesHandler)
        {
            await t;
            succesHandler();
        }

        public static async Task OnSuccess<T>(this Task<T> t, Action<T> succesHandler)
        {
            succesHandler(await t);
        }

        public static async Task<T> OnSuccess<T>(this Task t, Func<T> succesHandler)
        {
            await t;
            return succesHandler();
        }

        public static async Task<U> OnSuccess<T, U>(this Task<T> t, Func<T, U> succesHandler)
        {
            return succesHandler(await t);
        }

        public static async Task OnSuccessWithTask(this Task t, Func<Task> succesHandler)
        {
            await t;
            await succesHandler();
        }

        public static async Task OnSuccessWithTask<T>(this Task<T> t, Func<T, Task> succesHandler)
        {
            await succesHandler(await t);
        }

        public static async Task<T> OnSuccessWithTask<T>(this Task t, Func<Task<T>> succesHandler)
        {
            await t;
            return await succesHandler();
        }

        public static async Task<U> OnSuccessWithTask<T, U>(this Task<T> t, Func<T, Task<U>> succesHandler)
        {
            return await succesHandler(await t);
        }

        public static async Task OnError<TEx>(this Task t, Action<TEx> a)
            where TEx : Exception
        {
            try
            {
                await t;
            }
            catch (Exception ex)
            {
                // A canceled task has no Exception, so cancellation is always rethrown and never
                // given to the handler.
                if (t.Exception == null) throw;

                // await rethrows only the first inner exception of the AggregateException, so only
                // that one is matched against TEx.
                TEx matched = ex as TEx;
                // A fault of another type is rethrown unchanged.
                if (matched == null) throw;

                a(matched);
            }
        }

        public static async Task<T> OnError<T, TEx>(this Task<T> t, Action<TEx> a)
            where TEx : Exception
        {
            try
            {
                return await t;
            }
            catch (Exception ex)
            {
                if (t.Exception == null) throw;

                TEx matched = ex as TEx;
                if (matched == null) throw;

                a(matched);
                // When the handler runs, the failure counts as handled and the caller gets
                // default(T), for example 0 or null.
                return default(T);
            }
        }

        public static void ThrowIfException(this Task t)
        {
            // This throws the whole AggregateException, not its inner exception. Callers catching
            // a specific type must unwrap it.
            if(t.Exception != null) throw t.Exception;
        }

        public static void ThrowIfException(this Task t, Func<Task, bool> check)
        {
            // The check is called only when the task has faulted.
            if (t.Exception != null  && check(t)) throw t.Exception;
        }

        /// <summary>Applies a continuation to the task that will be completed upon
        /// the task's completion.</summary>
        /// <param name="task">The single task to then from.</param>
        /// <param name="continuation">The continuation action to be ran.</param>
        /// <remarks>Analagous to Task.Then from the Async CTP.</remarks>
        public static async Task Then(this Task task, Action<Task> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch
            {
                // ignore exceptions
            }
            // The continuation runs after success, fault or cancellation alike, so it must inspect
            // the task's status itself.
            continuation(task);
        }

        public static async Task<U> Then<U>(this Task task, Func<Task, U> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch
            {
                // ignore exceptions
            }
            return continuation(task);
        }

        public static async Task Then<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch
            {
                // ignore exceptions
            }
            continuation(task);
        }

        /// <summary>Applies a continuation to the task that will be completed upon
        /// the task's completion.</summary>
        /// <param name="task">The single task to then from.</param>
        /// <param name="continuation">The continuation action to be ran.</param>
		/// <remarks>Analagous to Task.Then from the Async CTP.</remarks>
		public static async Task<U> Then<T, U>(this Task<T> task, Func<Task<T>, U> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch
            {
                // ignore exceptions
            }
            return continuation(task);
        }

        public static async Task ThenWithTask(this Task task, Func<Task, Task> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch (Exception ex)
            {
                // Cancellation also reaches this catch and is reported. The continuation still
                // runs afterwards.
                Application.Current.ReportUnhandledException(ex);
            }
            // If the continuation throws, its failure becomes the outcome of the returned task.
            await continuation(task);
		}

        public static async Task ThenWithTask<T>(this Task<T> task, Func<Task<T>, Task> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch (Exception ex)
            {
                Application.Current.ReportUnhandledException(ex);
            }
            await continuation(task);
        }

        public static async Task<U> ThenWithTask<U>(this Task task, Func<Task, Task<U>> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch (Exception ex)
            {
                Application.Current.ReportUnhandledException(ex);
            }
            return await continuation(task);
        }

        public static async Task<U> ThenWithTask<T, U>(this Task<T> task, Func<Task<T>, Task<U>> continuation)
        {
            // wait for task to finish
            try { await task; }
            catch (Exception ex)
            {
                Application.Current.ReportUnhandledException(ex);
            }
            return await continuation(task);
        }

        // Ignores exceptions from the Task
        public static async void FireNoThrow<T>(this Task<T> task, Action<Task<T>> onComplete)
        {
            // The task is awaited only when it is not null, so Status is never read on a null
            // task.
            if (task != null)
                await task.NoThrow(true);

            // onComplete runs only for a null task, which it receives as null, or for a successful
            // one. A fault or cancellation skips it silently.
            if (task == null || task.Status == TaskStatus.RanToCompletion)
                onComplete(task);
        }

        // Ensures the task is complete; rethrows if the task faults, but does not throw if the task is canceled.
        public static async Task ThrowIfFaulted(this Task task)
        {
            // wait for task to finish
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                // Cancellation is swallowed here, so the returned task completes normally.
                if (task.IsFaulted) throw;
            }
        }

        // Ensures the task is complete; rethrows if the task faults, but does not throw if the task is canceled.
        public static async Task ThrowIfFaulted<T>(this Task<T> task)
        {
            // wait for task to finish
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                if (task.IsFaulted) throw;
            }
        }

        // Given a list of tasks, execute each one sequentially. Stops executing
        // when any of the following happens.
        // 1. Any task is faulted (exception occurs)
        // 2. Any task is canceled
        // 3. There are no more tasks to run
        // 4. Cancellation is requested (throw).
        public static async Task SequentialWhenAll(this IEnumerable<AsyncAction> tasks, CancellationToken ct = new CancellationToken())
        {
            // With an empty sequence, nothing runs and the task completes at once.
            using (var enumerator = tasks.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    // A fault or cancellation in one action propagates out of this await, so the
                    // remaining actions never start.
                    await current.Invoke(ct);
                    // Cancellation is checked only after each action finishes. An action already
                    // running is allowed to complete, and the next one does not start.
                    ct.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// The continuation is attached without a scheduler or options. The Try* setters leave a
        /// source that was already completed elsewhere unchanged.
        /// </summary>
        public static void PropagateTo<T>(this Task<T> task, TaskCompletionSource<T> tcs) => task.ContinueWith(t =>
        {
            // Cancellation is tested first, and Result is read only after both checks, so reading
            // it cannot throw.
            if (t.IsCanceled)
                tcs.TrySetCanceled();
            else if (t.Exception != null)
                tcs.TrySetException(t.Exception.InnerExceptions);
            else
                tcs.TrySetResult(t.Result);
        });
    }
}
