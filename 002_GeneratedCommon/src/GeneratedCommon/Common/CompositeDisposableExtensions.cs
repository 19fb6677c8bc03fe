/*
 * Extensions for gathering disposables into a CompositeDisposable, plus a shared IDisposable that
 * does nothing.
 */
using System;
using System.Reactive.Disposables;
using System.Threading;

namespace GeneratedCommon.Common
{
    public static class CompositeDisposableExtensions
    {
        public static void Add(this CompositeDisposable x, params IDisposable[] items)
        {
            foreach (var item in items)
            {
                x.Add(item);
            }
        }

        public static void AddTo(this IDisposable item, CompositeDisposable composite)
        {
            composite.Add(item);
        }

        public static void Add(this CompositeDisposable x, Action dispose)
        {
            x.Add(Disposable.Create(dispose));
        }

        /// <summary>
        /// The returned token is cancelled when the composite is disposed, which ties asynchronous
        /// work to the composite's lifetime.
        /// </summary>
        public static CancellationToken CreateLinkedCancellationToken(this CompositeDisposable x)
        {
            var cts = new CancellationTokenSource();
            x.Add(() => cts.Cancel());
            return cts.Token;
        }
    }

    /// <summary>
    /// A single instance with a private constructor and an explicit no-op Dispose, for callers that
    /// need an IDisposable with no effect.
    /// </summary>
    public class EmptyDisposable : IDisposable
    {
        EmptyDisposable()
        {
        }

        void IDisposable.Dispose()
        {
        }

        public static IDisposable Instance { get; } = new EmptyDisposable();
    }
}
