/*
 * Exposes a typed result value produced by a dialog.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public interface IDialogResult<TResult>
    {
        /// <summary>
        /// リザルト取得
        /// </summary>
        TResult Result { get; }
    }
}
