/*
 * A dialog that lists gallery rewards as selection rows. The model's RewardContentModels array
 * becomes the list view's DataContext, and the list view renders each row. The array is applied at
 * start when a model exists, on each data-context change, and when a RewardContentModels property
 * change arrives. Start then sets the title and close label and maps gamepad B to closing.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(GalleryRewardSelectionDialogModel))]
    public class GalleryRewardSelectionDialog : DialogBase
    {
        [SerializeField] Text _titleText = default;
        [SerializeField] ListView _rewardListView = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton = default;

        public GalleryRewardSelectionDialogModel ViewModel => DataContext as GalleryRewardSelectionDialogModel;
        private void SetRewardContentModels(GalleryRewardSelectionContentModel[] value)
        {
            _rewardListView.DataContext = value;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (this.ViewModel == null)
                {
                    return;
                }

                SetRewardContentModels(this.ViewModel?.RewardContentModels);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // IsRanchReward notifications are accepted and ignored. Which reward list is
                    // shown is decided when the model is built.
                    case "IsRanchReward":
                        break;
                    case "RewardContentModels":
                        SetRewardContentModels(this.ViewModel?.RewardContentModels);
                        break;
                }
            });

            if (this.ViewModel != null)
            {
                SetRewardContentModels(this.ViewModel?.RewardContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            _titleText.text = TermDefinition.GalleryRewardSelectionDialog.Title;
            _closeButton.Label = TermDefinition.Common.Close;
            // Only B is mapped here, and it closes the dialog the same way the close button does.
            // No open or cancel sound is set in this dialog.
            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            });
        }
    }
}
