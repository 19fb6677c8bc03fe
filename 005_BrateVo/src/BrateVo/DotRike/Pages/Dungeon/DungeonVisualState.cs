/*
 * Integer state ids for the dungeon navigator; only Dungeon is registered there.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
	class DungeonVisualState
	{
		public const int Close = 0;
		public const int Dungeon = 1;
	}
}
