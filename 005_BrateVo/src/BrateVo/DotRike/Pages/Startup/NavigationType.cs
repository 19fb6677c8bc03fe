/*
 * Names startup navigation targets; with no access modifier it is internal to its assembly.
 */
namespace BrateVo.DotRike.Pages.Startup
{
    enum NavigationType
    {
        Forward,
        Refresh,
        Dungeon,
        Tutorial,
        Opening,
        Ending,
    }
}
