/*
 * Shows a title and an input field prefilled from CommonInputDialogModel.Text, and closes with a
 * string result. A or the Decide button stores the field's text back into the model and closes
 * with it. B or Cancel closes with null, so a cancel is told apart from an empty string that was
 * typed.
 */
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Asks for a line of text: closes with the text typed on Decide and with null on Cancel.
    /// </summary>
    [DataContextType(typeof(CommonInputDialogModel))]
    public class CommonInputDialog : ResultDialogBase<string>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private InputField _inputField;
        [SerializeField] private CommonButton _okButton;
        [SerializeField] private CommonButton _cancelButton;

        Type IDataContextType.DataContextType => typeof(CommonInputDialogModel);

        public CommonInputDialogModel ViewModel => (CommonInputDialogModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _okButton.Label = TermDefinition.Common.Decide;
            _cancelButton.Label = TermDefinition.Common.Cancel;
            // Only Cancel is given the cancel sound; Decide keeps its default.
            _cancelButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.A, _okButton, Disposables, () =>
            {
                // The field is read only on Decide; nothing is pushed to the model while the
                // player types.
                ViewModel.Text = _inputField.text;
                Close(ViewModel.Text);
            });
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _cancelButton, Disposables, () => Close(null));
        }

        private void SetBindingThis(CommonInputDialogModel value)
        {
            _titleText.text = value.TitleText;
            // Writes the model's text into the field. After a data context change this replaces
            // whatever had been typed.
            _inputField.text = value.Text;
        }
    }
}
