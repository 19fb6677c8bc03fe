/*
 * Binds a document dialog: the title and body text come from the model, and each link becomes an
 * option row whose action opens its address with Application.OpenURL. The close button and the
 * gamepad B key both close the dialog.
 */
using System;
using System.Linq;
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
    /// Shows a how-to-play or FAQ document; each link of the document is a row that opens its
    /// address.
    /// </summary>
    [DataContextType(typeof(HowToPlayDialogModel))]
    public class HowToPlayDialog : DialogBase, IDataContextType, IAudioConsumer
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(HowToPlayDialogModel);

        public HowToPlayDialogModel ViewModel => (HowToPlayDialogModel)DataContext;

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
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            // Tied to Disposables rather than DataContextDisposables, so the B binding lasts for
            // the dialog's life, not for one data context.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
        }

        private void SetBindingThis(HowToPlayDialogModel value)
        {
            _titleText.text = value.Title;
            _descriptionText.text = value.Text;
            // Rows are built anew on each binding, and each lambda captures its own link, so
            // clicking the second row opens the second link's address.
            _contentListView.DataContext = value.UrlButtons
                .Select(x => new OptionMenuContentModel(x.Label, _ => Application.OpenURL(x.Url)))
                .ToArray();
            // The clicked row runs its own action with itself, so the handler needs no lookup by
            // index.
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<OptionMenuContentModel>(m => m.SelectedAction(m)));
        }
    }
}
