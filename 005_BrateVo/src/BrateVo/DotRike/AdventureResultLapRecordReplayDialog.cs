/*
 * Shows the replay variant of the lap record dialog. It has no close button and closes itself
 * after a delay. It follows the same start pattern as the other dialogs: binding fills the rows
 * from the model on data context changes, and also at once if a model already exists.
 */
using System;
using GeneratedCommon.Tasks;
using WelneLio;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
	[DataContextType(typeof(AdventureResultLapRecordReplayDialogModel))]
	public class AdventureResultLapRecordReplayDialog : AdventureResultLapRecordDialogBase, IDataContextType
	{
		public AdventureResultLapRecordReplayDialog()
		{
		}

		Type IDataContextType.DataContextType => typeof(AdventureResultLapRecordReplayDialogModel);

		public AdventureResultLapRecordReplayDialogModel ViewModel => (AdventureResultLapRecordReplayDialogModel)DataContext;

		private void OnStart()
		{
			DataContextChanged.Subscribe(dc =>
			{
				if(ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch(value.EventArgs.PropertyName)
				{
					// Matched by name, but the case does nothing.
					case nameof(AdventureResultLapRecordDialogModel.DungeonCleared):
						break;
				}
			});

			if(ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			Initialize();
		}

		/// <summary>
		/// Fills the rows first, then schedules the close; each binding schedules another close
		/// once a 3.0f delay owned by this dialog succeeds.
		/// </summary>
		private void SetBindingThis(AdventureResultLapRecordReplayDialogModel value)
		{
			SetContentModels(value);

			// 自動で閉じる
			TaskHelper.Delay(3.0f, this).OnSuccess(() => Close());
		}
	}
}
