/*
 * Replaces individual API methods with delegates: PostInternal looks the method name up in a
 * dictionary and awaits the registered delegate with the request and both types, falling back to
 * base.PostInternal for any name without one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
    public class DummyApiClient : RecursiveApiClient
    {
        /// <summary>
        /// Keyed by method name only; the URL plays no part in the lookup.
        /// </summary>
        Dictionary<string, DummyLogin> _dummyLogic = new Dictionary<string, DummyLogin>();

        public DummyApiClient(ApiClientBase inner = null) : base(inner)
        {
        }

        protected override async Task<object> PostInternal(string methodName, string url, object request, Type requestType,
            Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct,
            IProgress<float> progress)
        {
            if (_dummyLogic.TryGetValue(methodName, out var dummyLogic))
                return await dummyLogic(request, requestType, responseType);

            return await base.PostInternal(methodName, url, request, requestType, responseType, isSecure, headers,
                ct, progress);
        }

        public void AddDummyLogic(string methodName, DummyLogin logic)
        {
            // Indexer assignment, so registering a name again replaces its earlier delegate.
            _dummyLogic[methodName] = logic;
        }

        public bool HasDummyLogin(string methodName) => _dummyLogic.ContainsKey(methodName);
    }
}
