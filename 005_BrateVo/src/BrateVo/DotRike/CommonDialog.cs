/*
 * Adapts the navigation framework's common dialog for this game. Button captions come from
 * TermDefinition.Common, and opening the dialog plays a dialog sound. Each data-context change
 * reassigns the button sounds and, when a GamePadController is present, rebinds the gamepad. In Ok
 * mode both A and B go to the close button and close with false. In other modes A confirms with
 * true and B cancels with false. The bindings are registered with DataContextDisposables, so they
 * belong to the current context.
 */
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.UI;
using UnityEngine;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 汎用ダイアログ
	/// </summary>
	public class CommonDialog : global::TaskNavigation.Navigatables.Dialogs.CommonDialog, global::IAudioConsumer, IComposite
	{
		protected override string CloseButtonText
		{
			get { return TermDefinition.Common.Close; }
		}

		protected override string NegativeButtonText
		{
			get { return TermDefinition.Common.Cancel; }
		}

		protected override string PositiveButtonText
		{
			get { return TermDefinition.Common.Ok; }
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			AudioConsumerExtensions.Play(this, SoundEffects.SystemOpenDialog);
		}

		protected override void OnDataContextChanged()
		{
			base.OnDataContextChanged();

			var context = DataContext as CommonDialogModel;

			// These casts require the dialog's buttons to be CommonButton instances; any other
			// control type throws InvalidCastException here.
			var closeButton = (CommonButton)CloseButton;
			closeButton.Sound = SoundEffects.SystemCancel;

			var negativeButton = (CommonButton)NegativeButton;
			negativeButton.Sound = SoundEffects.SystemCancel;

			var positiveButton = (CommonButton)PositiveButton;
			positiveButton.Sound = SoundEffects.SystemOk;

			var gamePad = this.GetDataBagValue<GamePadController>();
			if (gamePad != null)
			{
				if (context.Mode == CommonDialogMode.Ok)
				{
					gamePad.ButtonDown(GamePadController.ButtonType.A, closeButton, DataContextDisposables, () => Close(false), true);
					// B closes with false like A, but it is the only binding whose last argument
					// is false.
					gamePad.ButtonDown(GamePadController.ButtonType.B, closeButton, DataContextDisposables, () => Close(false), false);
				}
				else
				{
					gamePad.ButtonDown(GamePadController.ButtonType.A, positiveButton, DataContextDisposables, () => Close(true), true);
					gamePad.ButtonDown(GamePadController.ButtonType.B, negativeButton, DataContextDisposables, () => Close(false), true);
				}
			}
		}
	}
}
