namespace BrateVo.DotRike.Game.Children
{
	/// <summary>
	/// Whether a result's replay can be played, and why not.
	/// </summary>
	public class ReplayDataFileValidationResult
	{
		public ReplayDataFileValidationResult(string errorMessage = null)
		{
			ErrorMessage = errorMessage;
		}

		public bool Ok => ErrorMessage == null;

		/// <summary>
		/// The message shown instead of the replay; null when it can be played.
		/// </summary>
		public string ErrorMessage { get; }
	}
}
