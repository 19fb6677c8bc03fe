/*
 * A dialog that lists the items of one gift and uses the gift's name as its title, driven by
 * GalleryRewardDetailDialogModel. The content models go to the list view's DataContext and the
 * name goes to the title text. Both are applied at start when a model exists, on every
 * data-context change, and on matching property-change events. Start also plays the open sound,
 * labels the close button with its cancel sound, and maps gamepad B to closing.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(GalleryRewardDetailDialogModel))]
    public class GalleryRewardDetailDialog : DialogBase
    {
        [SerializeField] Text _titleText = default;
        [SerializeField] WelneLio.UI.Controls.ListView _itemListView = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton = default;

        public GalleryRewardDetailDialogModel ViewModel => DataContext as GalleryRewardDetailDialogModel;

        private void SetContentModels(GalleryRewardContentModel[] value)
        {
            _itemListView.DataContext = value;
        }

        private void SetName(string value)
        {
            _titleText.text = value;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetContentModels(ViewModel?.ContentModels);
                SetName(ViewModel?.Name);
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // An "Items" notification is accepted but changes nothing. Only ContentModels
                    // and Name update the view.
                    case "Items":
                        break;
                    case "ContentModels":
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    case "Name":
                        SetName(ViewModel?.Name);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetContentModels(ViewModel?.ContentModels);
                SetName(ViewModel?.Name);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            // These steps run after OnStart. The B handler is kept in Disposables and calls the
            // same Close the close button reaches.
            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            });
        }
    }
}
