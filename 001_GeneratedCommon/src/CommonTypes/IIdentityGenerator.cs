namespace GeneratedCommon.CommonTypes
{
	/// <summary>
	/// Gives out a new id on each call.
	/// </summary>
	public interface IIdentityGenerator
	{
		WelneLio.Inventories.Identity Generate();
	}

	public interface IIdentityGenerator<T>
	{
		T Generate();
	}
}
