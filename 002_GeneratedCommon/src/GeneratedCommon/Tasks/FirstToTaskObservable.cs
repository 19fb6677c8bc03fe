/*
 * A FirstToTaskObservable whose result type equals the element type.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;

namespace GeneratedCommon.Tasks {
    public class FirstToTaskObservable<TResult> : FirstToTaskObservable<TResult, TResult> {
        public FirstToTaskObservable(IObservable<TResult> observable, CancellationToken ct = default(CancellationToken), bool noThrowOnCancel = false)
            : base(observable, ct, noThrowOnCancel) { }

        /// <summary>
        /// Accepts every value as the result unchanged, with no exception.
        /// </summary>
        protected override bool TryGetResult(TResult arg, out TResult result, out Exception exception) {
            result = arg;
            exception = null;
            return true;
        }
    }
}
