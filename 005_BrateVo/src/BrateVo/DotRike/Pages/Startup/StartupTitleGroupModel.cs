using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// What the start-up title group works with: the game, its languages and the server's APIs.
	/// </summary>
	public class StartupTitleGroupModel
	{
		readonly GameModel _game;
		readonly LocalizationManager _localizationManager;
		readonly IStartupApi _startupApi;
		readonly IMasterApi _masterApi;

		public StartupTitleGroupModel(GameModel game, LocalizationManager localizationManager, IStartupApi startupApi, IMasterApi masterApi)
		{
			_game = game;
			_localizationManager = localizationManager;
			_startupApi = startupApi;
			_masterApi = masterApi;
		}

		public StartupTitlePageModel GetStartupTitle()
		{
			return new StartupTitlePageModel(_game, _localizationManager, _startupApi, _masterApi);
		}
	}
}
