/*
 * Builds the detail dialog's view model from a GiftMaster. It makes one GalleryRewardContentModel
 * per entry of giftMaster.Items, in the same order, and takes the gift's Name as the title. Both
 * values are set only in the constructor.
 */
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation;

namespace BrateVo.DotRike.Pages.Home
{
    public class GalleryRewardDetailDialogModel : GeneratedCommon.Data.BindableBase
    {
        public GalleryRewardContentModel[] ContentModels { get; private set; }

        public string Name { get; private set; }

        public GalleryRewardDetailDialogModel(GiftMaster giftMaster)
        {
            ContentModels = giftMaster.Items.Select(x =>
            {
                return new GalleryRewardContentModel(x);
            }).ToArray();
            Name = giftMaster.Name;
        }
    }
}
