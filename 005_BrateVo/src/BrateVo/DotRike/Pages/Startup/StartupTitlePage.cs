using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// The title page: once the title's model is ready it asks for consent where the region needs
	/// it, then takes Start, the title settings, the language and, where consent is asked, the
	/// analytics opt-out.
	/// </summary>
	[DataContextType(typeof(StartupTitlePageModel))]
	public class StartupTitlePage : PageViewBase<MainScene>, IDataContextType, IDialogUser
	{
		[SerializeField]
		private Text _startLabel;

		[SerializeField]
		private Button _startButton;

		[SerializeField]
		private CommonButton _settingButton;

		[SerializeField]
		private CommonButton _languageButton;

		[SerializeField]
		private CommonButton _optOutButton;

		Type IDataContextType.DataContextType => typeof(StartupTitlePageModel);

		public StartupTitlePageModel ViewModel => (StartupTitlePageModel)this.DataContext;

		protected override async Task OnDataContextChangedAsync(CancellationToken ct)
		{
			await base.OnDataContextChangedAsync(ct);
			_startLabel.text = ViewModel.StartLabel;
			_languageButton.Label = ViewModel.LanguageLabel;
			_optOutButton.gameObject.SetActive(ViewModel.IsOptOutShown);
			if (ViewModel.IsOptOutShown) _optOutButton.Label = ViewModel.PrivacyPolicy.Title;
		}

		/// <summary>
		/// Completes with the way on: the buttons are taken one at a time, each dialog they open
		/// closing before the next click counts.
		/// </summary>
		internal async Task<NavigationType> AwaitStart(CancellationToken ct)
		{
			var dialogs = this.GetDialogGroup();
			await ViewModel.RequestGdprConsentAsync(dialogs, ct);
			while (true)
			{
				var action = await Observable.Merge(
					_startButton.OnClickAsObservable().Select(_ => (Func<DialogGroup, Task<NavigationType?>>)StartAsync),
					_settingButton.Click.Select(_ => (Func<DialogGroup, Task<NavigationType?>>)ShowTitleSettingAsync),
					_languageButton.Click.Select(_ => (Func<DialogGroup, Task<NavigationType?>>)SelectLanguageAsync),
					_optOutButton.Click.Select(_ => (Func<DialogGroup, Task<NavigationType?>>)ShowOptOutAsync)).ToFirstTask(ct);
				var navigationType = await action(dialogs);
				if (navigationType != null) return navigationType.Value;
			}
		}

		/// <summary>
		/// With a suspended run, asks whether to go on with it; No stays on the title.
		/// </summary>
		async Task<NavigationType?> StartAsync(DialogGroup dialogs)
		{
			if (!ViewModel.IsDungeonSuspended) return ViewModel.Start(false);
			var continues = await dialogs.ShowAsync(TermDefinition.StartupTitlePage.ConfirmContinueMessage, CommonDialogMode.YesNo);
			return continues ? ViewModel.Start(true) : (NavigationType?)null;
		}

		async Task<NavigationType?> ShowTitleSettingAsync(DialogGroup dialogs)
		{
			await dialogs.ShowAsync<bool>(this.GetDataBagValue<DialogModelFactory>().CreateTitleSetting(ViewModel.IsDungeonSuspended));
			return null;
		}

		/// <summary>
		/// Another language, once confirmed, is kept and the title is shown again in it.
		/// </summary>
		async Task<NavigationType?> SelectLanguageAsync(DialogGroup dialogs)
		{
			var language = await dialogs.ShowAsync<LanguageMaster>(this.GetDataBagValue<DialogModelFactory>().CreateLanguageSelection(ViewModel.LocalizationManager));
			if (language == null || language.Code == ViewModel.LocalizationManager.LanguageCode) return null;
			var confirmed = await dialogs.ShowAsync(string.Format(TermDefinition.OptionMenuDialog.ConfirmChangeLanguageMessageFormat, language.Name), CommonDialogMode.YesNo);
			return confirmed ? ViewModel.ChangeLanguage(language.Code) : (NavigationType?)null;
		}

		async Task<NavigationType?> ShowOptOutAsync(DialogGroup dialogs)
		{
			await dialogs.ShowAsync<bool>(new OptOutDialogModel(ViewModel.PrivacyPolicy));
			return null;
		}
	}
}
