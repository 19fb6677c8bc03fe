/*
 * Carries one GetMastersOption, exposed by field index. The static constructor registers "option"
 * at index 0 with TypeRepository, together with a factory that builds an instance whose option is
 * null. Get and Set use index 0 for that field.
 */
using System;

using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Request for gift masters. It has no numeric fields, so the number accessors do nothing;
	/// they exist only to satisfy the interface.
	/// </summary>
	public class GetGiftMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetGiftMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}

		/// <summary>
		/// Executed once before first use, so registration waits until this class is touched.
		/// </summary>
		static GetGiftMastersRequest()
		{
			TypeRepository.Register(
				typeof(GetGiftMastersRequest),
				new ComplexTypeInfo(
					typeof(GetGiftMastersRequest),
					new[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					-1535624387,
					() => new GetGiftMastersRequest(),
					null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Option;

				default:
					// Any other index returns null.
					return null;
			}
		}

		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				default:
					return default(Number);
			}
		}

		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					// Null clears Option; a value of another type throws InvalidCastException.
					Option = (DotRike.GetMastersOption)value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			// No case exists, so every call leaves the object unchanged.
			switch (index)
			{
			}
		}
	}
}
