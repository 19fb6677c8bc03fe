using System.Linq;
using InGame;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// View model of the dungeon page: what its group model asks to run, and the saving of a
	/// finished run.
	/// </summary>
	public class DungeonPageModel
	{
		readonly DungeonGroupModel _groupModel;

		public DungeonPageModel(DungeonGroupModel groupModel)
		{
			_groupModel = groupModel;
		}

		public DungeonGroupModel.ExecMode Mode => _groupModel.Mode;

		public MasterRepository Masters => _groupModel.Masters;

		public DungeonModel DungeonModel => _groupModel.DungeonModel;

		public AdventureResult AdventureResult => _groupModel.AdventureResult;

		public ExpeditionResult ExpeditionResult => _groupModel.ExpeditionResult;

		public int SelectedDungeonMasterId => _groupModel.SelectedDungeonMasterId;

		public int SelectedCharacterMasterId => _groupModel.SelectedCharacterMasterId;

		public int SelectedFloorNumber => _groupModel.SelectedFloorNumber;

		public int PlayerLevel => _groupModel.PlayerLevel;

		public bool IsBoosting => _groupModel.IsBoosting;

		/// <summary>
		/// The equipment and the bag the player takes along (the ending shows them).
		/// </summary>
		public int[] EquippedItemIds => _groupModel.ItemModel.EquippedItemIds;

		public Item[] BaggageItems => _groupModel.ItemModel.BaggageItems.Items.ToArray();

		/// <summary>
		/// The highest item id at Home; a run numbers its items above it.
		/// </summary>
		public int LastItemId => _groupModel.ItemModel.LastItemId;

		/// <summary>
		/// Whether the device can film a replay to share it.
		/// </summary>
		public bool IsRecordingSupported => Everyplay.IsRecordingSupported();

		/// <summary>
		/// A resumed run goes on with the dungeon and the character it was suspended in.
		/// </summary>
		public void SetSelectedIds(int dungeonMasterId, int characterMasterId)
		{
			_groupModel.SetSelectedIds(dungeonMasterId, characterMasterId);
		}

		/// <summary>
		/// Keeps the replay of the run under its adventure result's file name prefix.
		/// </summary>
		public void SaveReplayData(DungeonResult result, ReplayManager replayManager)
		{
			DungeonModel.DungeonReplayStorage.Write(result.AdventureResult.ReplayDataFileNamePrefix, replayManager.ToReplayData());
		}

		/// <summary>
		/// The bag the run brings home becomes the player's, and the gold it carried unless it
		/// ended in defeat (saved or not) or retreat; what it met and found joins the galleries;
		/// the adventure result joins the ranking and is reported to the platform's leaderboards.
		/// </summary>
		public bool SaveAdventureResult(DungeonResult result, SocialController socialController)
		{
			_groupModel.ItemModel.ResetBaggage(result.BaggageItems, result.EquippedItemIds);
			if (result.ResultType != DungeonResultType.GameOver && result.ResultType != DungeonResultType.Salvation && result.ResultType != DungeonResultType.Retreat)
				_groupModel.ItemModel.AddGold(result.AdventureResult.Gold);
			_groupModel.GalleryModel.AddAchievements(result.GalleryAchievements);
			if (!DungeonModel.SaveAdventureResult(result.AdventureResult)) return false;
			socialController.ReportDungeonResult(result.AdventureResult);
			return true;
		}
	}
}
