/*
 * Names the choices the exception dialog returns; None, value 0, is the default of this enum.
 */
namespace BrateVo.DotRike
{
    public enum ExceptionDialogResult
    {
        None,
        DeleteDungeonInterruptionDataAndLogout,
        Logout,
    }
}
