using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TaskStateMachine
{
    public static class CancellationTokenSourceExtensions
    {
        /// <summary>
        /// Starts every func on the source's token and completes as the first of them does; the
        /// source is then cancelled, which stops the others.
        /// </summary>
        public static async Task<T> First<T>(this CancellationTokenSource cts, params Func<CancellationToken, Task<T>>[] funcs)
        {
            var tasks = funcs.Select(f => f(cts.Token)).ToArray();
            try
            {
                var first = await Task.WhenAny(tasks);
                return await first;
            }
            finally
            {
                cts.Cancel();
            }
        }
    }
}
