namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// What the home page asks the dungeon group to run; each constructor sets one ExecMode.
	/// </summary>
	public class DungeonGroupModelParameter
	{
		/// <summary>
		/// A run without a selection (opening, ending).
		/// </summary>
		public DungeonGroupModelParameter(DungeonGroupModel.ExecMode execMode)
		{
			ExecMode = execMode;
		}

		/// <summary>
		/// A new run of a dungeon with a character, from a floor and at a player level.
		/// </summary>
		public DungeonGroupModelParameter(int dungeonMasterId, int characterMasterId, int selectedFloorNumber, int playerLevel)
			: this(DungeonGroupModel.ExecMode.Dungeon)
		{
			DungeonMasterId = dungeonMasterId;
			CharacterMasterId = characterMasterId;
			SelectedFloorNumber = selectedFloorNumber;
			PlayerLevel = playerLevel;
		}

		/// <summary>
		/// The replay of a saved adventure.
		/// </summary>
		public DungeonGroupModelParameter(AdventureResult adventureResult)
			: this(DungeonGroupModel.ExecMode.DungeonReplay)
		{
			AdventureResult = adventureResult;
		}

		public DungeonGroupModel.ExecMode ExecMode { get; private set; }

		public int DungeonMasterId { get; private set; }

		public int CharacterMasterId { get; private set; }

		public int SelectedFloorNumber { get; private set; }

		public int PlayerLevel { get; private set; }

		public AdventureResult AdventureResult { get; private set; }

		/// <summary>
		/// The replay data of ExecMode.DungeonReplayFromJson; no page builds such a parameter.
		/// </summary>
		public string DungeonReplayDataJson { get; private set; }
	}
}
