/*
 * Copies the lap seconds, total elapsed time and cleared flag from an adventure result. The first
 * two are plain public fields with no change notification.
 */
using System;
using GeneratedCommon.Data;

namespace BrateVo.DotRike
{
	public class AdventureResultLapRecordDialogModelBase : BindableBase
	{
		public int[] LapRecordsSeconds;
		public TimeSpan TotalTime;

		public AdventureResultLapRecordDialogModelBase(AdventureResult adventureResult)
		{
			// Excess seconds roll over into minutes and hours; for example, 125 becomes 2:05.
			TotalTime = new TimeSpan(0, 0, adventureResult.ElapsedSeconds);
			LapRecordsSeconds = adventureResult.LapRecordsSeconds;
			// Only a Clear result counts as cleared; the lap dialog adds an extra final row for
			// every other result type.
			DungeonCleared = adventureResult.ResultType == DungeonResultType.Clear;
		}

		public bool DungeonCleared
		{
			get;
			private set;
		}
	}
}
