/*
 * Lists unlocked dungeons and returns the dungeon master the player commits to through a detail
 * dialog. The model's content array becomes the list view's data context. A click, or a gamepad
 * scroll selection by index, runs SelectDungeonIterator. That opens the detail dialog and closes
 * this one with the chosen master only when the detail dialog returns true. When the content is
 * set, help for newly added dungeons plays one entry at a time, and gamepad B closes without a
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;


using WelneLio;
using WelneLio.UI.Controls;

using UnityEngine;
using UnityEngine.UI;

using GeneratedCommon.Tasks;
using BrateVo.DotRike.UI;
using BrateVo.DotRike.ResourceModel;
using UniRx;
using BrateVo.Drama.Player;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// 迷宮選択ダイアログ
    /// </summary>
    [DataContextType(typeof(DungeonSelectionDialogModel))]
    public class DungeonSelectionDialog : ResultDialogBase<DungeonMaster>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private ScrollRect _scrollRect;
        [SerializeField]
        private ListView _contentListView;
        [SerializeField]
        private CommonButton _closeButton;

        public DungeonSelectionDialogModel ViewModel
        {
            get { return (DungeonSelectionDialogModel)DataContext; }
        }

        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonSelectionDialogModel); }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetContentModels(ViewModel == null ? default(DungeonSelectionContentModel[]) : ViewModel.ContentModels);
                });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ContentModels":
                        SetContentModels(ViewModel == null ? default(DungeonSelectionContentModel[]) : ViewModel.ContentModels);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel == null ? default(DungeonSelectionContentModel[]) : ViewModel.ContentModels);
            }
        }


        /// <summary>
        /// These gamepad bindings go into Disposables rather than DataContextDisposables, so they
        /// are registered once per start rather than per model.
        /// </summary>
        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.DungeonSelectionDialog.Title;

            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
            // GamePadScroll reports an item index, which is cast back to a content model from the
            // list view's ItemsSource; this relies on ItemsSource holding
            // DungeonSelectionContentModel items.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, (index) =>
            {
                var model = (DungeonSelectionContentModel)_contentListView.ItemsSource[index];
                TaskHelper.StartCoroutine(SelectDungeonIterator(model), null).FireAndForget();
            }));
        }


        // ViewModelのプロパティをBindingTargtに割り当て
        private void SetBindingThis(DungeonSelectionDialogModel value)
        {
            // Runs on every new data context and plays help 2001 without awaiting it.
            var helpManager = this.GetDataBagValue<HelpManager>();
            helpManager.PlayHelpAsync(2001).FireAndForget();
        }

        private void SetContentModels(DungeonSelectionContentModel[] value)
        {
            // The list view receives the whole array as its data context, and the ItemClicked
            // subscription is tied to the current model through DataContextDisposables.
            _contentListView.DataContext = value;
            DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<DungeonSelectionContentModel>(x =>
            {
                TaskHelper.StartCoroutine(SelectDungeonIterator(x), null).FireAndForget();
            }));
            // Only entries flagged IsNew are passed on, and the filter is evaluated lazily as the
            // coroutine iterates.
            TaskHelper.StartCoroutine(PlayNewAdditionHelpIterator(value.Where(e => e.IsNew)), null).FireAndForget();
        }

        private IEnumerator PlayNewAdditionHelpIterator(IEnumerable<DungeonSelectionContentModel> value)
        {
            var helpManager = this.GetDataBagValue<HelpManager>();
            // Each help is awaited before the next one starts, so several new dungeons show their
            // help in turn; entries without a NewAdditionHelpMaster are skipped.
            foreach (var v in value)
            {
                var helpMaster = v.Master.NewAdditionHelpMaster;
                if (helpMaster != null)
                {
                    yield return helpManager.PlayHelpAsync(helpMaster.Id);
                }
            }
        }

        /// <summary>
        /// Opens the detail dialog for the picked master and waits for its bool result. True closes
        /// this dialog with that master as the result; false leaves the list open. The detail
        /// dialog returns true from its decide button or A, and false from back or B.
        /// </summary>
        private IEnumerator SelectDungeonIterator(DungeonSelectionContentModel data)
        {
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonDetail(data.Master);
            var dialog = this.GetDialogGroup().ShowAsync<bool>(dm);
            yield return dialog;
            var result = dialog.Result;
            if (result)
            {
                Close(data.Master);
            }
        }
    }
}
