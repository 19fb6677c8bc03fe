using System;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Dungeon;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// What the start-up title group works with: the game, its languages and the server's APIs
	/// (the master API of a language gives the terms that language has; null for one with none).
	/// </summary>
	public class StartupTitleGroupModel
	{
		readonly GameModel _game;
		readonly LocalizationManager _localizationManager;
		readonly IStartupApi _startupApi;
		readonly IMasterApi _masterApi;
		readonly Func<LanguageCode, IMasterApi> _languageMasterApi;

		public StartupTitleGroupModel(GameModel game, LocalizationManager localizationManager, IStartupApi startupApi, IMasterApi masterApi, Func<LanguageCode, IMasterApi> languageMasterApi)
		{
			_game = game;
			_localizationManager = localizationManager;
			_startupApi = startupApi;
			_masterApi = masterApi;
			_languageMasterApi = languageMasterApi;
		}

		public StartupTitlePageModel GetStartupTitle()
		{
			return new StartupTitlePageModel(_game, _localizationManager, _startupApi, _masterApi, _languageMasterApi);
		}

		/// <summary>
		/// A dungeon run, which the dungeon page resumes from the interruption storage.
		/// </summary>
		public DungeonGroupModel CreateContinuedDungeonGroupModel()
		{
			return new DungeonGroupModel(_game);
		}

		/// <summary>
		/// The opening, played before the tutorial.
		/// </summary>
		public DungeonGroupModel CreateOpeningDungeonGroupModel()
		{
			return DungeonGroupModel.CreateModelForOpening(_game);
		}
	}
}
