/*
 * Names the navigation targets of the dungeon page; Title, value 0, is the default.
 */
namespace BrateVo.DotRike.Pages.Dungeon
{
    public enum NavigationType
    {
        Title,
        Home,
        Tutorial,
        Ending,
    }
}
