/*
 * Converts an optional Id to an Identity, and gives a default Identity when the id is null.
 */
using GeneratedCommon.CommonTypes;

namespace WelneLio.Inventories
{
	public static class IdExtensions
	{
		public static Identity ToIdentity<T>(this Id<T>? id)
		{
			return id != null ? id.Value.ToIdentity() : new Identity();
		}
	}
}
