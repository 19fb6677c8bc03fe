/*
 * Names the option menu dialog results; None, value 0, is the default.
 */
namespace BrateVo.DotRike.Pages
{
    public enum OptionMenuDialogResult
    {
        None,
        BackStartup,
        Opening,
        Ending,
        DisplayTotalDungeonPlayTime,
    }
}
