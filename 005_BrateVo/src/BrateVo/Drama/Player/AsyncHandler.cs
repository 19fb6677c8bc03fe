using System;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using SystemAsync;

namespace BrateVo.Drama.Player
{
    /// <summary>
    /// A question the player asks its view and awaits; with no handler set, the answer is the
    /// default at once.
    /// </summary>
    public class AsyncHandler<T, TResult>
    {
        AsyncFunc<T, TResult> _handler;

        /// <summary>
        /// Disposing the result takes the handler away again.
        /// </summary>
        public IDisposable SetHandler(AsyncFunc<T, TResult> handler)
        {
            _handler = handler;
            return Disposable.Create(() =>
            {
                if (_handler == handler) _handler = null;
            });
        }

        public Task<TResult> InvokeAsync(T arg, CancellationToken ct)
        {
            return _handler != null ? _handler(arg, ct) : Task.FromResult(default(TResult));
        }
    }
}
