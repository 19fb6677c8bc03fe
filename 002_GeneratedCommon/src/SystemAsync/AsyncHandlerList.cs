using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace SystemAsync
{
	/// <summary>
	/// The handlers of an <see cref="IAsyncEvent{T}"/>; InvokeAsync awaits them in the order they
	/// were added. Dispose removes them all.
	/// </summary>
	public class AsyncHandlerList<T> : IAsyncEvent<T>, IDisposable
	{
		private readonly List<Func<object, T, Task>> _handlers = new List<Func<object, T, Task>>();

		public IDisposable Subscribe(Func<object, T, Task> handler)
		{
			lock (_handlers) _handlers.Add(handler);
			return Disposable.Create(() =>
			{
				lock (_handlers) _handlers.Remove(handler);
			});
		}

		public async Task InvokeAsync(object sender, T arg)
		{
			Func<object, T, Task>[] handlers;
			lock (_handlers) handlers = _handlers.ToArray();

			foreach (var handler in handlers)
			{
				await handler(sender, arg);
			}
		}

		public void Dispose()
		{
			lock (_handlers) _handlers.Clear();
		}
	}
}
