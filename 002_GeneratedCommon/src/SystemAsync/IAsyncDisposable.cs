/*
 * Declares an awaitable DisposeAsync for objects that are disposed asynchronously.
 */
using System.Threading.Tasks;

namespace SystemAsync
{
	public interface IAsyncDisposable
	{
		Task DisposeAsync();
	}
}
