/*
 * Gives the home screen one object through which to reach the game's child models and master data,
 * and builds the dungeon group models that the home navigator switches to. Every model property
 * reads through the shared GameModel on each access, so nothing is cached here and changes made
 * through GameModel show up at once. The adventure result passed at construction is kept as
 * LatestAdventureResult, which the home page reacts to after a run.
 */
using WelneLio;
using WelneLio.Inventories;
using System.Reactive.Linq;

using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;

namespace BrateVo.DotRike.Pages.Home
{
	public class HomeGroupModel
	{
		#region Fields

		GameModel _game;

		#endregion

		#region Properties

		public CharacterModel CharacterModel { get { return _game.CharacterModel; } }
		public ItemModel ItemModel { get { return _game.ItemModel; } }
		public ShopModel ShopModel { get { return _game.ShopModel; } }
		public ExpeditionModel ExpeditionModel { get { return _game.ExpeditionModel; } }
		public OptionModel OptionModel { get { return _game.OptionModel; } }
		public DungeonModel DungeonModel { get { return _game.DungeonModel; } }
		public HomeModel HomeModel { get { return _game.HomeModel; } }
		public GalleryModel GalleryModel { get { return _game.GalleryModel; } }
		public ReadDramaModel ReadDramaModel { get { return _game.ReadDramaModel; } }

		public GameSettingMasterDungeon DungeonSettingMaster { get { return _game.Masters.DungeonSettingMaster; } }

		public AdventureResult LatestAdventureResult { get; private set; }

		/// <summary>
		/// Looked up again on every read from CharacterModel.LatestSelectedCharacterId, so it
		/// follows SetLatestSelectedCharacter without any refresh.
		/// </summary>
		public CharacterMaster LatestSelectedCharacterMaster { get { return _game.Masters.GetCharacter(CharacterModel.LatestSelectedCharacterId); } }

		#endregion

		#region ctor

		/// <summary>
		/// Chains to the two-argument constructor with a null adventure result, meaning there is no
		/// finished run to report.
		/// </summary>
		public HomeGroupModel(GameModel gameModel) : this(gameModel, null)
		{
		}

		public HomeGroupModel(GameModel gameModel, AdventureResult adventureResult)
		{
			_game = gameModel;
			LatestAdventureResult = adventureResult;
		}

		#endregion

		#region Methods

		public HomePageModel GetHome()
		{
			return new HomePageModel(this);
		}

		public void SetLatestSelectedCharacter(int characterId)
		{
			CharacterModel.SetLatestSelectedCharacterId(characterId);
		}

		/// <summary>
		/// Each overload hands the shared GameModel to a DungeonGroupModel constructor for one way
		/// of entering the dungeon: explicit settings, a finished expedition, a recorded adventure,
		/// or serialized JSON.
		/// </summary>
		internal DungeonGroupModel CreateDungeonGroupModel(int dungeonMasterMasterId, int characterMasterId, int selectedFloorNumber, int playerLevel)
		{
			return new DungeonGroupModel(_game, dungeonMasterMasterId, characterMasterId, selectedFloorNumber, playerLevel);
		}

		internal DungeonGroupModel CreateDungeonGroupModel(ExpeditionResult expeditionResult)
		{
			return new DungeonGroupModel(_game, expeditionResult);
		}

		internal DungeonGroupModel CreateDungeonGroupModel(AdventureResult adventureResult)
		{
			return new DungeonGroupModel(_game, adventureResult);
		}

		internal DungeonGroupModel CreateDungeonGroupModel(string json)
		{
			return new DungeonGroupModel(_game, json);
		}

		internal DungeonGroupModel CreateOpeningDungeonGroupModel()
		{
			return DungeonGroupModel.CreateModelForOpening(_game);
		}

		/// <summary>
		/// Takes the character id from LatestSelectedCharacterMaster, so the ending is built for
		/// whichever character was selected last.
		/// </summary>
		internal DungeonGroupModel CreateEndigDungeonGroupModel()
		{
			return DungeonGroupModel.CreateModelForEnding(_game, LatestSelectedCharacterMaster.Id);
		}


		#endregion
	}
}
