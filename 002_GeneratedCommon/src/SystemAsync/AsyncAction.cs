/*
 * A cancellable asynchronous operation that returns no result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace SystemAsync
{
	public delegate Task AsyncAction(CancellationToken ct);
}
