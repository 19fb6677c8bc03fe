/*
 * Immutable bundle handed to a retry-confirmation callback: the exception that failed the call,
 * its URL and method name, and a retry count.
 */
using System;

namespace GeneratedCommon.Api
{
    public class ConfirmRetryArg
    {
        public Exception Exception { get; }

        public string Url { get; }

        public string MethodName { get; }

        public int RetryCount { get; }

        public ConfirmRetryArg(Exception exception, string url, string methodName, int retryCount)
        {
            Exception = exception;
            Url = url;
            MethodName = methodName;
            RetryCount = retryCount;
        }
    }
}
