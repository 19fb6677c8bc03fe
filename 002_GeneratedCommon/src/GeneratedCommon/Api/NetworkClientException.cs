/*
 * Base exception for network client failures, carrying a CanRetry flag that stays false unless set
 * at construction.
 */
using System;

namespace GeneratedCommon.Api
{
    public class NetworkClientException : Exception
    {
        public NetworkClientException() { }

        public NetworkClientException(string message, Exception innerException = null, bool canRetry = false) :
            base(message, innerException)
        {
            CanRetry = canRetry;
        }

        public bool CanRetry { get; }
    }
}
