/*
 * Adds ProtectButtonEnabled, fixed at construction, to the shared result model; the detail dialog
 * reads it to show or hide the protect button.
 */
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike
{
	public class AdventureResultDetailDialogModel : AdventureResultDetailDialogModelBase
	{
		public bool ProtectButtonEnabled
		{
			get;
			private set;
		}

		public AdventureResultDetailDialogModel(MasterRepository masters, AdventureResult result, DungeonModel dungeonModel, bool
			protectButtonEnabled) : base(masters, result, dungeonModel)
		{
			ProtectButtonEnabled = protectButtonEnabled;
		}
	}
}
