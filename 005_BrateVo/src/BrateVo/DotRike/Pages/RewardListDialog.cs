/*
 * Shows a scrollable list of reward items with their draw rates. The row array is handed to the
 * list view whenever the data context or its ContentModels property changes. The header texts are
 * set once at start. Although the dialog is declared with an int result, B calls the parameterless
 * Close.
 */
using System;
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
    [DataContextType(typeof(RewardListDialogModel))]
    public class RewardListDialog : ResultDialogBase<int>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _itemNameText;
        [SerializeField] private Text _itemProbabilityText;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private ListView _contentListView;
        [SerializeField] private CommonButton _closeButton;

        System.Type IDataContextType.DataContextType
        {
            get { return typeof(RewardListDialogModel); }
        }

        public RewardListDialogModel ViewModel
        {
            get { return (RewardListDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null)
                    {
                        return;
                    }
                    // Only the row array is bound here, since the header texts come from
                    // StartInternal.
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
                        default:
                            break;
                    }
                });
            if (ViewModel != null)
            {
                SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            // 閉じるボタン
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            _titleText.text = TermDefinition.RewardListDialog.Title;
            _itemNameText.text = TermDefinition.RewardListDialog.ItemName;
            _itemProbabilityText.text = TermDefinition.RewardListDialog.DrawingRate;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Pressing B calls the parameterless Close, and the binding is released through
            // Disposables.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
        }

        /// <summary>
        /// A null array is passed through to the list view unchanged, and no empty-list message is
        /// shown.
        /// </summary>
        private void SetContentModels(RewardItemContentModel[] value)
        {
            _contentListView.DataContext = value;
        }
    }
}
