/*
 * Describes a daily window of hours, from StartHour inclusive to EndHour exclusive, and tests
 * hours against it; the window may wrap past midnight. The type registers its two fields by index
 * and reads and writes them through matching accessor switches.
 */
namespace BrateVo.DotRike {
	public class CampaignTimeZone : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor {
		/// <summary>
		/// When start is below end, the window is a plain range: 9 to 17 accepts 16 but not 17.
		/// Otherwise the window wraps: 22 to 3 accepts 23 and 2 but not 3 or 12. Equal bounds take
		/// the wrap branch, which accepts every hour, so the default 0 to 0 means all day.
		/// </summary>
		public bool WithinRange(int hour)
		{
			var start = this.StartHour;
			var end = this.EndHour;
			if (start < end) {
				return hour >= start && hour < end;
			} else {
				return hour >= start || hour < end;
			}
		}


		public int StartHour { get; set; }
		public int EndHour { get; set; }

		public CampaignTimeZone(
			int startHour = 0,
			int endHour = 0
		)
		{
			this.StartHour = startHour;
			this.EndHour = endHour;
		}

		static CampaignTimeZone()
		{
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(CampaignTimeZone), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(CampaignTimeZone), new global::GeneratedCommon.Reflection.RecordFieldInfo[]
			{
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "start_hour",
					index: 0,
					isNumberType: true
				),
				new global::GeneratedCommon.Reflection.RecordFieldInfo(
					type: typeof(int),
					name: "end_hour",
					index: 1,
					isNumberType: true
				),
			},
-435750686,() => new global::BrateVo.DotRike.CampaignTimeZone(),null		));
		}

		/// <summary>
		/// Unknown indexes return null here, and Set and SetNumber ignore them.
		/// </summary>
		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
		{
			switch(index)
			{
				case 0: return this.StartHour;
				case 1: return this.EndHour;
			}
			return null;
		}

		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
		{
			switch(index)
			{
				case 0: return this.StartHour;
				case 1: return this.EndHour;
			}
			return default(global::GeneratedCommon.Serialization.Number);
		}

		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch(index)
			{
				case 0: this.StartHour = (int)value;
				break;
				case 1: this.EndHour = (int)value;
				break;
			}
		}

		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch(index)
			{
				case 0: this.StartHour = (int)value;
				break;
				case 1: this.EndHour = (int)value;
				break;
			}
		}
	}
}
