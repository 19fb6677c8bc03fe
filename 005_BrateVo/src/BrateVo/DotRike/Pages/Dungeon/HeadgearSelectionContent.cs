/*
 * Shows one headgear choice as a button: an item thumbnail that carries the equipped flag, plus
 * the item's display name. The view model fixes the item, the flag and the name when it is built.
 * At start the component subscribes to data-context and property-change events and also applies
 * any view model it already has. Every path ends in SetBindingThis for the thumbnail and
 * SetItemName for the label.
 */
using System;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.UI;
using TaskNavigation;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(HeadgearSelectionContentModel))]
    public class HeadgearSelectionContent : CommonButton, IDataContextType
    {
        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _itemNameText;

        Type IDataContextType.DataContextType
        {
            get { return typeof(HeadgearSelectionContentModel); }
        }

        public HeadgearSelectionContentModel ViewModel
        {
            get { return (HeadgearSelectionContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // When the data context is cleared, the early return leaves the previous thumbnail
                // and name on screen rather than blanking them.
                if (ViewModel == null) return;

                SetBindingThis(ViewModel);
                SetItemName(ViewModel?.ItemName);
            });
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Changes to Item and IsEquipped are only matched here and do not rebuild the
                    // thumbnail; only ItemName updates the view.
                    case nameof(ViewModel.Item):
                        break;
                    case nameof(ViewModel.IsEquipped):
                        break;
                    case nameof(ViewModel.ItemName):
                        SetItemName(ViewModel?.ItemName);
                        break;
                }
            });
            // The current view model is also applied directly, so a data context set before these
            // subscriptions is shown without waiting for a change event.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItemName(ViewModel?.ItemName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
        }

        private void SetBindingThis(HeadgearSelectionContentModel value)
        {
            var item = value.Item;
            // A new thumbnail model is built on each binding, and its last argument passes
            // IsEquipped through so the thumbnail reflects the equipped state held in this model.
            _thumbnailControl.DataContext
                = new ItemThumbnailContentModel(item.Type, item.ImageId, false, value.IsEquipped);
        }

        private void SetItemName(string value)
        {
            _itemNameText.text = value;
        }
    }

    public class HeadgearSelectionContentModel: BindableBase
    {
        public HeadgearSelectionContentModel(ItemMaster item, bool isEquipped)
        {
            Item = item;
            IsEquipped = isEquipped;
            // The display name is read from the item once, here, and is not re-read later.
            ItemName = item.GetDisplayName();
        }

        public ItemMaster Item
        {
            get;
            private set;
        }

        public bool IsEquipped
        {
            get;
            private set;
        }

        public string ItemName
        {
            get;
            private set;
        }
    }
}
