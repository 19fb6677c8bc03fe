using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Home {
  public partial class ExpeditionResultDialog {
    /// <summary>
    /// The reward, its name in the message, and the special effect for a special result.
    /// </summary>
    void SetBindingThis(ExpeditionResultDialogModel value) {
      _descriptionText.text = string.Format(TermDefinition.ExpeditionResultDialog.AcquireItemMessage, value.RewardItem.GetDisplayName());
      _thumbnailControl.DataContext = new ItemThumbnailContentModel(value.RewardItem, false);
      _specialEffect.SetActive(value.ResultType == ResultType.Special);
    }
  }
}
