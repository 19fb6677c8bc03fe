/*
 * Shows the replay variant of the adventure detail dialog. It has no buttons and closes itself
 * after a delay. It follows the same start pattern as the normal dialog, subscribing to data
 * context and property changes and binding at once if a model exists. Binding schedules the close
 * and then fills the shared result fields.
 */
using System;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
	[DataContextType(typeof(AdventureResultDetailReplayDialogModel))]
	public class AdventureResultDetailReplayDialog : AdventureResultDetailDialogBase, IDataContextType
	{
		public AdventureResultDetailReplayDialog()
		{
		}

		Type IDataContextType.DataContextType => typeof(AdventureResultDetailReplayDialogModel);

		public AdventureResultDetailReplayDialogModel ViewModel => (AdventureResultDetailReplayDialogModel)DataContext;

		/// <summary>
		/// The nameof values come from the other model type, but they produce the same property
		/// name strings, so the matches still work. Only a CharacterRenderViewModel change has an
		/// effect.
		/// </summary>
		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if(ViewModel == null) return;
				SetBindingThis(ViewModel);
				SetCharacterRenderViewModel(ViewModel?.CharacterRenderViewModel);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch(value.EventArgs.PropertyName)
				{
					case nameof(AdventureResultDetailDialogModel.AdventureResult):
						break;
					case nameof(AdventureResultDetailDialogModel.IsOneTimeDungeon):
						break;
					case nameof(AdventureResultDetailDialogModel.CharacterRenderViewModel):
						SetCharacterRenderViewModel(ViewModel?.CharacterRenderViewModel);
						break;
				}
			});

			if(ViewModel != null)
			{
				SetBindingThis(ViewModel);
				SetCharacterRenderViewModel(ViewModel?.CharacterRenderViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
			Initialize();
		}

		/// <summary>
		/// Each binding schedules its own close once a 3.0f delay owned by this dialog succeeds,
		/// then fills the result fields.
		/// </summary>
		private void SetBindingThis(AdventureResultDetailReplayDialogModel value)
		{
			// 自動で閉じる
			TaskHelper.Delay(3.0f, this).OnSuccess(() => Close());

			UpdateAdventureResult(value);
		}

		private void SetCharacterRenderViewModel(RenderCharacterViewModel value)
		{
			_characterRenderView.DataContext = value;
		}
	}
}
