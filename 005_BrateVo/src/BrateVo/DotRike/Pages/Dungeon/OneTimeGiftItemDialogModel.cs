/*
 * Holds a snapshot of a GiftMaster for the gift dialog: each master item is wrapped in a
 * GiftItemContentModel, and the name and guide info are copied once, with private setters and no
 * change notification afterwards.
 */
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class OneTimeGiftItemDialogModel : BindableBase
    {
        public OneTimeGiftItemDialogModel(GiftMaster giftMaster)
        {
            Items = giftMaster.Items.Select(x => new GiftItemContentModel(x)).ToArray();
            Name = giftMaster.Name;
            GuideInfo = giftMaster.GiftGuideInfo;
        }

        public GiftItemContentModel[] Items { get; private set; }

        public string Name { get; private set; }

        public GiftGuideInfo GuideInfo { get; private set; }
    }
}
