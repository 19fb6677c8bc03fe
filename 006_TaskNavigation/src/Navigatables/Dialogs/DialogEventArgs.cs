/*
 * Carries a dialog and a data context object together as one read-only value.
 */
namespace TaskNavigation.Navigatables.Dialogs
{
	public struct DialogEventArgs
	{
		public DialogBase Dialog { get; }
		public object DataContext { get; }

		public DialogEventArgs(DialogBase dialog, object dataContext)
		{
			this.Dialog = dialog;
			this.DataContext = dataContext;
		}
	}
}
