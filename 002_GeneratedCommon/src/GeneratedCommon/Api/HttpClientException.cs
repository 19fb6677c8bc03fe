/*
 * Network exception for HTTP failures that also records the request URL and a failure category,
 * which defaults to Others with retry disallowed.
 */
using System;

namespace GeneratedCommon.Api
{
    public class HttpClientException : NetworkClientException
    {
        public HttpClientException() { }

        public HttpClientException(string message, string url,
            HttpClientExceptionType exceptionType = HttpClientExceptionType.Others,
            Exception innerException = null, bool canRetry = false) : base(message, innerException, canRetry)
        {
            Url = url;
            ExceptionType = exceptionType;
        }

        public string Url { get; }
        public HttpClientExceptionType ExceptionType { get; }

        public override string ToString()
        {
            // Puts the URL on its own line ahead of the standard exception text.
            return $"url: {Url}\n{base.ToString()}";
        }
    }
}
