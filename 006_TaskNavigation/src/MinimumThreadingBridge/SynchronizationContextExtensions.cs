using System;
using System.Threading;
using System.Threading.Tasks;

namespace MinimumThreadingBridge
{
    public static class SynchronizationContextExtensions
    {
        /// <summary>
        /// Runs func on the context and completes with its result. On the context's own thread, or
        /// with no context, func runs at once.
        /// </summary>
        public static Task<T> PostAsync<T>(this SynchronizationContext context, Func<Task<T>> func)
        {
            if (context == null || context == SynchronizationContext.Current) return func();

            var tcs = new TaskCompletionSource<T>();
            context.Post(async _ =>
            {
                try
                {
                    tcs.TrySetResult(await func());
                }
                catch (OperationCanceledException)
                {
                    tcs.TrySetCanceled();
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            }, null);
            return tcs.Task;
        }
    }
}
