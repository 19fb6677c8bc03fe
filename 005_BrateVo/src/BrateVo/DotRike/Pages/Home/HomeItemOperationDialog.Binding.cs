using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home
{
    public partial class HomeItemOperationDialog
    {
        /// <summary>
        /// The item (name, picture, curse, comparison with what is equipped, description); equip
        /// is offered only when the item can be equipped.
        /// </summary>
        private void SetBindingThis(HomeItemOperationDialogModel value)
        {
            _titleText.text = value.Item.GetDisplayNameWithColor();
            _cursedIconImage.gameObject.SetActive(value.Item.IsCursed);
            _thumbnailControl.DataContext = new ItemThumbnailContentModel(value.Item, value.IsEquipped);
            _comparisonText.text = value.ComparisonText;
            _descriptionText.text = value.Item.ItemMaster.Description;
            EquipButton.gameObject.SetActive(value.CanEquip);
        }
    }
}
