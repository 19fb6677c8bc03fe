/*
 * Bridges Rx observables to tasks and cancellation tokens. ToTask subscribes and completes a
 * TaskCompletionSource with the last value on completion, with the error on failure, or as
 * cancelled when the token fires. Each of these paths disposes the subscription and nulls the
 * shared locals, so only the first outcome takes effect. ToFirstTask takes the first item through
 * FirstAsync, and ToCancellationToken cancels a token when the observable emits an item.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace GeneratedCommon.Tasks
{
    public static class TaskRxInterop
    {
        /// <summary>
        /// When the sequence completes empty, FirstAsync signals InvalidOperationException with
        /// this message; the filter matches the message text and rethrows it as
        /// TaskCanceledException, keeping the original as the inner exception.
        /// </summary>
        public static async Task<T> ToFirstTask<T>(this IObservable<T> source, CancellationToken ct = default, bool noThrowOnCanceled = false)
        {
            try
            {
                return await source.FirstAsync().ToTask(ct, noThrowOnCanceled);
            }
            catch (InvalidOperationException ex) when (ex.Message == "Sequence contains no elements.")
            {
                throw new TaskCanceledException("An observable created by FirstAsync is disposed before any item is populated in the sequence", ex);
            }
        }

        public static Task<T> ToTask<T>(this IObservable<T> observable, CancellationToken ct = default, bool noThrowOnCanceled = false)
        {
            // An already-cancelled token returns a task faulted with TaskCanceledException before
            // any subscription is made.
            if (ct.IsCancellationRequested) return Task.FromException<T>(new TaskCanceledException());

            var tcs = new TaskCompletionSource<T>();
            var task = tcs.Task;
            var subscription = new CompositeDisposable();
            // Only the latest value is kept, so a sequence that completes without items gives
            // default(T).
            var result = default(T);
            subscription.Add(observable.Subscribe(x =>
            {
                result = x;
            }, e =>
            {
                // Disposing and nulling subscription and tcs turns any later notification or
                // cancellation callback into a no-op.
                subscription?.Dispose();
                subscription = null;
                tcs?.TrySetException(e);
                tcs = null;
            }, () =>
            {
                subscription?.Dispose();
                subscription = null;
                tcs?.TrySetResult(result);
                tcs = null;
            }));

            // CancellationToken.None can never fire, so no registration is made for it.
            if (ct != CancellationToken.None)
            {
                // Rechecked because the token may have been cancelled during Subscribe.
                if (ct.IsCancellationRequested)
                {
                    subscription?.Dispose();
                    subscription = null;
                    if (noThrowOnCanceled) tcs?.TrySetResult(default(T));
                    else tcs?.TrySetCanceled();
                    tcs = null;
                }
                else
                {
                    // The registration is added to the composite, so disposing the subscription
                    // also removes the callback.
                    subscription?.Add(ct.Register(() =>
                    {
                        subscription?.Dispose();
                        subscription = null;
                        if (noThrowOnCanceled) tcs?.TrySetResult(default(T));
                        else tcs?.TrySetCanceled();
                        tcs = null;
                    }));
                }
            }

            // completed sync
            if (task.IsCompleted)
            {
                // Releases any subscription still held once the task already has an outcome.
                subscription?.Dispose();
                subscription = null;
            }
            return task;
        }

        /// <summary>
        /// Each item from the observable cancels the returned token; the token source is derived
        /// from ct through ToCancellationTokenSourceOneWay.
        /// </summary>
        public static SubscribedCancellationToken ToCancellationToken<T>(this IObservable<T> observable, CancellationToken ct = default)
        {
            var cts = ct.ToCancellationTokenSourceOneWay();
            var subscription = observable.Subscribe(_ => cts.Cancel());

            return new SubscribedCancellationToken(subscription, cts);
        }

        /// <summary>
        /// Disposing ends the subscription and then cancels the token, so holders of the token see
        /// cancellation when it is released.
        /// </summary>
        public readonly struct SubscribedCancellationToken : IDisposable
        {
            readonly IDisposable _subscription;
            readonly CancellationTokenSource _cancellationTokenSource;

            public CancellationToken CancellationToken => _cancellationTokenSource.Token;

            internal SubscribedCancellationToken(IDisposable subscription, CancellationTokenSource cancellationTokenSource)
            {
                _subscription = subscription;
                _cancellationTokenSource = cancellationTokenSource;
            }

            public void Dispose()
            {
                _subscription.Dispose();
                _cancellationTokenSource.Cancel();
            }
        }
    }
}
