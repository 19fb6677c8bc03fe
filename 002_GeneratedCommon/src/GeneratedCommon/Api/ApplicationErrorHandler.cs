/*
 * Holds three optional callbacks for application-level errors: one tests a response body for an
 * error, one turns that body into an exception, and one asks whether a failed call should be
 * retried.
 */
using System;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
    public class ApplicationErrorHandler
    {
        Func<byte[], bool> _hasError;
        Func<byte[], Exception> _toException;
        Func<ConfirmRetryArg, Task<bool>> _confirmRetryAsync;

        /// <summary>
        /// Returns null when no converter was supplied.
        /// </summary>
        public virtual Exception ToException(byte[] error) => _toException?.Invoke(error);

        /// <summary>
        /// Without a callback, a retry is always declined.
        /// </summary>
        public async Task<bool> ConfirmRetryAsync(ConfirmRetryArg arg)
        {
            if (_confirmRetryAsync != null)
                return await _confirmRetryAsync(arg);
            else
                return false;
        }

        /// <summary>
        /// Without a callback, every response counts as error-free.
        /// </summary>
        public virtual bool HasError(byte[] response) => _hasError?.Invoke(response) ?? false;

        public ApplicationErrorHandler(Func<byte[], bool> hasError, Func<byte[], Exception> toException, Func<ConfirmRetryArg, Task<bool>> confirmRetryAsync)
        {
            _hasError = hasError;
            _toException = toException;
            _confirmRetryAsync = confirmRetryAsync;
        }
    }
}
