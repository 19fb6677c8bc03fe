using System;
using System.Threading.Tasks;

namespace SystemAsync
{
	/// <summary>
	/// An event whose handlers are awaited, one after another, by whoever raises it.
	/// </summary>
	public interface IAsyncEvent<T>
	{
		/// <summary>
		/// The handler gets the sender and the argument; disposing the result removes it.
		/// </summary>
		IDisposable Subscribe(Func<object, T, Task> handler);
	}
}
