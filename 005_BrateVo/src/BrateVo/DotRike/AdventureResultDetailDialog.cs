/*
 * Shows the detail dialog for a finished adventure, with close, replay and protect actions bound
 * to gamepad buttons. On start it subscribes to data context and property changes, and it binds at
 * once if a model is already set. Binding maps B to close, X to replay and Y to the protection
 * toggle. It also wires the trophy button to a sealed-detail dialog when the result carries seals.
 * It then hands the result fields to the base class to fill. Every binding-time handler is
 * registered with DataContextDisposables.
 */
using System;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;

namespace BrateVo.DotRike
{
	[DataContextType(typeof(AdventureResultDetailDialogModel))]
	public class AdventureResultDetailDialog : AdventureResultDetailDialogBase, IDataContextType, IDialogUser
	{
		/// <summary>
		/// Its label and visibility are set only through UpdateProtectButton, from the model's
		/// protection state and ProtectButtonEnabled.
		/// </summary>
		[SerializeField] private CommonButton _protectButton;
		[SerializeField] private CommonButton _closeButton;
		[SerializeField] private CommonButton _replayButton;

		public AdventureResultDetailDialog()
		{
		}

		Type IDataContextType.DataContextType => typeof(AdventureResultDetailDialogModel);

		public AdventureResultDetailDialogModel ViewModel => (AdventureResultDetailDialogModel)DataContext;

		/// <summary>
		/// Binds both on later data context changes and immediately when a model already exists, so
		/// the dialog fills whether the model arrives before or after start.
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
				// Only a change of CharacterRenderViewModel does any work; the other matched
				// property names fall through with no effect.
				switch(value.EventArgs.PropertyName)
				{
					case nameof(AdventureResultDetailDialogModel.ProtectButtonEnabled):
						break;
					case nameof(AdventureResultDetailDialogModel.AdventureResult):
						break;
					case nameof(AdventureResultDetailDialogModel.IsOneTimeDungeon):
						break;
					case nameof(AdventureResultDetailDialogModel.StartFloor):
						break;
					case nameof(AdventureResultDetailDialogModel.DeathReason):
						break;
					// Re-points the character view at the new render model without rebuilding the
					// rest of the dialog.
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

		/// <summary>
		/// Subscriptions and the first binding run before Initialize, which plays the open sound
		/// and sets the title; the close and replay labels and sounds are set last.
		/// </summary>
		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			Initialize();
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
			_replayButton.Label = TermDefinition.AdventureResultDetailDialog.Replay;
			_replayButton.Sound = ResourceModel.SoundEffects.SystemOk;
		}

		private void SetBindingThis(AdventureResultDetailDialogModel value)
		{
			var gamePadController = this.GetDataBagValue<GamePadController>();
			// B, or clicking the close button, ends the dialog with the Close result.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(AdventureResultDetailDialogResult.Close));

			// The replay button is hidden for one-time dungeons.
			_replayButton.gameObject.SetActive(!value.IsOneTimeDungeon);
			// The replay check runs as a coroutine so that the error dialog can be awaited before
			// the method ends.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.X, _replayButton, DataContextDisposables,
				() => TaskHelper.StartCoroutine(OnReplayButtonIterator(value)));

			UpdateProtectButton(value);

			// Y flips the current protection flag; the label updates only if storage accepted the
			// change, otherwise a warning dialog is shown without waiting for it.
			gamePadController.ClickButtonDown(GamePadController.ButtonType.Y, _protectButton, DataContextDisposables, () =>
			{
				if(value.TrySetProtect(!value.AdventureResult.IsProtected))
				{
					UpdateProtectButton(value);
				}
				else
				{
					this.GetDialogGroup().ShowAsync(TermDefinition.AdventureResultDetailDialog.WarnProtectLimit).FireAndForget();
				}
			});

			// The trophy click is wired only when the result has seals; SetTrophyIcon in the base
			// hides the button when Sealed is null.
			if(value.AdventureResult.Sealed != null)
			{
				DataContextDisposables.Add(_trophyIconButton.Click.Subscribe(() =>
				{
					var model = this.GetDataBagValue<DialogModelFactory>().CreateSealedDetail(value.AdventureResult.Sealed.Value);
					this.GetDialogGroup().ShowAsync(model).FireAndForget();
				}));
			}

			// Called after the handlers are registered; it writes every stat field and the seal
			// toggles.
			UpdateAdventureResult(value);
		}

		/// <summary>
		/// The label reads Protected or Protect from the current IsProtected value; visibility
		/// comes from ProtectButtonEnabled, which the model fixes at construction.
		/// </summary>
		private void UpdateProtectButton(AdventureResultDetailDialogModel vm)
		{
			_protectButton.Label = vm.AdventureResult.IsProtected ? TermDefinition.AdventureResultDetailDialog.Protected : TermDefinition.AdventureResultDetailDialog.Protect;
			_protectButton.gameObject.SetActive(vm.ProtectButtonEnabled);
		}

		/// <summary>
		/// If validation fails, waits for the error dialog and exits without closing, so the user
		/// stays on this dialog; otherwise closes with the Replay result.
		/// </summary>
		private System.Collections.IEnumerator OnReplayButtonIterator(AdventureResultDetailDialogModel value)
		{
			var result = value.ValidateAdventureResult();
			if(!result.Ok)
			{
				yield return this.GetDialogGroup().ShowAsync(TermDefinition.AdventureResultDetailDialog.ReplayDataFormatIsOld); // Dialog でエラーを案内
				yield break;
			}

			Close(AdventureResultDetailDialogResult.Replay);
		}

		/// <summary>
		/// Assigns the render model to the character view held by the base class.
		/// </summary>
		private void SetCharacterRenderViewModel(RenderCharacterViewModel value)
		{
			_characterRenderView.DataContext = value;
		}
	}
}
