using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;
using WelneLio.Storage;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Ranch;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigation;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.UI.Controls;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// The root of scene 0: it makes the game's services, registers the page groups and, through
	/// its base, starts the first of them (the start-up title). It gives the pages the token of
	/// the current page's navigation.
	/// </summary>
	public class MainScene : CachedPageMainSceneBase, IPageNavigationTokenGetter
	{
		/// <summary>
		/// The answers of the game's server, by API method name (see DummyJsonApiClient).
		/// </summary>
		[SerializeField]
		private TextAsset _serverData = null;

		/// <summary>
		/// The answers of the game's server that differ by language, each named after its language
		/// as LocalizationManager names a language's resources ("en"); the universal one has none.
		/// </summary>
		[SerializeField]
		private TextAsset[] _languageServerData = null;

		[SerializeField]
		private RectTransform _upperPanel = null;

		[SerializeField]
		private RectTransform _lowerPanel = null;

		[SerializeField]
		private Transform _spriteStudioCameraView = null;

		[SerializeField]
		private Transform _spriteStudioRenderTextureCameraView = null;

		public static MainScene Current { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

		public DialogManager DialogManager { get; private set; }

		public RectTransform UpperPanel => _upperPanel;

		public RectTransform LowerPanel => _lowerPanel;

		GameModel _game;
		ApiCore _api;
		ILoading _loading;
		IAPManager _iapManager;

		protected override void AwakeInternal()
		{
			base.AwakeInternal();
			Current = this;

			var serializer = JsonSerializerFactory.Instance;
			_api = new ApiCore(new DummyJsonApiClient(_serverData.text), null, false);
			_game = new GameModel(new LocalFolderStorage(UnityEngine.Application.persistentDataPath), serializer);
			DialogManager = new DialogManager(null);
			var dialogGroup = DialogManager.Create(_upperPanel.gameObject, _lowerPanel.gameObject, CancellationToken.None, 0);
			LocalizationManager = new LocalizationManager(_game, dialogGroup, "Json", serializer);

			// The services the pages, dialogs and the dungeon take from the data bag.
			var gamePad = gameObject.AddComponent<GamePadController>();
			var loading = _loading = gameObject.AddComponent<LoadingView>();
			var suspend = gameObject.AddComponent<ApplicationSuspend>();
			var dialogModelFactory = new DialogModelFactory(_game);
			var socialController = new SocialController(_game, dialogGroup);
			var assetManager = new AssetManager();
			var audioPlayer = new AudioPlayer(new AudioEngineUnity(gameObject) { ResourceProvider = assetManager.Sounds });
			this.SetDataBagValue(gamePad);
			this.SetDataBagValue<ILoading>(loading);
			this.SetDataBagValue<ISuspend>(suspend);
			this.SetDataBagValue(dialogGroup);
			this.SetDataBagValue(dialogModelFactory);
			this.SetDataBagValue(new HelpManager(_game, dialogGroup, dialogModelFactory));
			this.SetDataBagValue(new AdManager(_game, gameObject.AddComponent<AdController>(), dialogGroup, loading));
			this.SetDataBagValue(socialController);
			this.SetDataBagValue(new CloudStorage(socialController));
			this.SetDataBagValue(new LocalNotificationController(_game.OptionModel, _game.ExpeditionModel, suspend));
			this.SetDataBagValue(new ScreenSetting(new Vector2(Screen.width, Screen.height)));
			this.SetDataBagValue(new DramaManager(_game, _upperPanel.gameObject, assetManager.Dramas, audioPlayer, gamePad));
			this.SetDataBagValue<IPageNavigationTokenGetter>(this);
			this.SetDataBagValue("SpriteStudioCameraView", _spriteStudioCameraView);
			this.SetDataBagValue("SpriteStudioRenderTextureCameraView", _spriteStudioRenderTextureCameraView);
		}

		/// <summary>
		/// The services made from the masters, once the start-up has loaded them (the title's, or for
		/// a page opened alone, the one InitializeNavigator does).
		/// </summary>
		void AddMasterServices()
		{
			if (_iapManager != null) return;
			_iapManager = new IAPManager(_game, _loading);
			this.SetDataBagValue(_iapManager);
			this.SetDataBagValue(new ReviewManager(_game));
		}

		/// <summary>
		/// The master API of a language's own answers; null for a language without any.
		/// </summary>
		IMasterApi GetLanguageMasterApi(LanguageCode code)
		{
			var data = _languageServerData?.FirstOrDefault(x => x.name == code.ToString().ToLower());
			return data == null ? null : new MasterApi(new ApiCore(new DummyJsonApiClient(data.text), null, false));
		}

		public CancellationToken GetPageNavigationToken()
		{
			return (GroupNavigator.CurrentPage as NavigatableViewBase)?.NavigationToken ?? CancellationToken.None;
		}

		bool _isShowingError;

		/// <summary>
		/// Shows an error in the error dialog (one at a time; a cancellation is none). When it ended
		/// the page navigation, the game goes back to the title, as the message says; otherwise it
		/// goes on where it was.
		/// </summary>
		async Task ShowErrorAsync(Exception error, PageGroupNavigator navigator)
		{
			if (_isShowingError || error.GetBaseException() is OperationCanceledException) return;
			_isShowingError = true;
			var ended = !navigator.IsRunning;
			var message = ended ? TermDefinition.Common.UnexpectedErrorMessage : error.GetBaseException().Message;
			var model = this.GetDataBagValue<DialogModelFactory>().CreateError(TermDefinition.Common.Error, message, TermDefinition.Common.Close);
			await this.GetDataBagValue<DialogGroup>().ShowAsync<bool>(model);
			_isShowingError = false;
			if (ended) navigator.Start(navigator.FindItem(typeof(StartupTitlePageModel)), null);
		}

		protected override async Task InitializeNavigator(PageGroupNavigator navigator)
		{
			// The game's asset bundle, from which the pages and the dungeon load their art.
			await AssetBundleAssetLoader.InitializeAsync("dotrike");
			// A failed navigation is reported to the application, which the root element logs.
			Disposables.Add(navigator.Error.Subscribe(e => Application.Current.ReportUnhandledException(e.Exception)));
			// An error that reaches the application (from any thread) is shown in the error dialog, on
			// the main thread once the work that reported it is over, and the game goes on.
			var mainThread = SynchronizationContext.Current;
			Disposables.Add(Application.Current.UnhandledException.Subscribe(e => mainThread.Post(_ => ShowErrorAsync(e, navigator)
				.ContinueWith(t => Debug.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted), null)));
			var startupTitle = new StartupTitleGroupModel(_game, LocalizationManager, new StartupApi(_api), new MasterApi(_api), GetLanguageMasterApi);
			navigator.Add(nameof(StateMachineKeys.StartupTitle), typeof(StartupTitlePageModel), _ => new StartupTitleNavigator(startupTitle));
			navigator.Add(nameof(StateMachineKeys.Home), typeof(HomePageModel), p =>
			{
				AddMasterServices();
				return new HomeNavigator(p as HomeGroupModel ?? new HomeGroupModel(_game));
			});
			navigator.Add(nameof(StateMachineKeys.Dungeon), typeof(DungeonPageModel), p =>
			{
				AddMasterServices();
				return new DungeonNavigator(p as DungeonGroupModel ?? new DungeonGroupModel(_game));
			});
			navigator.Add(nameof(StateMachineKeys.Ranch), typeof(RanchPageModel), p =>
			{
				AddMasterServices();
				return new RanchNavigator(p as RanchGroupModel ?? new RanchGroupModel(_game));
			});

			// A page opened alone starts its group without the title, so the title's start-up is
			// done here.
			if (IsDebugNavigation) await startupTitle.GetStartupTitle().InitializeAsync(CancelOnDestroy);
		}
	}
}
