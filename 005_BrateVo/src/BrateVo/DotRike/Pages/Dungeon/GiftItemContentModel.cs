/*
 * Builds the display data for one reward item: a thumbnail model from the item master's type and
 * image id, and a name the master produces for the reward's value.
 */
using System;
using BrateVo.Drama.ComponentModel;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class GiftItemContentModel
	{
		#region Properties

		public BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel Thumbnail
		{
			get;
			private set;
		}

		public string DisplayName
		{
			get;
			private set;
		}

		#endregion

		public GiftItemContentModel(RewardItem reward)
		{
			var itemMaster = reward.ItemMaster;
			Thumbnail = new BrateVo.DotRike.Common.Thumbnail.ItemThumbnailContentModel(itemMaster.Type, itemMaster.ImageId);
			DisplayName = itemMaster.GetDisplayName(reward.Value);
		}
	}
}
