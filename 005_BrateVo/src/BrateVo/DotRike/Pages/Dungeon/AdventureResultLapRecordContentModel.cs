/*
 * Holds the data for one lap row, set once in the constructor and read by the row view.
 */
using GeneratedCommon.Data;
using UnityEngine;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class AdventureResultLapRecordContentModel : BindableBase
	{
		public AdventureResultLapRecordContentModel(int floorNumber, int recordSeconds, int index, Color lapTimeColor)
		{
			FloorNumber = floorNumber;
			// Seconds become a TimeSpan with rollover; for example, 3661 seconds is 1:01:01.
			RecordTime = new System.TimeSpan(0, 0, recordSeconds);
			Index = index;
			LapTimeColor = lapTimeColor;
		}

		public int FloorNumber
		{
			get;
			private set;
		}

		public System.TimeSpan RecordTime
		{
			get;
			private set;
		}

		/// <summary>
		/// Within-group position computed by the dialog; the row view uses only its parity.
		/// </summary>
		public int Index
		{
			get;
			private set;
		}

		public Color LapTimeColor
		{
			get;
			private set;
		}
	}
}
