/*
 * Cancellable asynchronous operations returning a result, with or without an argument.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SystemAsync
{
	public delegate Task<TResult> AsyncFunc<TResult>(CancellationToken ct);

	public delegate Task<TResult> AsyncFunc<in T, TResult>(T arg, CancellationToken ct);
}
