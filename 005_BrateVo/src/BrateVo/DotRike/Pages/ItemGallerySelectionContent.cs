/*
 * Fills one gallery cell from its model each time a model is bound, showing the icon and name only
 * for found items.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One item cell: its number, icon and name, or only the number while it is not found.
    /// </summary>
    [DataContextType(typeof(ItemGallerySelectionContentModel))]
    public class ItemGallerySelectionContent : CommonButton, IDataContextType
    {
        [SerializeField] private Text _numberText;
        [SerializeField] private Image _thumbnailImage;
        [SerializeField] private Text _nameText;

        Type IDataContextType.DataContextType => typeof(ItemGallerySelectionContentModel);

        public new ItemGallerySelectionContentModel ViewModel => (ItemGallerySelectionContentModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            // Binds a model set before Start, since the change handler is subscribed only here.
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetBindingThis(ItemGallerySelectionContentModel value)
        {
            // Index is zero-based while the shown number starts at 1 and is padded to three
            // digits: index 0 shows 001, and index 41 shows 042.
            _numberText.text = (value.Index + 1).ToZeroPadding(3);
            // Items not yet found show placeholder marks in place of the name.
            _nameText.text = value.IsUnlocked ? value.Master.Name : "？？？";
            // The icon is hidden for items not found, and its sprite is set only when unlocked, so
            // a locked cell never looks up its master's icon.
            _thumbnailImage.gameObject.SetActive(value.IsUnlocked);
            if (value.IsUnlocked) _thumbnailImage.SetItemIcon(value.Master);
        }
    }
}
