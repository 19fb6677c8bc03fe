using System.Threading;
using System.Threading.Tasks;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// The title: before it is shown it asks the server where it is and which master version it
	/// serves, loads the masters into the game, settles the language and reads the saved game.
	/// Start leads on to the home.
	/// </summary>
	public class StartupTitlePageModel : IAsyncInitializable
	{
		readonly GameModel _game;
		readonly LocalizationManager _localizationManager;
		readonly IStartupApi _startupApi;
		readonly IMasterApi _masterApi;

		public StartupTitlePageModel(GameModel game, LocalizationManager localizationManager, IStartupApi startupApi, IMasterApi masterApi)
		{
			_game = game;
			_localizationManager = localizationManager;
			_startupApi = startupApi;
			_masterApi = masterApi;
		}

		public string StartLabel => TermDefinition.StartupTitlePage.Start;

		public async Task InitializeAsync(CancellationToken ct)
		{
			await _startupApi.GetServerUrlAsync(new GetServerUrlRequest(), ct);
			var version = await _startupApi.GetMasterVersionAsync(ct);
			_game.MasterVersion = version?.MasterVersion;
			await _game.LoadMastersAsync(_masterApi, ct);
			_localizationManager.Initialize();
			_game.LoadSyncResult();
		}

		internal NavigationType Start() => NavigationType.Forward;
	}
}
