/*
 * Dialog that fills a list view with the model's message rows and starts it scrolled to the
 * bottom, showing a no-messages text instead when the model holds none. StartInternal sets the
 * fixed labels and the close binding, then OnStart binds the model now if one is set and again
 * each time the data context changes.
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

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// Shows the message log, scrolled to its latest entry.
    /// </summary>
    [DataContextType(typeof(DungeonMessageHistoryDialogModel))]
    public class DungeonMessageHistoryDialog : DialogBase, IDataContextType, IAudioConsumer
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _contentListText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(DungeonMessageHistoryDialogModel);

        public DungeonMessageHistoryDialogModel ViewModel => (DungeonMessageHistoryDialogModel)DataContext;

        private void OnStart()
        {
            // Rebinds on each new data context; a null one leaves the last binding on screen.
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
            _titleText.text = TermDefinition.DungeonMessageHistoryDialog.Title;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            // The game pad's B button acts like the close button and closes the dialog.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), true);
        }

        private void SetBindingThis(DungeonMessageHistoryDialogModel value)
        {
            // An empty string hides the placeholder whenever at least one row exists.
            _contentListText.text = value.ContentModels.Any() ? string.Empty : TermDefinition.DungeonMessageHistoryDialog.NoMessageHistoriesFoundMessage;
            // The list view builds one row per content model, in the model's order.
            _contentListView.DataContext = value.ContentModels;
            // 0 is the bottom, where the latest messages are.
            _scrollRect.verticalNormalizedPosition = 0f;
        }
    }
}
