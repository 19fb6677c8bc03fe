/*
 * Shows one item's gallery entry with its name, description and icon. Prev and next step through
 * ItemGalleryDetailDialogModel via AddIndex, and B or the close button closes the dialog. The view
 * redraws whenever the data context or its ItemAchievement changes.
 */
using WelneLio.ComponentModel;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using System;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(ItemGalleryDetailDialogModel))]
    public class ItemGalleryDetailDialog : DialogBase, IDataContextType
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private CommonButton _prevButton;
        [SerializeField] private CommonButton _nextButton;
        [SerializeField] private Image _thumbnailImage;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _closeButton;
        

        Type IDataContextType.DataContextType => typeof(ItemGalleryDetailDialogModel);

        public ItemGalleryDetailDialogModel ViewModel => (ItemGalleryDetailDialogModel)DataContext;

        void OnStart()
        {
            // New data contexts rebind the prev and next buttons and redraw the entry.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetItemAchievement(ViewModel?.ItemAchievement);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case nameof(ItemGalleryDetailDialogModel.ItemAchievement):
                        SetItemAchievement(ViewModel?.ItemAchievement);
                        break;
                    // Button visibility is set only in SetBindingThis, so these notifications
                    // change nothing here.
                    case nameof(ItemGalleryDetailDialogModel.PrevButtonEnable):
                        break;
                    case nameof(ItemGalleryDetailDialogModel.NextButtonEnable):
                        break;
                }
            });

            // Covers a data context set before OnStart ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItemAchievement(ViewModel?.ItemAchievement);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();

            this.Play(SoundEffects.SystemOpenDialog);
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;

            var ctrl = this.GetDataBagValue<GamePadController>();
            ctrl.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => { Close(); });
        }

        void SetBindingThis(ItemGalleryDetailDialogModel value)
        {
            var ctrl = this.GetDataBagValue<GamePadController>();

            // Each button's visibility follows the model's flag, and gamepad Left or Right calls
            // AddIndex with -1 or 1. These registrations go into DataContextDisposables, so they
            // belong to the current context.
            _prevButton.gameObject.SetActive(value.PrevButtonEnable);
            ctrl.ClickButtonDown(GamePadController.ButtonType.Left, _prevButton, DataContextDisposables, () => { value.AddIndex(-1); });

            _nextButton.gameObject.SetActive(value.NextButtonEnable);
            ctrl.ClickButtonDown(GamePadController.ButtonType.Right, _nextButton, DataContextDisposables, () => { value.AddIndex(1); });
        }

        /// <summary>
        /// Fills the name, description and icon from the achievement's ItemMaster; the icon is set
        /// through SetItemIcon.
        /// </summary>
        void SetItemAchievement(GalleryAchievementItem value)
        {
            var data = value;
            var master = data.ItemMaster;
            _titleText.text = master.Name;
            _descriptionText.text = master.Description;

            _thumbnailImage.SetItemIcon(master);
        }
    }
}
