namespace GeneratedCommon.Api
{
	/// <summary>
	/// The kind of error the server reports.
	/// </summary>
	public enum ApplicationErrorType
	{
		None = 0,
		/// <summary>
		/// The request may succeed when it is sent again.
		/// </summary>
		Retry = 1,
		AppError = 2,
		ServerRequestFailedWithMessage = 3,
		NotInitialized = 4,
	}
}
