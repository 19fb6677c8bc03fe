/*
 * Carries the description text and image id that ImageDialog shows, both set once in the
 * constructor.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class ImageDialogModel : BindableBase
	{
		public ImageDialogModel(string description, int imageId)
		{
			this.Description = description;
			this.ImageId = imageId;
		}

		public string Description { get; private set; }

		public int ImageId { get; private set; }
	}
}
