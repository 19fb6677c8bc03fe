using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using TaskNavigation.Behaviours;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// The title page: shows the Start button once the title's model is ready.
	/// </summary>
	[DataContextType(typeof(StartupTitlePageModel))]
	public class StartupTitlePage : PageViewBase<MainScene>, IDataContextType
	{
		[SerializeField]
		private Text _startLabel;

		[SerializeField]
		private Button _startButton;

		Type IDataContextType.DataContextType => typeof(StartupTitlePageModel);

		public StartupTitlePageModel ViewModel => (StartupTitlePageModel)this.DataContext;

		protected override async Task OnDataContextChangedAsync(CancellationToken ct)
		{
			await base.OnDataContextChangedAsync(ct);
			_startLabel.text = ViewModel.StartLabel;
		}

		/// <summary>
		/// Completes with the way on once the Start button is clicked.
		/// </summary>
		internal Task<NavigationType> AwaitStart(CancellationToken ct)
		{
			return _startButton.OnClickAsObservable().Select(_ => ViewModel.Start()).ToFirstTask(ct);
		}
	}
}
