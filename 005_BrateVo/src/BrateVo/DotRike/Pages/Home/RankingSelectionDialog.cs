/*
 * Lists the dungeons that have ranking data and closes with the chosen dungeon's master id, or
 * with null when the player backs out. A list click and a gamepad scroll selection both close with
 * the item's DungeonMasterId. Content models are reapplied whenever the data context or its
 * ContentModels property changes. Each reapply also shows or clears an empty-list message.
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

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(RankingSelectionDialogModel))]
    public class RankingSelectionDialog : ResultDialogBase<int?>, IDataContextType, IAudioConsumer, IDramaConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _contentListText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(RankingSelectionDialogModel); }
        }

        public RankingSelectionDialogModel ViewModel
        {
            get { return (RankingSelectionDialogModel)DataContext; }
        }

        /// <summary>
        /// Both the initial bind and each later data context change register the B button and push
        /// the content models. A ContentModels property change only pushes the models.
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
                    SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
                });
            SourcePropertyChangedEvent.Subscribe(
                value =>
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        case "ContentModels":
                            SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
                            break;
                        case "ReadDramaModel":
                            break;
                        default:
                            break;
                    }
                });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.RankingSelectionDialog.Title;

            // 閉じるボタン
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            // コンテンツボタン
            Disposables.Add(_contentListView.ItemClicked.Subscribe<DungeonSelectionContentModel>(x =>
            {
                Close(x.DungeonMasterId);
            }));

            // Gamepad confirm reports an index into ItemsSource, and the item at that index
            // supplies the id the dialog closes with.
            Disposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                var item = (DungeonSelectionContentModel)_contentListView.ItemsSource[index];
                Close(item.DungeonMasterId);
            }));
        }

        private void SetBindingThis(RankingSelectionDialogModel value)
        {
            var gamePad = this.GetDataBagValue<GamePadController>();
            // Pressing B closes with a null result. The binding is registered with
            // DataContextDisposables, so it belongs to the current data context rather than to the
            // dialog's own Disposables.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(null));
        }

        private void SetContentModels(DungeonSelectionContentModel[] value)
        {
            // EmptyIfNull lets a null array count as empty. A null or zero-length list shows the
            // Empty message, and any entry clears the text.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.RankingSelectionDialog.Empty;
            _contentListView.DataContext = value;
        }
    }
}
