/*
 * A struct wrapper that runs a given action when disposed and does nothing if no action was
 * supplied.
 */
using System;
using System.Reactive.Disposables;

namespace GeneratedCommon.Common
{
    public struct ActionDisposable : IDisposable
    {
        Action _dispose;

        public bool IsNull => _dispose == null;

        public ActionDisposable(Action dispose)
        {
            this._dispose = dispose;
        }

        /// <summary>
        /// Nothing clears the action, so each Dispose call on any copy runs it again.
        /// </summary>
        public void Dispose()
        {
            this._dispose?.Invoke();
        }

        /// <summary>
        /// The default value holds no action, so IsNull is true and Dispose does nothing.
        /// </summary>
        public static readonly ActionDisposable Null = new ActionDisposable();
    }
}
