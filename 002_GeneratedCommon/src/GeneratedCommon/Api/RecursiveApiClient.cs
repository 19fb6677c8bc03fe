/*
 * Wraps another ApiClientBase and forwards each post to it, so one client's post path can sit on
 * top of another client's whole Post handling.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace GeneratedCommon.Api
{
    public class RecursiveApiClient : ApiClientBase
    {
        /// <summary>
        /// May be null, in which case every post completes with a null result.
        /// </summary>
        private readonly ApiClientBase _inner;

        public RecursiveApiClient(ApiClientBase inner)
        {
            this._inner = inner;
        }

        protected override async Task<object> PostInternal(
            string methodName,
            string relativeUrl,
            object request,
            Type requestType,
            Type responseType,
            bool isSecure,
            Dictionary<string, string> headers,
            CancellationToken ct,
            IProgress<float> progress)
        {
            if (this._inner == null)
            {
                return null;
            }
            // Calls the inner client's public Post rather than its PostInternal, passing every
            // argument through unchanged, including cancellation and progress.
            return await this._inner.Post(
                methodName,
                relativeUrl,
                request,
                requestType,
                responseType,
                isSecure,
                headers,
                ct,
                progress
            );
        }
    }
}
