/*
 * Carries the title, description and close-button label for ErrorDialog. All three are set once in
 * the constructor.
 */
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
	public class ErrorDialogModel : BindableBase
	{
		public ErrorDialogModel(string title, string description, string closeBtnLabel)
		{
			this.Title = title;
			this.Description = description;
			this.CloseBtnLabel = closeBtnLabel;
		}

		public string Title { get; private set; }

		public string Description { get; private set; }

		public string CloseBtnLabel { get; private set; }
	}
}
