/*
 * Shows a run's lap times with a close button. Start sets up binding so the row list fills from
 * the model, then runs Initialize, then sets the close button's label and sound. Finally it maps B
 * to close. That mapping uses Disposables rather than DataContextDisposables, so it is registered
 * once per start, not once per binding. The property-change switch has no cases, so later model
 * property changes do not refresh the rows.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;

namespace BrateVo.DotRike
{
	[DataContextType(typeof(AdventureResultLapRecordDialogModel))]
	public class AdventureResultLapRecordDialog : AdventureResultLapRecordDialogBase, IDataContextType, IAudioConsumer
	{
		[SerializeField] private CommonButton _closeButton;

		public AdventureResultLapRecordDialog()
		{
		}

		Type IDataContextType.DataContextType => typeof(AdventureResultLapRecordDialogModel);

		public AdventureResultLapRecordDialogModel ViewModel => (AdventureResultLapRecordDialogModel)DataContext;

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
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			var gamePadController = this.GetDataBagValue<GamePadController>();
			// B, or clicking the button, closes the dialog with no result value.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
		}

		/// <summary>
		/// Rebuilds the whole row list from the model.
		/// </summary>
		private void SetBindingThis(AdventureResultLapRecordDialogModel value)
		{
			SetContentModels(value);
		}
	}
}
