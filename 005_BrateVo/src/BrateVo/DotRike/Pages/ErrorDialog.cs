/*
 * Shows an error whose title, description and close label come from an ErrorDialogModel, and
 * closes with a false result when the close button or gamepad B is used. OnStart runs from
 * StartInternal after the base setup. It binds the model on each data-context change, and once
 * immediately if a model already exists.
 */
namespace BrateVo.DotRike.Pages
{
	using System;
	using WelneLio;
	using WelneLio.UI.Controls;
	using BrateVo.DotRike.Dialog;
	using BrateVo.DotRike.ResourceModel;
	using BrateVo.DotRike.UI;
	using TaskNavigation.Navigatables.Dialogs;
	using UnityEngine;
	using UnityEngine.UI;

	[DataContextType(typeof(ErrorDialogModel))]
	public class ErrorDialog : ResultDialogBase<bool>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private Text _descriptionText;

		[SerializeField]
		private CommonButton _closeButton;

		[SerializeField]
		private CommonButton _continueButton;

		[SerializeField]
		private CommonButton _copyClipboardButton;

		Type IDataContextType.DataContextType => typeof(ErrorDialogModel);

		public ErrorDialogModel ViewModel => (ErrorDialogModel)this.DataContext;

		private void OnStart()
		{
			this.DataContextChanged.Subscribe(dc =>
			{
				var value = this.ViewModel;
				if (value == null)
				{
					return;
				}

				this.SetBindingThis(value);
			});

			this.SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case nameof(ErrorDialogModel.Title):
						break;

					case nameof(ErrorDialogModel.Description):
						break;
				}
			});

			if (this.ViewModel != null)
			{
				this.SetBindingThis(this.ViewModel);
			}
		}

		private void SetBindingThis(ErrorDialogModel value)
		{
			// The title field is filled from the model here.
			this._titleText.text = value.Title;
			this._descriptionText.text = value.Description;
			this._closeButton.Label = value.CloseBtnLabel;

			var gamePadController = this.GetDataBagValue<GamePadController>();
			// The binding is registered on DataContextDisposables, so it belongs to the current
			// data context. Close(false) supplies the bool result of ResultDialogBase.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.B, this._closeButton, this.DataContextDisposables, () => this.Close(false));
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			this.OnStart();
			this.Play(SoundEffects.SystemOpenDialog);
			// Only the sound is set here, because SetBindingThis sets the close label from the
			// model.
			this._closeButton.Sound = SoundEffects.SystemCancel;
		}
	}
}
