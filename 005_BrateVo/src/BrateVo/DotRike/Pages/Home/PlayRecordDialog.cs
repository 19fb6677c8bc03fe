/*
 * Dialog showing the player's records: total dungeon play time, and gallery and ranch progress,
 * each as a formatted fraction with a slider. Values come from PlayRecordDialogModel at start, on
 * each non-null data context change and on named property changes. Gamepad B closes it, and A on
 * either reward button opens a reward selection dialog from the DialogModelFactory without
 * awaiting it. Static labels and sounds are set once in StartInternal, after the bindings.
 */
using System;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Development;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Home
{
    using UI = UnityEngine.UI;

    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(PlayRecordDialogModel))]
    public class PlayRecordDialog : DialogBase, IDataContextType, IDialogUser
    {
        [SerializeField] private UI.Text _titleText;
        [SerializeField] private UI.Text _totalPlayTimeLabelText;
        [SerializeField] private UI.Text _totalPlayTimeValueText;
        [SerializeField] private UI.Text _galleryProgressLabelText;
        [SerializeField] private UI.Text _galleryProgressValueText;
        [SerializeField] private UI.Slider _galleryProgressSlider;
        [SerializeField] private BrateVo.DotRike.UI.CommonButton _galleryRewardButton;
        [SerializeField] private UI.Text _ranchProgressLabelText;
        [SerializeField] private UI.Text _ranchProgressValueText;
        [SerializeField] private UI.Slider _ranchProgressSlider;
        [SerializeField] private BrateVo.DotRike.UI.CommonButton _ranchRewardButton;
        [SerializeField] private BrateVo.DotRike.UI.CommonButton _closeButton;

        Type IDataContextType.DataContextType { get { return typeof(PlayRecordDialogModel); } }

        public new PlayRecordDialogModel ViewModel { get { return (PlayRecordDialogModel)DataContext; } }

        void SetBindingThis(PlayRecordDialogModel value)
        {
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // These handlers are registered with DataContextDisposables inside the per-context
            // binding, so binding another model registers them again.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () =>
            {
                Close();
            });
            // Both reward buttons build the same selection dialog and differ only in the flag:
            // false from the gallery button, true from the ranch button.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.A, _galleryRewardButton, DataContextDisposables, () =>
            {
                var data = this.GetDataBagValue<DialogModelFactory>().CreateGalleryRewardSelection(false);
                // FireAndForget lets the button handler return at once while the nested dialog
                // shows.
                this.GetDialogGroup().ShowAsync(data).FireAndForget();
            });
            gamePadController.ClickButtonDown(GamePadController.ButtonType.A, _ranchRewardButton, DataContextDisposables, () =>
            {
                var data = this.GetDataBagValue<DialogModelFactory>().CreateGalleryRewardSelection(true);
                this.GetDialogGroup().ShowAsync(data).FireAndForget();
            });
        }

        void SetTotalDungeonPlayTimeSeconds(int value)
        {
            // Seconds become a TimeSpan before formatting; for example, 3725 seconds is 1 hour, 2
            // minutes and 5 seconds.
            _totalPlayTimeValueText.text = TermExtensions.FormatDigital(TimeSpan.FromSeconds(value));
        }

        /// <summary>
        /// The same fraction drives both the text and the slider, whose value is the fraction's
        /// progress cast to float.
        /// </summary>
        void SetGalleryCount(Fraction<int> value)
        {
            _galleryProgressValueText.text = value.Format();
            _galleryProgressSlider.value = (float)value.ToProgress();
        }

        void SetRanchCount(Fraction<int> value)
        {
            _ranchProgressValueText.text = value.Format();
            _ranchProgressSlider.value = (float)value.ToProgress();
        }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
                // The null guard above and the ?? 0 fallback both keep a missing model from
                // reaching the setters.
                SetTotalDungeonPlayTimeSeconds(ViewModel?.TotalDungeonPlayTimeSeconds ?? 0);
                SetGalleryCount(ViewModel?.GalleryCount);
                SetRanchCount(ViewModel?.RanchCount);
            });

            // Each named change refreshes only the matching display, and an unknown name is
            // ignored.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                var propertyName = value.EventArgs.PropertyName;
                if (propertyName == nameof(ViewModel.TotalDungeonPlayTimeSeconds))
                {
                    SetTotalDungeonPlayTimeSeconds(ViewModel?.TotalDungeonPlayTimeSeconds ?? 0);
                }
                else if (propertyName == nameof(ViewModel.GalleryCount))
                {
                    SetGalleryCount(ViewModel?.GalleryCount);
                }
                else if (propertyName == nameof(ViewModel.RanchCount))
                {
                    SetRanchCount(ViewModel?.RanchCount);
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetTotalDungeonPlayTimeSeconds(ViewModel?.TotalDungeonPlayTimeSeconds ?? 0);
                SetGalleryCount(ViewModel?.GalleryCount);
                SetRanchCount(ViewModel?.RanchCount);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);
            // Label texts are fixed terms, so they are set once here instead of on each data
            // context.
            _titleText.text = TermDefinition.MemoriesDialog.BattleRecord;
            _totalPlayTimeLabelText.text = TermDefinition.PlayRecordDialog.TotalPlayTimeLabel;
            _galleryProgressLabelText.text = TermDefinition.PlayRecordDialog.GalleryProgressLabel;
            _ranchProgressLabelText.text = TermDefinition.PlayRecordDialog.RanchProgressLabel;
            _galleryRewardButton.Label = TermDefinition.PlayRecordDialog.RewardDetail;
            _ranchRewardButton.Label = TermDefinition.PlayRecordDialog.RewardDetail;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
        }
    }
}
