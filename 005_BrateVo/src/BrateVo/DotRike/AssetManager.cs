using WelneLio.Resource;
using WelneLio.Resource.Unity;

namespace BrateVo.DotRike
{
	/// <summary>
	/// The providers of the game's assets by kind: the sounds and the dramas' images.
	/// </summary>
	public class AssetManager
	{
		public IResourceProvider Sounds { get; } = new UnityResourcesResourceProvider { RootPath = "Sounds/" };

		public IResourceProvider Dramas { get; } = new UnityResourcesResourceProvider { RootPath = "Drama/" };
	}
}
