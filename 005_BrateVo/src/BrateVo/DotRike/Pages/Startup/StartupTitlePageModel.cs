using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using InGame;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// The title: before it is shown it asks the server where it is and which master version it
	/// serves, loads the masters into the game, settles the language (whose own terms take the
	/// place of the universal ones) and reads the saved game. Start leads on to the home, to the
	/// suspended run, or to the opening and the tutorial before the tutorial is cleared.
	/// </summary>
	public class StartupTitlePageModel : IAsyncInitializable
	{
		readonly GameModel _game;
		readonly LocalizationManager _localizationManager;
		readonly IStartupApi _startupApi;
		readonly IMasterApi _masterApi;
		readonly Func<LanguageCode, IMasterApi> _languageMasterApi;

		public StartupTitlePageModel(GameModel game, LocalizationManager localizationManager, IStartupApi startupApi, IMasterApi masterApi, Func<LanguageCode, IMasterApi> languageMasterApi)
		{
			_game = game;
			_localizationManager = localizationManager;
			_startupApi = startupApi;
			_masterApi = masterApi;
			_languageMasterApi = languageMasterApi;
		}

		public string StartLabel => TermDefinition.StartupTitlePage.Start;

		public LocalizationManager LocalizationManager => _localizationManager;

		public string LanguageLabel => string.Format(TermDefinition.OptionMenuDialog.ChangeLanguageSettingFormat, _localizationManager.CurrentLanguageDisplayName);

		/// <summary>
		/// The privacy policy of the option menu settings; null when the masters have none.
		/// </summary>
		public OptionMenuPrivacyPolicy PrivacyPolicy => _game.Masters.OptionMenuSettingMaster?.Items.OfType<OptionMenuPrivacyPolicy>().FirstOrDefault();

		/// <summary>
		/// The analytics opt-out is offered where consent is asked (the region is in the list or
		/// unknown) and there is a privacy policy to show with it.
		/// </summary>
		public bool IsOptOutShown => GdprController.IsRequestLocationInEeaOrUnknown && PrivacyPolicy != null;

		/// <summary>
		/// A run was suspended and waits in the interruption storage.
		/// </summary>
		public bool IsDungeonSuspended => new InterruptionManager(_game.DungeonModel.DungeonInterruptionStorage, _game.DungeonModel.DungeonReplayInterruptionStorage).Exists();

		public async Task InitializeAsync(CancellationToken ct)
		{
			await _startupApi.GetServerUrlAsync(new GetServerUrlRequest(), ct);
			var version = await _startupApi.GetMasterVersionAsync(ct);
			_game.MasterVersion = version?.MasterVersion;
			await _game.LoadMastersAsync(_masterApi, ct);
			_localizationManager.Initialize();
			var languageApi = _languageMasterApi?.Invoke(_localizationManager.LanguageCode);
			if (languageApi != null) _game.Masters.SetLanguageTerms((await languageApi.GetTermDefinitionMastersAsync(null, ct))?.Masters);
			_game.LoadSyncResult();
		}

		/// <summary>
		/// Asks for consent to data use until given, where the region needs it.
		/// </summary>
		public Task RequestGdprConsentAsync(DialogGroup dialogs, CancellationToken ct) => GdprController.GdprConsentRequestAsync(dialogs, _game, ct);

		/// <summary>
		/// Keeps the chosen language; the title is then shown again in it.
		/// </summary>
		internal NavigationType ChangeLanguage(LanguageCode code)
		{
			_localizationManager.SaveLanguageCodeSetting(code);
			return NavigationType.Refresh;
		}

		/// <summary>
		/// The suspended run when the player goes on with it; else the opening (which leads into the
		/// tutorial) until the tutorial is cleared, then Home.
		/// </summary>
		internal NavigationType Start(bool continuesSuspendedRun) => continuesSuspendedRun ? NavigationType.Dungeon : !_game.DungeonModel.IsTutorialCleared ? NavigationType.Opening : NavigationType.Forward;
	}
}
