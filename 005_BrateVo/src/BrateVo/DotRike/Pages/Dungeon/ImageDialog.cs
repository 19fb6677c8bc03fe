/*
 * Shows a dialog with a line of text and a thumbnail from an ImageDialogModel, closed by a button
 * that the gamepad B button also triggers. StartInternal runs the base setup, then OnStart wires
 * the data-context and property-change subscriptions and paints the current model if one is
 * already set. It then plays the open sound and configures the close button.
 */
namespace BrateVo.DotRike.Pages.Dungeon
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

	[DataContextType(typeof(ImageDialogModel))]
	public class ImageDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
	{
		[SerializeField]
		private Text _descriptionText;

		[SerializeField]
		private Image _thumbnailImage;

		[SerializeField]
		private CommonButton _closeButton;

		Type IDataContextType.DataContextType => typeof(ImageDialogModel);

		public ImageDialogModel ViewModel => (ImageDialogModel)this.DataContext;

		/// <summary>
		/// The view is painted on three paths: a new data context, a changed Description or
		/// ImageId, or a model already present at start. On the first and last path a null model
		/// paints nothing.
		/// </summary>
		private void OnStart()
		{
			this.DataContextChanged.Subscribe(dc =>
			{
				var value = this.ViewModel;
				if (value == null)
				{
					return;
				}

				this.SetDescription(this.ViewModel == null ? null : this.ViewModel.Description);
				this.SetImageId(this.ViewModel == null ? default(int) : this.ViewModel.ImageId);
			});

			this.SourcePropertyChangedEvent.Subscribe(value =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case nameof(ImageDialogModel.Description):
						this.SetDescription(this.ViewModel == null ? null : this.ViewModel.Description);
						break;

					case nameof(ImageDialogModel.ImageId):
						this.SetImageId(this.ViewModel == null ? default(int) : this.ViewModel.ImageId);
						break;
				}
			});

			if (this.ViewModel != null)
			{
				this.SetDescription(this.ViewModel == null ? null : this.ViewModel.Description);
				this.SetImageId(this.ViewModel == null ? default(int) : this.ViewModel.ImageId);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			this.OnStart();
			this.Play(SoundEffects.SystemOpenDialog);
			this._closeButton.Label = TermDefinition.Common.Close;
			this._closeButton.Sound = SoundEffects.SystemCancel;

			var gamePadController = this.GetDataBagValue<GamePadController>();
			// The B-button binding is registered on this.Disposables, whereas ErrorDialog
			// registers its binding on DataContextDisposables.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.B, this._closeButton, this.Disposables, () => this.Close());
		}

		private void SetDescription(string value)
		{
			this._descriptionText.text = value;
		}

		private void SetImageId(int value)
		{
			// When a property change arrives with no model, this receives 0.
			this._thumbnailImage.SetThumbnailImage(value);
		}
	}
}
