/*
 * Runs posts through an ApiClientBase while publishing a Requesting message before each call and a
 * Responded message after it. When asked, it serializes calls through a semaphore that may be
 * shared with other instances; by default the semaphore has one slot. A response implementing
 * IBaseUrlResponse with a non-null BaseUrl redirects later calls on an ApiClient to that URL.
 */
using System;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Common;

namespace GeneratedCommon.Api
{
    public class ApiCore
    {
        public readonly ApiClientBase Client;
        public readonly Subject<ApiClientMessage> Requesting = new Subject<ApiClientMessage>();
        public readonly Subject<ApiClientMessage> Responded = new Subject<ApiClientMessage>();
        readonly bool _usesAsyncEvent;
        readonly SemaphoreSlim _lock;

        /// <summary>
        /// A null semaphore is replaced by a private one-slot semaphore, so exclusive calls then
        /// exclude only each other within this instance.
        /// </summary>
        public ApiCore(ApiClientBase client, SemaphoreSlim semaphoreSlim, bool usesAsyncEvent)
        {
            Client = client;
            _lock = semaphoreSlim ?? new SemaphoreSlim(1);
            _usesAsyncEvent = usesAsyncEvent;
        }

        void UpdateBaseUrl(object res)
        {
            if (Client is ApiClient apiClient)
            {
                if (res is IBaseUrlResponse u)
                {
                    if (u.BaseUrl != null)
                    {
                        apiClient.SetBaseUrl(u.BaseUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Requesting fires before the lock is awaited. Responded fires in finally whenever it has
        /// observers, even on failure or cancellation, with a null response when the call did not
        /// finish.
        /// </summary>
        public async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, bool isExclusive, CancellationToken ct)
        {
            TRes res = default(TRes);
            bool isConnected = false;
            bool lockTaken = false;
            try
            {
                // notify start
                Task requesting = null;
                if (Requesting.HasObservers)
                {
                    var message = new ApiClientMessage(methodName, relativeUrl, arg, null);
                    if (_usesAsyncEvent)
                        requesting = Task.Run(() => Requesting.OnNext(message));
                    else
                        Requesting.OnNext(message);
                }

                if (isExclusive)
                {
                    // If the wait is cancelled, lockTaken stays false and finally does not release
                    // a slot this call never acquired.
                    await _lock.WaitAsync(ct);
                    lockTaken = true;
                }

                // request
                res = (await PostClientAsync<TReq, TRes>(methodName, relativeUrl, arg, isSecure, false, requesting, ct)).Result;
                // The new base URL also resets the secure URL to its "https:" form via the
                // one-argument SetBaseUrl.
                UpdateBaseUrl(res);

                // flag true
                isConnected = true;

                // ensure notify
                requesting = null;
            }
            finally
            {
                // notify end
                if (Responded.HasObservers)
                {
                    object o = isConnected ? (object)res : null;
                    var message = new ApiClientMessage(methodName, relativeUrl, arg, o);
                    Responded.OnNext(message);
                }

                // The release runs only when this call took the slot.
                if (lockTaken)
                    _lock.Release();
            }

            return res;
        }


        async Task<Task<TRes>> PostClientAsync<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, bool isExclusive, Task requesting, CancellationToken ct)
        {
            // Moves the rest of the call onto the thread pool before the cancellation check and
            // the post.
            await Task.Run(CommonDelegates.Empty).ConfigureAwait(false);
            ct.ThrowIfCancellationRequested();

            if (isExclusive)
            {
                await _lock.WaitAsync(ct);
            }

            var req = Client.Post<TReq, TRes>(methodName, relativeUrl, arg, isSecure, ct, null);

            if(requesting == null)
            {
                await req.ConfigureAwait(false);
            }
            else
            {
                // Waits for the Requesting observers too, so they finish before the response is
                // returned.
                await Task.WhenAll(requesting, req).ConfigureAwait(false);
            }
            return req;
        }

        public void Dispose()
        {
            Requesting.Dispose();
            Responded.Dispose();
            Client.Dispose();
        }
    }
}
