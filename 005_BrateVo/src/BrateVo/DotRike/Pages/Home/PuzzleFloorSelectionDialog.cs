/*
 * Shows the puzzle floors of one dungeon and closes with a DungeonSelectionResult that tells the
 * caller what to do next. On start it binds the view model. List clicks and gamepad scroll
 * selection both start the same coroutine, SelectExpeditionIterator. That coroutine runs a chain
 * of dialogs: a locked notice, a start confirmation and, when the bag holds items, an offer to
 * send them to the storehouse. The chain ends by closing with GoForward and the chosen floor.
 * Pressing B closes with Back, and a failed transfer can close with MyBag.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(PuzzleFloorSelectionDialogModel))]
    public class PuzzleFloorSelectionDialog : ResultDialogBase<HomeViewBase.DungeonSelectionResult>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(PuzzleFloorSelectionDialogModel); }
        }

        public PuzzleFloorSelectionDialogModel ViewModel
        {
            get { return (PuzzleFloorSelectionDialogModel)DataContext; }
        }

        /// <summary>
        /// Binds at once when a model is already present, and rebinds on every later DataContext
        /// change. The null check skips binding while no model is set.
        /// </summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    SetBindingThis(ViewModel);
                });
            SourcePropertyChangedEvent.Subscribe(
                value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "ContentModels":
                            break;
                        default:
                            break;
                    }
                });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.PuzzleFloorSelectionDialog.Title;

            // 閉じるボタン
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            // Ties the B button to the close button so that pressing it closes with a Back result.
            // The subscription is released through Disposables.
            var gamePad = this.GetDataBagValue<GamePadController>();
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.Back, 1, 1)));
        }

        private void SetBindingThis(PuzzleFloorSelectionDialogModel value)
        {
            // Gamepad selection reports a list index, and the item at that index in ItemsSource is
            // cast to the content model. ItemsSource must therefore hold
            // PuzzleFloorSelectionContentModel entries, which the next statement provides. This
            // helper goes into Disposables, whereas the click subscription below goes into
            // DataContextDisposables.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var content = (PuzzleFloorSelectionContentModel) _contentListView.ItemsSource[index];
                // The coroutine is started without being awaited, so the selection callback
                // returns immediately.
                TaskHelper.StartCoroutine(SelectExpeditionIterator(content, value), null).FireAndForget();
            }));

            _contentListView.DataContext = value.ContentModels;
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<PuzzleFloorSelectionContentModel>(x =>
            {
                TaskHelper.StartCoroutine(SelectExpeditionIterator(x, value), null).FireAndForget();
            }));
        }

        /// <summary>
        /// Every yield break leaves this dialog open so the player can pick another floor; only a
        /// Close call ends it. For example, declining the start confirmation returns here without
        /// closing, and nothing is moved.
        /// </summary>
        private IEnumerator SelectExpeditionIterator(PuzzleFloorSelectionContentModel data, PuzzleFloorSelectionDialogModel model)
        {
            if (data.IsLocked)
            {
                yield return this.GetDialogGroup().ShowAsync(TermDefinition.PuzzleFloorSelectionDialog.Locked);
                yield break;
            }
            // The floor number is passed as the format argument, so choosing floor 3 puts 3 into
            // the confirmation text.
            var dialog = this.GetDialogGroup().ShowAsync(string.Format(TermDefinition.PuzzleFloorSelectionDialog.StartConfirmationFormat, data.FloorNumber), CommonDialogMode.Confirm);
            yield return dialog;
            if (dialog.Result)
            {
                if (model.ExistsBaggageItems)
                {
                    var description = TermDefinition.DungeonConfirmationDialog.SendToStorehouseConfirmMessage;
                    var buttonLabels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SendToStorehouse };
                    var t = this.GetDialogGroup().ShowAsync(description, CommonDialogMode.Confirm, buttonLabels: buttonLabels);
                    yield return t;
                    // A false result abandons the start before any baggage item is moved.
                    if (!t.Result)
                    {
                        yield break;
                    }
                    // MoveAllBaggageItems stops at the first item that cannot be moved. When it
                    // fails, the items moved before that one stay in the storehouse.
                    if (model.MoveAllBaggageItems())
                    {
                        yield return this.GetDialogGroup().ShowAsync(TermDefinition.DungeonConfirmationDialog.SendToStorehouseFinishedMessage);
                    }
                    else
                    {
                        // The error dialog may itself close this dialog with MyBag. In either case
                        // the coroutine ends here.
                        yield return ShowOwnItemsOverCapacityErrorDialogAsync();
                        yield break;
                    }
                }
                // Reached either with an empty bag or after every baggage item has been moved
                // successfully.
                Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.GoForward, data.FloorNumber, 1));
            }
        }


        /// <summary>
        /// Returns the dialog task continued with OnSuccess. A true answer closes this dialog with
        /// MyBag, and a false answer leaves it open.
        /// </summary>
        private Task ShowOwnItemsOverCapacityErrorDialogAsync()
        {
            var description = TermDefinition.DungeonConfirmationDialog.OwnItemsOverCapacityErrorMessage;
            var buttonLabels = new[] { TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SortItems };
            return this.GetDialogGroup().ShowAsync(description, CommonDialogMode.Confirm, buttonLabels: buttonLabels)
                .OnSuccess(r =>
                {
                    if (r)
                    {
                        Close(new HomeViewBase.DungeonSelectionResult(HomeViewBase.SelectDungeonNavigationType.MyBag, 1, 1));
                    }
                });
        }
    }
}
