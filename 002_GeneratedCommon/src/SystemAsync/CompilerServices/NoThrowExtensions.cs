using System.Threading.Tasks;

namespace SystemAsync.CompilerServices
{
	public static class NoThrowExtensions
	{
		/// <summary>
		/// Waits for the task and swallows its fault or cancellation; the task itself keeps its
		/// state for the caller to read.
		/// </summary>
		public static async Task NoThrow(this Task task, bool continueOnCapturedContext)
		{
			try
			{
				await task.ConfigureAwait(continueOnCapturedContext);
			}
			catch
			{
			}
		}
	}
}
