/*
 * Names the choices the adventure result detail dialog returns; Close, value 0, is the default.
 */
namespace BrateVo.DotRike
{
    public enum AdventureResultDetailDialogResult
    {
        Close,
        Replay,
    }
}
