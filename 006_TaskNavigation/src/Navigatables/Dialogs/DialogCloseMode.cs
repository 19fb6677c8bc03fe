/*
 * Chooses whether a dialog closes instantly or with an eased transition.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public enum DialogCloseMode
    {
        Immediate,
        Easing
    }
}
