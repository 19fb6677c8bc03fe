/*
 * Carries the expedition masters array for the index-based serializer. The static constructor
 * registers masters as the single field at index 0, with a type code and a factory whose instance
 * holds no array until Set assigns one.
 */
using System;

using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Response holding the expedition masters. Its single field at index 0 is an array and may be null.
	/// </summary>
	public class GetExpeditionMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public ExpeditionMaster[] Masters { get; set; }

		public GetExpeditionMastersResponse(ExpeditionMaster[] masters = null)
		{
			Masters = masters;
		}

		static GetExpeditionMastersResponse()
		{
			TypeRepository.Register(
				typeof(GetExpeditionMastersResponse),
				new ComplexTypeInfo(
					typeof(GetExpeditionMastersResponse),
					new[]
					{
						new RecordFieldInfo(typeof(ExpeditionMaster[]), "masters", 0, false),
					},
					557923989,
					() => new GetExpeditionMastersResponse(),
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

		/// <summary>
		/// An array has no numeric form, so every index yields default(Number).
		/// </summary>
		Number IRecordNumberAccessor.GetNumber(Int32 index)
		{
			switch (index)
			{
				default:
					return default(Number);
			}
		}

		/// <summary>
		/// Stores the given array reference, not a copy; a wrong type throws InvalidCastException,
		/// and other indexes are ignored.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					Masters = (DotRike.ExpeditionMaster[])value;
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
