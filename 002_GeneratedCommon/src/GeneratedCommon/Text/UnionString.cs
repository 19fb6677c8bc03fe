namespace GeneratedCommon.Text
{
	/// <summary>
	/// A string given either as UTF-16 or as UTF-8 bytes (see Experimental.IFormatter).
	/// </summary>
	public struct UnionString
	{
	}
}
