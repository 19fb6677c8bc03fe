/*
 * Lets a dialog carry a typed result: both Close overloads store Result before closing, so
 * GetResult<TResult> can read it.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class ResultDialogBase<TResult> : DialogBase, IDialogResult<TResult>
    {
        public TResult Result { get; protected set; }

        protected void Close(TResult result)
        {
            Result = result;
            Close();
        }

        protected void CloseImmediately(TResult result)
        {
            Result = result;
            CloseImmediately();
        }
    }
}
