using BrateVo.DotRike.Pages.Dungeon;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// Where the dungeon page goes once its run is over, with the adventure result that the home
	/// group then shows (null when there is none).
	/// </summary>
	public class HomeGroupModelParameter
	{
		public HomeGroupModelParameter(NavigationType navigationType, AdventureResult adventureResult = null)
		{
			NavigationType = navigationType;
			AdventureResult = adventureResult;
		}

		public NavigationType NavigationType { get; private set; }

		public AdventureResult AdventureResult { get; private set; }
	}
}
