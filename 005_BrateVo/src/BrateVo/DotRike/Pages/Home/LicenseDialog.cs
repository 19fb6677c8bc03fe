/*
 * A dialog that shows license notices. The title comes from LicenseDialogModel and is applied at
 * start when a model exists, on each data-context change, and on a TitleText property change. The
 * body joins every entry of the static licenses array. The body, close label, sounds and the
 * gamepad B close mapping are set once in StartInternal.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(LicenseDialogModel))]
    public class LicenseDialog : DialogBase
    {
        [SerializeField] Text _titleText = default;
        [SerializeField] Text _descriptionText = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton = default;

        public LicenseDialogModel ViewModel => DataContext as LicenseDialogModel;

        private void SetTitleText(string value)
        {
            _titleText.text = value;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetTitleText(ViewModel?.TitleText);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "TitleText":
                        SetTitleText(ViewModel?.TitleText);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetTitleText(ViewModel?.TitleText);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // Joining with "\n\n" puts an empty line between notices. With a single entry, the
            // text is just that entry.
            _descriptionText.text = string.Join("\n\n", licenses);
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            });
        }

		/// <summary>
		/// Each element is one notice. Adding an element adds a notice, and the join above
		/// separates it from the others.
		/// </summary>
		static readonly string[] licenses =
			{
				"\"Source Han Sans\" is lisenced under the SIL Open Font License 1.1\n"
			+	"https://github.com/adobe-fonts/source-han-sans",
			};
	}
}
