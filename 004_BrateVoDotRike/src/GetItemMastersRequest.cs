/*
 * Wraps an optional GetMastersOption for an item master request so it can be read and written by
 * field number. The static constructor registers one field, "option" at index 0, with
 * TypeRepository; Get and Set serve that index and treat every other index as absent.
 */
using System;

using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Request for item masters. It has no numeric fields, so the number accessors do nothing;
	/// they exist only to satisfy the interface.
	/// </summary>
	public class GetItemMastersRequest : IRecordAccessor, IRecordNumberAccessor
	{
		public GetMastersOption Option { get; set; }

		public GetItemMastersRequest(GetMastersOption option = null)
		{
			Option = option;
		}

		static GetItemMastersRequest()
		{
			TypeRepository.Register(
				typeof(GetItemMastersRequest),
				new ComplexTypeInfo(
					typeof(GetItemMastersRequest),
					new[]
					{
						new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
					},
					1237411416,
					() => new GetItemMastersRequest(),
					null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Option;

				default:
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
			// Indexes other than 0 fall through the switch, so the value is dropped without error.
			switch (index)
			{
				case 0:
					// Casting null succeeds and leaves Option null; an object of another type
					// throws InvalidCastException.
					Option = (DotRike.GetMastersOption)value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			switch (index)
			{
			}
		}
	}
}
