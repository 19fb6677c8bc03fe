/*
 * Shows a notice that a bread item was acquired: a formatted message naming the item, its
 * thumbnail, its description and a single close button. The model derives all of this from the
 * ItemMaster it is given. Description and Thumbnail are fixed at construction, while ItemName and
 * ItemDescription read the master on each access. The dialog copies these into its text fields and
 * thumbnail control when the data context arrives or a property change is reported. It closes from
 * the close button or gamepad B.
 */
using System;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(GotBreadDialogModel))]
    public class GotBreadDialog : DialogBase, IDataContextType, IAudioConsumer
    {
        [SerializeField]
        private Text _descriptionText;

        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _itemDescriptionText;

        #region Buttons

        [SerializeField]
        private CommonButton _closeButton;

        #endregion

        Type IDataContextType.DataContextType
        {
            get { return typeof(GotBreadDialogModel); }
        }

        public GotBreadDialogModel ViewModel
        {
            get { return (GotBreadDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // With no model, nothing is written, and any earlier text remains.
                if (ViewModel == null) return;

                SetDescription(ViewModel?.Description);
                SetThumbnail(ViewModel?.Thumbnail);
                SetItemDescription(ViewModel?.ItemDescription);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Description):
                        SetDescription(ViewModel?.Description);
                        break;
                    // ItemName has no field of its own in this dialog; the name appears only
                    // inside Description.
                    case nameof(ViewModel.ItemName):
                        break;
                    case nameof(ViewModel.Thumbnail):
                        SetThumbnail(ViewModel?.Thumbnail);
                        break;
                    case nameof(ViewModel.ItemDescription):
                        SetItemDescription(ViewModel?.ItemDescription);
                        break;
                }
            });
            // The current model is also applied directly, rather than relying only on the change
            // events.
            if (ViewModel != null)
            {
                SetDescription(ViewModel?.Description);
                SetThumbnail(ViewModel?.Thumbnail);
                SetItemDescription(ViewModel?.ItemDescription);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            //------------
            //  SE
            //------------
            this.Play(SoundEffects.SystemOpenDialog);

            //------------
            //  ボタン
            //------------

            _closeButton.Label = TermDefinition.Common.Close;
            // The close button's label and sound are set after the view is bound.
            _closeButton.Sound = SoundEffects.SystemCancel;

            var gamePad = this.GetDataBagValue<GamePadController>();
            // Gamepad B triggers the close button and closes the dialog. The binding is kept in
            // Disposables.
            gamePad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());
        }

        private void SetDescription(string value)
        {
            _descriptionText.text = value;
        }

        private void SetThumbnail(ItemThumbnailContentModel value)
        {
            // The thumbnail model is handed to the content control as its data context, which then
            // renders it.
            _thumbnailControl.DataContext = value;
        }

        private void SetItemDescription(string value)
        {
            _itemDescriptionText.text = value;
        }
    }

    public class GotBreadDialogModel : BindableBase
    {
        private ItemMaster _master;

        public GotBreadDialogModel(ItemMaster itemMaster)
        {
            _master = itemMaster;
            // ItemName reads _master, so _master must be assigned on the line before; reversing
            // the two lines would dereference a null master.
            Description = string.Format(TermDefinition.HomePage.AcquiredBreadFormat, ItemName);
            // The thumbnail is built from the item's type and image with both flags false.
            Thumbnail = new ItemThumbnailContentModel(_master.Type, _master.ImageId, false, false);
        }

        public string Description { get; private set; }

        public string ItemName
        {
            // The name is read from the master on each access rather than stored.
            get { return _master.GetDisplayName(); }
        }

        public ItemThumbnailContentModel Thumbnail { get; private set; }

        public string ItemDescription
        {
            get { return _master.Description; }
        }
    }
}
