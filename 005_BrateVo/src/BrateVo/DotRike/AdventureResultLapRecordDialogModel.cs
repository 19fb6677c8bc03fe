/*
 * Lap record dialog model; it adds nothing to the base and only passes the adventure result
 * through.
 */
namespace BrateVo.DotRike
{
	public class AdventureResultLapRecordDialogModel : AdventureResultLapRecordDialogModelBase
	{
		public AdventureResultLapRecordDialogModel(AdventureResult adventureResult)
			: base(adventureResult)
		{
		}
	}
}
