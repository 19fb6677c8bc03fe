/*
 * Lap record replay model; it adds nothing to the base and only passes the adventure result
 * through.
 */
namespace BrateVo.DotRike
{
	public class AdventureResultLapRecordReplayDialogModel : AdventureResultLapRecordDialogModelBase
	{
		public AdventureResultLapRecordReplayDialogModel(AdventureResult adventureResult)
			: base(adventureResult)
		{
		}
	}
}
