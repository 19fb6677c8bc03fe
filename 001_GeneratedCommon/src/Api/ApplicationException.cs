/*
 * Wraps an ApplicationErrorType and a message in an exception, so an ApplicationError can be
 * thrown and then rebuilt from the exception.
 */
using System;

namespace GeneratedCommon.Api
{
	/// <summary>
	/// アプリケーションエラー(<see cref="ApplicationErrorType.AppError"/>)を意味する例外。
	/// </summary>
	public class ApplicationException : Exception
	{
		public ApplicationErrorType Type { get; }
		public ApplicationException(ApplicationError error, Exception innerException = null)
			: this(error.Type, error.Message, innerException) { }
		public ApplicationException(ApplicationErrorType type, string message = null, Exception innerException = null)
			: base(message, innerException) => Type = type;


		/// <summary>
		/// Each read builds a new ApplicationError from Type and Message, which mirrors the first
		/// constructor.
		/// </summary>
		public ApplicationError Error => new ApplicationError(Type, Message);

		public override string ToString() => $"{Message}\n{Type}, {StackTrace}";
	}
}
