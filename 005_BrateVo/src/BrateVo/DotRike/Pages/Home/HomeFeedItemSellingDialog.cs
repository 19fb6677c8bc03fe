/*
 * A dialog that lists items in rows built from HomeFeedItemSellingContentModel, under a fixed
 * description taken from TermDefinition. The model's ContentModels array goes to the list view at
 * start when a model exists, on each data-context change, and on a ContentModels property change.
 * Because of that last case, replacing the array on the model refreshes the list. Start also plays
 * the open sound, sets the close label and cancel sound, and maps gamepad B to closing.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(HomeFeedItemSellingDialogModel))]
    public class HomeFeedItemSellingDialog : DialogBase
    {
        [SerializeField] UnityEngine.UI.Text _descriptionText = default;
        [SerializeField] WelneLio.UI.Controls.ListView _contentListView = default;
        [SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton = default;

        public HomeFeedItemSellingDialogModel ViewModel => DataContext as HomeFeedItemSellingDialogModel;
        private void SetContentModels(HomeFeedItemSellingContentModel[] value)
        {
            _contentListView.DataContext = value;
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
            });

            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // This case pairs with the model's ContentModels setter, which raises this
                    // name through SetProperty.
                    case "ContentModels":
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            _descriptionText.text = TermDefinition.HomeFeedItemSellingDialog.CannotBeSoldItemAreIncluded;

            this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            });
        }
    }
}
