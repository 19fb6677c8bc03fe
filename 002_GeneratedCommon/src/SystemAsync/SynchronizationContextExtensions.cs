using System;
using System.Threading;

namespace SystemAsync
{
	public static class SynchronizationContextExtensions
	{
		/// <summary>
		/// Runs the action at once on the context's own thread (or with no context), and posts it
		/// to the context otherwise.
		/// </summary>
		public static void PostIfNotCurrent(this SynchronizationContext context, Action action)
		{
			if (context == null || context == SynchronizationContext.Current) action();
			else context.Post(_ => action(), null);
		}
	}
}
