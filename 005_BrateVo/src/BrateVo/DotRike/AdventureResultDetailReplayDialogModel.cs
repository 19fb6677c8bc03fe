/*
 * Replay detail dialog model; it adds nothing to the shared base and passes the masters, result
 * and dungeon model straight through.
 */
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike
{
	public class AdventureResultDetailReplayDialogModel : AdventureResultDetailDialogModelBase
	{
		public AdventureResultDetailReplayDialogModel(MasterRepository masters, AdventureResult result, DungeonModel dungeonModel)
			: base(masters, result, dungeonModel)
		{
		}
	}
}
