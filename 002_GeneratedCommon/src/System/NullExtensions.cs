namespace System
{
	public static class NullExtensions
	{
		/// <summary>
		/// Sends the signal, whose only value is null.
		/// </summary>
		public static void OnNext(this IObserver<Null> observer) => observer.OnNext(null);
	}
}
