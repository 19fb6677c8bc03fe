/*
 * Builds the display data for a finished run once, in the constructor. This covers the boost text,
 * the one-time dungeon flag, the starting floor and a character render model whose pose follows
 * the outcome. It also exposes the death reason cut from the result text. Protection toggling goes
 * through the dungeon's ranking storage, and replay validation goes through the validation
 * checker.
 */
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike
{
	public class AdventureResultDetailDialogModelBase : BindableBase
	{
		public AdventureResultDetailDialogModelBase(MasterRepository masters, AdventureResult result, DungeonModel dungeonModel)
		{
			AdventureResult = result;
			DungeonModel = dungeonModel;

			// With no boost ability the text is the None term; otherwise it is the formatter's
			// output for that ability.
			BoostAbilityText = result.BoostAbility == null ? TermDefinition.Common.None : AbilityTextFormatter.Format(result.BoostAbility, true);

			IsOneTimeDungeon = result.DungeonMaster.IsOneTime;

			// The start floor stays 1 unless the dungeon has a checkpoint for this dungeon and the
			// result says the run started from it; both conditions must hold.
			StartFloor = 1;
			if(dungeonModel.TryStartFromCheckpoint(result.DungeonMasterId, out var checkpoint) && result.IsStartFromCheckpoint)
				StartFloor = checkpoint.FloorNumber;

			RenderCharacterViewModel.InitialRenderCharacterState initialRenderCharacterState;
			// Clear gives the Joy pose and GameOver gives Die; any other result type gets None.
			switch(result.ResultType)
			{
				case DungeonResultType.Clear:
					initialRenderCharacterState = RenderCharacterViewModel.InitialRenderCharacterState.Joy;
					break;
				case DungeonResultType.GameOver:
					initialRenderCharacterState = RenderCharacterViewModel.InitialRenderCharacterState.Die;
					break;
				default:
					initialRenderCharacterState = RenderCharacterViewModel.InitialRenderCharacterState.None;
					break;
			}

			// A missing weapon or shield yields a null item master, which is passed on as is.
			var weaponItem = result.Weapon?.ItemMaster;
			var shieldItem = result.Shield?.ItemMaster;
			CharacterRenderViewModel = new RenderCharacterViewModel(result.CharacterMaster.ImageId, weaponItem, shieldItem, null, initialRenderCharacterState);
		}

		public AdventureResult AdventureResult
		{
			get;
			private set;
		}

		public bool IsOneTimeDungeon
		{
			get;
			private set;
		}

		public int StartFloor
		{
			get;
			private set;
		}

		private DungeonModel DungeonModel
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the text after the first newline; for example, "Result\nFell into a trap" gives
		/// "Fell into a trap". With no newline, IndexOf returns -1, the start index becomes 0, and
		/// the whole text is returned.
		/// </summary>
		public string DeathReason
		{
			get
			{
				return AdventureResult.ResultContent.Substring(AdventureResult.ResultContent.IndexOf('\n') + 1);
			}
		}

		public string BoostAbilityText
		{
			get;
			private set;
		}

		public RenderCharacterViewModel CharacterRenderViewModel
		{
			get;
			private set;
		}

		/// <summary>
		/// Storage entries are keyed by the result's Date. The in-memory IsProtected flag changes
		/// only when storage accepts the change, so the label never shows a state that storage
		/// refused.
		/// </summary>
		public bool TrySetProtect(bool isProtected)
		{
			if(DungeonModel.RankingStorage.TrySetProtect(AdventureResult.Date, isProtected))
			{
				this.AdventureResult.IsProtected = isProtected;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks the result against the dungeon model; the dialog uses the Ok flag to decide
		/// between replaying and showing the old-format message.
		/// </summary>
		public ReplayDataFileValidationResult ValidateAdventureResult()
		{
			return ReplayDataFileValidationChecker.Validate(this.AdventureResult, DungeonModel);
		}
	}
}
