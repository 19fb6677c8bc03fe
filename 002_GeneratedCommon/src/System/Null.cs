namespace System
{
	/// <summary>
	/// A signal without payload; a class, so that its one value is null.
	/// </summary>
	public sealed class Null
	{
		private Null()
		{
		}
	}
}
