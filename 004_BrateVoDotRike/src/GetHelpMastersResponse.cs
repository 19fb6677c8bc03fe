/*
 * Exposes a HelpMaster array by field index. The static constructor registers it with
 * TypeRepository as "masters" at index 0, plus a factory that gives an instance with a null array.
 * Get and Set address the array through index 0.
 */
using System;

using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Response holding the help masters. Its single field at index 0 is an array and may be null.
	/// </summary>
	public class GetHelpMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public HelpMaster[] Masters { get; set; }

		public GetHelpMastersResponse(HelpMaster[] masters = null)
		{
			Masters = masters;
		}

		/// <summary>
		/// Runs once, before first instance or static use, so the layout is registered lazily, on
		/// first touch.
		/// </summary>
		static GetHelpMastersResponse()
		{
			TypeRepository.Register(
				typeof(GetHelpMastersResponse),
				new ComplexTypeInfo(
					typeof(GetHelpMastersResponse),
					new[]
					{
						new RecordFieldInfo(typeof(HelpMaster[]), "masters", 0, false),
					},
					1161459953,
					() => new GetHelpMastersResponse(),
					null));
		}

		Object IRecordAccessor.Get(Int32 index)
		{
			switch (index)
			{
				case 0:
					return Masters;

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
			switch (index)
			{
				case 0:
					// The array is kept by reference, not copied; a non-matching type throws
					// InvalidCastException.
					Masters = (DotRike.HelpMaster[])value;
					break;
			}
		}

		void IRecordNumberAccessor.SetNumber(Int32 index, Number value)
		{
			// With no case present, every call returns without changing anything.
			switch (index)
			{
			}
		}
	}
}
