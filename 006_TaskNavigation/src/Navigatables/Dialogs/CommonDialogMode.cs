/*
 * Selects which set of buttons a common dialog presents.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public enum CommonDialogMode
    {
        Ok,
        OkCancel,
        YesNo,
        Confirm
    }
}
