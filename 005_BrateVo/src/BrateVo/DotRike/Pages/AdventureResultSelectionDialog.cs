/*
 * Lists adventure rows from AdventureResultSelectionDialogModel and lets the player open one in
 * the adventure result detail dialog. A row is chosen by touch through the list view's
 * ItemClicked, or by the game pad through GamePadScroll. Both start the same ShowDetailIterator
 * coroutine, which waits for the detail dialog and closes this one with the adventure only when
 * the result is Replay. B or the Close button closes with null. The header for the run that just
 * ended and the empty-list message are set from the model on start and on each data context
 * change.
 */
using System;
using System.Collections;
using System.Linq;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// A ranking or the history. Choosing an adventure shows its detail; Replay there closes this
    /// dialog with that adventure, Close with null.
    /// </summary>
    [DataContextType(typeof(AdventureResultSelectionDialogModel))]
    public class AdventureResultSelectionDialog : ResultDialogBase<AdventureResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _myResultLabelText;
        [SerializeField] private Text _myResultValueText;
        [SerializeField] private Text _myRankText;
        [SerializeField] private Text _contentListText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(AdventureResultSelectionDialogModel);

        public AdventureResultSelectionDialogModel ViewModel => (AdventureResultSelectionDialogModel)DataContext;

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

            // The Close button gets its label and cancel sound here, not from the model.
            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // B acts as the Close button, and the dialog's result is then null.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(null));
            Disposables.Add(_contentListView.ItemClicked.Subscribe<AdventureResultSelectionContentModel>(x =>
                TaskHelper.StartCoroutine(ShowDetailIterator(x.AdventureResult)).FireAndForget()));
            // GamePadScroll reports the picked row as an index into the list view's ItemsSource.
            // The cast relies on SetBindingThis having set that source to the model's content
            // models.
            Disposables.Add(new GamePadScroll(gamePad, _scrollRect, index =>
            {
                var x = (AdventureResultSelectionContentModel)_contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(ShowDetailIterator(x.AdventureResult)).FireAndForget();
            }));
        }

        private void SetBindingThis(AdventureResultSelectionDialogModel value)
        {
            _titleText.text = value.Title;
            // MyResultLabel is null when no run has just ended, as when browsing or in the
            // history. In that case the label, value and rank texts are hidden together.
            var hasMyResult = value.MyResultLabel != null;
            _myResultLabelText.gameObject.SetActive(hasMyResult);
            _myResultValueText.gameObject.SetActive(hasMyResult);
            _myRankText.gameObject.SetActive(hasMyResult);
            _myResultLabelText.text = value.MyResultLabel;
            _myResultValueText.text = value.MyResultText;
            _myRankText.text = value.MyRankText;
            // An empty ranking shows the no-results message instead of a silent empty list.
            _contentListText.text = value.ContentModels.Any() ? string.Empty : TermDefinition.AdventureResultSelectionDialog.NoAdventureResultsFoundMessage;
            _contentListView.DataContext = value.ContentModels;
        }

        private IEnumerator ShowDetailIterator(AdventureResult result)
        {
            // The second argument is false for a one-time dungeon.
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultDetail(result, !result.DungeonMaster.IsOneTime);
            var t = this.GetDialogGroup().ShowAsync<AdventureResultDetailDialogResult>(dm);
            // Yielding the task suspends the coroutine until the detail dialog closes. Any result
            // other than Replay leaves this list open for another choice.
            yield return t;
            if (t.Result == AdventureResultDetailDialogResult.Replay)
            {
                Close(result);
            }
        }
    }
}
