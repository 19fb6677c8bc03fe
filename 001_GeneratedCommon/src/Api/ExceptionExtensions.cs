/*
 * Classifies exceptions for retry and no-error decisions. It looks inside an AggregateException,
 * so a wrapper qualifies only when every inner exception does.
 */
using System;
using System.Linq;

namespace GeneratedCommon.Api
{
	public static class ExceptionExtensions
	{
		public static ApplicationException ToException(this ApplicationError error)
			=> error == null ? null : new ApplicationException(error);

		public static bool IsTimeout(this Exception e)
		{
			if (e is TimeoutException) return true;

			// A network failure counts as a timeout only when it is marked retryable.
			if (e is NetworkClientException ne && ne.CanRetry) return true;

			var ae = e as AggregateException;			
			if (ae != null) return ae.IsTimeout();

			if (e is ApplicationException ape) return ape.Type == ApplicationErrorType.Retry;

			return false;
		}

		/// <summary>
		/// All is true for an empty sequence, so an aggregate with no inner exceptions counts as a
		/// timeout.
		/// </summary>
		private static bool IsTimeout(this AggregateException a) => a.InnerExceptions.All(x => x.IsTimeout());

		public static bool IsErrorNone(this Exception e)
		{
			var ae = e as AggregateException;
			if (ae != null) return ae.IsErrorNone();

			if (e is ApplicationException ape) return ape.Type == ApplicationErrorType.None;

			return false;
		}

		private static bool IsErrorNone(this AggregateException a) => a.InnerExceptions.All(x => x.IsErrorNone());

	}
}
