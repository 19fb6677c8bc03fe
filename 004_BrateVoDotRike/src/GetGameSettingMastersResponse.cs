/*
 * Holds a GameSettingMaster array addressed by field index. Its static constructor registers a
 * single field with TypeRepository, "masters" at index 0, and a factory producing an instance with
 * a null array. Get and Set read and replace that array through index 0.
 */
using System;

using GeneratedCommon.Serialization;
using GeneratedCommon.Reflection;

namespace BrateVo.DotRike
{
	/// <summary>
	/// Response holding the game setting masters. Its single field at index 0 is an array and may be null.
	/// </summary>
	public class GetGameSettingMastersResponse : IRecordAccessor, IRecordNumberAccessor
	{
		public GameSettingMaster[] Masters { get; set; }

		public GetGameSettingMastersResponse(GameSettingMaster[] masters = null)
		{
			Masters = masters;
		}

		/// <summary>
		/// Runs once, before first use of the type, so TypeRepository holds this layout only once
		/// the class has been touched.
		/// </summary>
		static GetGameSettingMastersResponse()
		{
			TypeRepository.Register(
				typeof(GetGameSettingMastersResponse),
				new ComplexTypeInfo(
					typeof(GetGameSettingMastersResponse),
					new[]
					{
						new RecordFieldInfo(typeof(GameSettingMaster[]), "masters", 0, false),
					},
					275277589,
					() => new GetGameSettingMastersResponse(),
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

		/// <summary>
		/// Indexes other than 0 match nothing and leave Masters unchanged.
		/// </summary>
		void IRecordAccessor.Set(Int32 index, Object value)
		{
			switch (index)
			{
				case 0:
					// The array is kept by reference, not copied; a non-matching value throws
					// InvalidCastException.
					Masters = (DotRike.GameSettingMaster[])value;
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
