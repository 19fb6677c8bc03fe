/*
 * Holds what the one-time gift dialog shows, copied from a GiftMaster at construction: one
 * GiftItemContentModel per gift item, the gift's name and its guide info.
 */
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class OneTimeGiftItemDialogModel : BindableBase
    {
        public GiftItemContentModel[] Items { get; private set; }
        public string Name { get; private set; }
        public GiftGuideInfo GuideInfo { get; private set; }

        public OneTimeGiftItemDialogModel(GiftMaster giftMaster)
        {
            Items = giftMaster.Items.Select(x => new GiftItemContentModel(x)).ToArray();
            Name = giftMaster.Name;
            GuideInfo = giftMaster.GiftGuideInfo;
        }
    }
}
