using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;
using WelneLio.Storage;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Startup;
using TaskNavigation.Behaviours;
using TaskNavigation.GroupNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using Application = GeneratedCommon.ApplicationModel.Application;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// The root of scene 0: it makes the game's services, registers the page groups and, through
	/// its base, starts the first of them (the start-up title).
	/// </summary>
	public class MainScene : CachedPageMainSceneBase
	{
		/// <summary>
		/// The answers of the game's server, by API method name (see DummyJsonApiClient).
		/// </summary>
		[SerializeField]
		private TextAsset _serverData = null;

		[SerializeField]
		private RectTransform _upperPanel = null;

		[SerializeField]
		private RectTransform _lowerPanel = null;

		public static MainScene Current { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

		public DialogManager DialogManager { get; private set; }

		public RectTransform UpperPanel => _upperPanel;

		public RectTransform LowerPanel => _lowerPanel;

		GameModel _game;
		ApiCore _api;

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
		}

		protected override Task InitializeNavigator(PageGroupNavigator navigator)
		{
			// A failed navigation is reported to the application, which the root element logs.
			Disposables.Add(navigator.Error.Subscribe(e => Application.Current.ReportUnhandledException(e.Exception)));
			navigator.Add(nameof(StateMachineKeys.StartupTitle), typeof(StartupTitlePageModel),
				_ => new StartupTitleNavigator(new StartupTitleGroupModel(_game, LocalizationManager, new StartupApi(_api), new MasterApi(_api))));
			return Task.CompletedTask;
		}
	}
}
