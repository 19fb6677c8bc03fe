/*
 * One row of the gallery reward selection list. It shows whether the reward is achieved as a
 * toggle and the required count through a term format, and it has a detail button. Pressing the
 * button builds a detail dialog model for the row's GiftMaster through DialogModelFactory and
 * shows it in the dialog group without awaiting it. Values are applied at start when a model
 * exists and on each data-context change; no property-change handler is subscribed.
 */
using System;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(GalleryRewardSelectionContentModel))]
    internal class GalleryRewardSelectionContent : CommonView, IDialogUser
    {
        [SerializeField] Toggle _achievementToggle = default;
        [SerializeField] Text _achievementCountText = default;
        [SerializeField] CommonButton _detailButton = default;

        public GalleryRewardSelectionContentModel ViewModel => DataContext as GalleryRewardSelectionContentModel;

        private void SetBindingThis(GalleryRewardSelectionContentModel value)
        {
            // The lambda captures value, so the button opens the detail for the model that was
            // bound when this subscription was made. The subscription is kept in
            // DataContextDisposables.
            this.DataContextDisposables.Add(_detailButton.Click.Subscribe(() =>
            {
                var dialogModel = this.GetDataBagValue<DialogModelFactory>().CreateGalleryRewardDetail(value.GiftMaster);
                this.GetDialogGroup().ShowAsync(dialogModel).FireAndForget();
            }));
        }

        private void SetIsAchieved(bool value)
        {
            _achievementToggle.isOn = value;
        }

        private void SetRequiredCount(int value)
        {
            // string.Format inserts the count at the format's {0} placeholder. A format that
            // refers to a higher index would throw a FormatException.
            _achievementCountText.text = string.Format(TermDefinition.PlayRecordGalleryRewardContent.AchievementCountFormat, value);
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (this.ViewModel == null)
                {
                    return;
                }

                SetBindingThis(this.ViewModel);
                SetIsAchieved(this.ViewModel?.IsAchieved ?? false);
                SetRequiredCount(this.ViewModel?.RequiredCount ?? 0);
            });

            if (this.ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsAchieved(this.ViewModel?.IsAchieved ?? false);
                SetRequiredCount(this.ViewModel?.RequiredCount ?? 0);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            _detailButton.Label = TermDefinition.GalleryRewardSelectionDialog.Detail;
        }
    }
}
