/*
 * Turns four enum types, and their nullable forms, into Identity values by widening the enum's int
 * value to long. A null nullable value gives default(Identity).
 */
using BrateVo.DotRike;

namespace WelneLio.Inventories
{
	public static class ToIdentityExtensions 
	{
		public static Identity ToIdentity(this BrateVo.DotRike.AbilityType id)
		{
			// For example, an enum member whose int value is 3 becomes new Identity(3L).
			return new Identity((long)(int)id);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.AbilityType? id)
		{
			// Unwraps the value and reuses the non-nullable overload, so both forms give the same
			// Identity whenever a value is present.
			return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.ItemCategoryType id)
		{
			return new Identity((long)(int)id);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.ItemCategoryType? id)
		{
			return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.LanguageCode id)
		{
			return new Identity((long)(int)id);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.LanguageCode? id)
		{
			return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.SkillType id)
		{
			return new Identity((long)(int)id);
		}
		public static Identity ToIdentity(this BrateVo.DotRike.SkillType? id)
		{
			return id.HasValue ? id.GetValueOrDefault().ToIdentity() : default(Identity);
		}
	}
}
