/*
 * Extension helpers that link cancellation tokens, sources and disposables. PropagateTo forwards
 * cancellation from a token to a source or a disposable, and the OneWay and Merge helpers build
 * new sources on top of it. ToTask turns a token into an awaitable, and Canceler wraps a source so
 * that disposing it cancels the source once. Linking runs only from source to target, so
 * cancelling the returned source does not cancel the input tokens.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Tasks {
    public static class CancellationExtensions {
        /// <summary>
        /// A token equal to None can never be canceled, so no registration is made. The second
        /// registration disposes the first once the target is canceled, which detaches the target
        /// from the source.
        /// </summary>
        public static void PropagateTo(this CancellationToken source, CancellationTokenSource target) {
            if (source != CancellationToken.None) {
                var ctr = source.Register(() => target.Cancel());
                target.Token.Register(() => ctr.Dispose());
            }
        }

        public static void PropagateTo<T>(this CancellationToken source, T target)
            where T : IDisposable {
            if (source != CancellationToken.None) {
                // The variable is declared before the Register call so the callback can capture it
                // and unregister itself after disposing the target.
                var ctr = default(CancellationTokenRegistration);
                ctr = source.Register(() => {
                    target.Dispose();
                    ctr.Dispose();
                });
            }
        }

        public static CancellationTokenSource ToCancellationTokenSourceOneWay(this CancellationToken ct) {
            var result = new CancellationTokenSource();
            ct.PropagateTo(result);
            return result;
        }

        /// <summary>
        /// The resulting source is canceled when any one of the listed tokens is canceled.
        /// </summary>
        public static CancellationTokenSource ToCancellationTokenSourceOneWay(this IEnumerable<CancellationToken> ctList) {
            var result = new CancellationTokenSource();
            foreach (var ct in ctList)
                ct.PropagateTo(result);
            return result;
        }

        public static CancellationTokenSource Merge(this CancellationToken t1, CancellationToken t2)
            => new[] {t1, t2}.ToCancellationTokenSourceOneWay();

        public static Task ToTask(this CancellationToken ct) => ct.ToTask<bool>();

        /// <summary>
        /// When the token is canceled, the task completes successfully with default(T) rather than
        /// entering the canceled state. The registration is removed once the await finishes.
        /// </summary>
        public static async Task<T> ToTask<T>(this CancellationToken ct) {
            var tcs = new TaskCompletionSource<T>();
            var ctr = ct.Register(() => {
                tcs.TrySetResult(default(T));
            });
            try {
                return await tcs.Task;
            } finally {
                ctr.Dispose();
            }
        }

        public static Task ToTaskWithCanceled(this CancellationToken ct) => ct.ToTaskWithCanceled<bool>();

        /// <summary>
        /// Unlike ToTask, this version ends the returned task in the canceled state, so awaiting it
        /// throws.
        /// </summary>
        public static async Task<T> ToTaskWithCanceled<T>(this CancellationToken ct) {
            var tcs = new TaskCompletionSource<T>();
            var ctr = ct.Register(() => {
                tcs.TrySetCanceled();
            });
            try {
                return await tcs.Task;
            } finally {
                ctr.Dispose();
            }
        }

        public static void CancelAndDispose(this CancellationTokenSource cts) {
            cts.Cancel();
            cts.Dispose();
        }

        public static Canceler ToCanceler(this CancellationTokenSource cts) => new Canceler(cts);

        /// <summary>
        /// Once disposed, or when the source has already been disposed, Token returns an
        /// already-canceled token. Code that reads it afterwards therefore sees cancellation
        /// instead of an exception.
        /// </summary>
        public struct Canceler : IDisposable {
            CancellationTokenSource _cts;

            public bool IsDisposed => _cts == null;

            public CancellationToken Token {
                get {
                    try {
                        return _cts?.Token ?? new CancellationToken(true);
                    } catch (ObjectDisposedException) {
                        return new CancellationToken(true);
                    }
                }
            }

            public Canceler(CancellationTokenSource cts) => _cts = cts;

            public void Dispose() {
                // Interlocked guarantees atomic operation.
                var newCts = Interlocked.Exchange(ref _cts, null);
                if (newCts == null)
                    return;

                try {
                    newCts.Cancel();
                    newCts.Dispose();
                } catch (ObjectDisposedException) {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns Disposable.Empty for None. Otherwise it returns the registration, which cancels
        /// the completion source when the token fires.
        /// </summary>
        public static IDisposable Register<T>(this CancellationToken ct, TaskCompletionSource<T> tcs) =>
            ct == CancellationToken.None
                ? Disposable.Empty
                : ct.Register(() => { tcs?.TrySetCanceled(); });
    }
}
