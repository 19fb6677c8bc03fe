/*
 * Shows the play-record dialog: total dungeon play time, gallery progress as text and slider, and
 * a list of gallery rewards. StartInternal binds the PlayRecordDialogModel through OnStart, plays
 * the open-dialog sound and sets the fixed labels. Binding maps gamepad B to closing, writes the
 * gallery fraction and hands the reward models to the list view. Later changes to play time and
 * ContentModels are followed through SourcePropertyChangedEvent, while GalleryCount is written
 * only when a model is bound.
 */
using System;

using WelneLio;
using WelneLio.Common;
using WelneLio.UI;
using WelneLio.UI.Controls;

using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

using TaskNavigation.Navigatables.Dialogs;

using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// １０階クリア記念のためにプレイ記録を表示するダイアログです。
    /// </summary>
    [DataContextType(typeof(PlayRecordDialogModel))]
    public class PlayRecordDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _totalPlayTimeLabelText;

        [SerializeField]
        private Text _totalPlayTimeValueText;

        [SerializeField]
        private Text _galleryProgressLabelText;

        [SerializeField]
        private Text _galleryProgressValueText;

        [SerializeField]
        private Slider _galleryProgressSlider;

        [SerializeField]
        private ListView _GalleryRewardListView;

        [SerializeField]
        private CommonButton _closeButton;

        Type IDataContextType.DataContextType
        {
            get { return typeof(PlayRecordDialogModel); }
        }

        /// <summary>
        /// このビューか保持する ModelView を取得します。
        /// </summary>
        public PlayRecordDialogModel ViewModel
        {
            get { return (PlayRecordDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                // The gallery text and the close mapping come from SetBindingThis; play time and
                // the reward list have their own setters so property-change events can reuse them.
                SetBindingThis(ViewModel);
                SetTotalDungeonPlayTimeSeconds(ViewModel == null ? 0 : ViewModel.TotalDungeonPlayTimeSeconds);
                SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(PlayRecordDialogModel.TotalDungeonPlayTimeSeconds):
                        SetTotalDungeonPlayTimeSeconds(ViewModel == null ? 0 : ViewModel.TotalDungeonPlayTimeSeconds);
                        break;
                    case nameof(PlayRecordDialogModel.GalleryCount):
                        break;
                    case nameof(PlayRecordDialogModel.ContentModels):
                        SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
                        break;
                    default:
                        break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetTotalDungeonPlayTimeSeconds(ViewModel == null ? 0 : ViewModel.TotalDungeonPlayTimeSeconds);
                SetContentModels(ViewModel == null ? null : ViewModel.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            // The title reuses the MemoriesDialog term for the battle record.
            _titleText.text = TermDefinition.MemoriesDialog.BattleRecord;
            _totalPlayTimeLabelText.text = TermDefinition.PlayRecordDialog.TotalPlayTimeLabel;
            _galleryProgressLabelText.text = TermDefinition.PlayRecordDialog.GalleryProgressLabel;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        /// <summary>
        /// このViewが格納するViewModelをセットします。
        /// </summary>
        /// <param name="value"></param>
        private void SetBindingThis(PlayRecordDialogModel value)
        {
            {
                // The B mapping is registered with DataContextDisposables on every bind.
                var gamePad = this.GetDataBagValue<GamePadController>();
                gamePad.ClickButtonDown(
                    GamePadController.ButtonType.B, 
                    _closeButton,
                    DataContextDisposables,
                    () => Close());
            }

            // Format gives the fraction's text, and the slider receives ToProgress's value cast to
            // float.
            _galleryProgressValueText.text = value.GalleryCount.Format();
            _galleryProgressSlider.value = (float)value.GalleryCount.ToProgress();
        }

        private void SetTotalDungeonPlayTimeSeconds(int value)
        {
            // Seconds become a TimeSpan before formatting, so 3665 gives a span of 1 hour, 1
            // minute and 5 seconds for FormatDigital to render.
            _totalPlayTimeValueText.text = TimeSpan.FromSeconds(value).FormatDigital();
        }

        private void SetContentModels(PlayRecordGalleryRewardContentModel[] value)
        {
            // The array becomes the list view's data context, and PlayRecordGalleryRewardContent
            // declares this element type as its data context; with no model, null is passed here.
            _GalleryRewardListView.DataContext = value;
        }
    }
}
