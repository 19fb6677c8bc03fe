/*
 * Sends a request object to an HTTP endpoint and turns the reply bytes back into a typed result.
 * ApiClient serializes the request, picks the plain or secure base URL, posts through
 * HttpClientBase and deserializes the reply. ApplicationErrorHandler is asked before deserializing
 * and again after a failed deserialize to turn an error body into an exception. ApiClientBase.Post
 * wraps that single attempt in a retry loop. The loop publishes each failure on ErrorRaised, asks
 * ErrorHandler whether to retry, and honours both the caller's token and the shared token replaced
 * by CancelAll.
 */
using GeneratedCommon.Serialization.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
    public class ApiClient : ApiClientBase
    {
        string _baseUrl;
        string _secureBaseUrl;
        HttpClientBase _client;
        ISerializerFactory _serializer;
        public bool IsSecure { get; set; }
        public string BaseUrl => _baseUrl;
        public void SetBaseUrl(string baseUrl) => SetBaseUrl(baseUrl, baseUrl.Replace("http:", "https:"));

        public void SetBaseUrl(string baseUrl, string secureBaseUrl)
        {
            _baseUrl = baseUrl;
            _secureBaseUrl = secureBaseUrl;
        }

        public ApiClient(string baseUrl, HttpClientBase client, ISerializerFactory serializer) : this(baseUrl, baseUrl.Replace("http:", "https:"), client, serializer)
        {
        }

        public ApiClient(string baseUrl, string secureBaseUrl, HttpClientBase client, ISerializerFactory serializer)
        {
            _baseUrl = baseUrl;
            _secureBaseUrl = secureBaseUrl;
            _client = client;
            _serializer = serializer;
        }

        /// <summary>
        /// The secure base URL is used only when both the client-wide IsSecure and the per-call
        /// isSecure are true; otherwise the plain base URL is used.
        /// </summary>
        protected override Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
        {
            // serialize
            var serialized = _serializer.SerializeToBytes(request);

            // resolve url
            var baseUrl = (IsSecure && isSecure)
                ? _secureBaseUrl
                : _baseUrl;
            // Plain concatenation: no separator is inserted, so the base URL or relativeUrl must
            // supply the slash.
            var url = baseUrl + relativeUrl;

            return PostOnce(responseType, ct, serialized, url, headers);
        }

        async Task<object> PostOnce(Type responseType, CancellationToken ct, byte[] serialized, string url, Dictionary<string, string> headers)
        {
            // A null serialization result is sent as the UTF-8 bytes of an empty JSON object.
            serialized = serialized ?? EmptyJsonObject;

            var resSerialized = await _client.PostAsync(url, serialized, headers, ct).ConfigureAwait(false);

            var response = DeserializeFromBytes(responseType, url, resSerialized);
            return response;
        }

        static readonly byte[] EmptyJsonObject = Encoding.UTF8.GetBytes("{}");

        /// <summary>
        /// Error handling runs in two stages. An error body recognised up front throws the
        /// handler's exception unwrapped. A deserialize failure records an exception and jumps to
        /// END, where the handler may replace it with a more specific one; the result is then
        /// thrown wrapped in AggregateException.
        /// </summary>
        object DeserializeFromBytes(Type responseType, string url, byte[] resSerialized)
        {
            Exception err = null;

            // handle before deserialize error
            if (ErrorHandler?.HasError(resSerialized) ?? false)
            {
                var e = ErrorHandler.ToException(resSerialized);
                throw e;
            }

            object response;
            try
            {
                response = _serializer.DeserializeFromBytes(resSerialized, responseType);
            }
            catch (JsonDeserializerException ex)
            {
                // Parse and missing-key failures become an HttpClientException carrying the raw
                // body text for diagnosis.
                err = ToHttpClientException(resSerialized, ex, url);
                goto END;
            }
            catch(KeyNotFoundException ex)
            {
                err = ToHttpClientException(resSerialized, ex, url);
                goto END;
            }
            catch (Exception ex)
            {
                err = ex;
                goto END;
            }
            return response;

            END:
            // handle error body
            if (ErrorHandler != null)
            {
                try
                {
                    var rc = ErrorHandler?.HasError(resSerialized) ?? false;
                    if (rc)
                    {
                        var e = ErrorHandler.ToException(resSerialized);
                        // A null from ToException keeps the earlier deserialize error rather than
                        // discarding it.
                        if (e != null) err = e;
                    }
                }
                catch (JsonDeserializerException)
                { }
                catch (Exception ex)
                {
                    err = ex;

                }
            }
            throw new AggregateException(err);
        }

        static Exception ToHttpClientException(byte[] resSerialized, KeyNotFoundException e, string url)
        {
            var json = Encoding.UTF8.GetString(resSerialized);
            return new HttpClientException(
                    $"Invalid Response.\nResponse Body:'{json}'",
                    url,
                    HttpClientExceptionType.Others,
                    e);
        }

        static Exception ToHttpClientException(byte[] resSerialized, JsonDeserializerException e, string url)
        {
            var json = Encoding.UTF8.GetString(resSerialized);
            var diagnostics = e.Diagnostics;
            if (diagnostics == null)
            {
                return new HttpClientException(
                        $"Invalid Response.\nResponse Body:'{json}'",
                        url,
                        HttpClientExceptionType.Others,
                        e);
            }
            else
            {
                var location = diagnostics.Location;
                // The span is the slice of the body between the diagnostic's Begin and End
                // offsets; Begin 10 and End 15 give the five characters at offsets 10 to 14.
                var span = json.Substring(diagnostics.Begin, diagnostics.End - diagnostics.Begin);
                // Key path is joined with slashes, so keys "data" then "items" read as
                // "data/items".
                var keys = string.Join("/", diagnostics.Keys.ToArray());
                return new HttpClientException(
                    $"row: {location.Row}, col: {location.Column}, span: {span}, keys: {keys}\n{json}",
                    url,
                    HttpClientExceptionType.Others,
                    e);
            }
        }
    }

    public abstract class ApiClientBase : IDisposable
    {
        /// <summary>
        /// Shared cancellation source for all calls; each Post captures its token once at the
        /// start, so CancelAll affects calls already running and later calls get the fresh source.
        /// </summary>
        CancellationTokenSource _cts = new CancellationTokenSource();
        Subject<ApiClientMessage> _ErrorRaised = new Subject<ApiClientMessage>();

        protected abstract Task<object> PostInternal(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress);

        public virtual void CancelAll()
        {
            _cts.Cancel();
            _cts = new CancellationTokenSource();
        }

        /// <summary>
        /// Retries are driven only by ErrorHandler: each failure is published on ErrorRaised, and
        /// the loop continues while ConfirmRetryAsync returns true. Without a handler the first
        /// failure is thrown wrapped in AggregateException.
        /// </summary>
        public async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq request, bool isSecure, CancellationToken ct, IProgress<float> progress)
        {
            // Headers are built once before the loop, so every retry of this call sends the same
            // GUID under RetryHashKey.
            var headers = GetHeaders();
            var globalToken = _cts.Token;

            object resObj = null;
            int retried = 0;
            while (true)
            {
                Exception err = null;
                try
                {
                    resObj = await PostInternal(methodName, relativeUrl, request, typeof(TReq), typeof(TRes), isSecure, headers, ct, progress);

                    // throw if globally cancelled
                    globalToken.ThrowIfCancellationRequested();

                    // throw user cancelled
                    ct.ThrowIfCancellationRequested();
                }
                catch (Exception ex)
                {
                    err = ex;

                    if (_ErrorRaised.HasObservers)
                    {
                        // In the failure message the exception is passed in the response slot.
                        _ErrorRaised.OnNext(new ApiClientMessage(methodName, relativeUrl, request, err));
                    }

                    if (ErrorHandler != null)
                    {
                        // if failure, confirm retry
                        var retry = await ErrorHandler.ConfirmRetryAsync(new ConfirmRetryArg(
                            exception: ex,
                            url: relativeUrl,
                            methodName: methodName,
                            retryCount: ++retried));
                        // cancel
                        if (!retry) throw new AggregateException(err);
                    }else
                    {
                        throw new AggregateException(err);
                    }
                    continue;
                }

                break;
            }
            // A null result yields default(TRes); otherwise a plain cast, which throws if the
            // deserialized type does not match.
            return resObj != null ? (TRes)resObj : default(TRes);
        }

        Dictionary<string, string> GetHeaders()
        {
            // With no RetryHashKey, PostInternal receives null headers.
            if(string.IsNullOrEmpty(RetryHashKey)) return null;

            var dict = new Dictionary<string, string>();
            dict.Add(RetryHashKey, Guid.NewGuid().ToString());
            return dict;
        }

        Task<TRes> FromException<TRes>(Exception ex)
        {
            var tcs = new TaskCompletionSource<TRes>();
            tcs.SetException(ex);
            return tcs.Task;
        }

        /// <summary>
        /// Calls PostInternal directly, skipping the retry loop, ErrorRaised notifications and
        /// retry header.
        /// </summary>
        internal Task<object> Post(string methodName, string relativeUrl, object request, Type requestType, Type responseType, bool isSecure, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress) => PostInternal(methodName, relativeUrl, request, requestType, responseType, isSecure, headers, ct, progress);
        public void Dispose()
        {
            _ErrorRaised.Dispose();
        }
        public IObservable<ApiClientMessage> ErrorRaised => _ErrorRaised;
        public ApplicationErrorHandler ErrorHandler { get; set; }

        public string RetryHashKey { get; set; }
    }

    /// <summary>
    /// Carries a call's method name, URL and request; ResponseContent holds the response, or the
    /// exception when raised from a failed attempt.
    /// </summary>
    public struct ApiClientMessage
    {
        public string MethodName { get; }
        public string Url { get; }
        public object RequestContent { get; }
        public object ResponseContent { get; }

        public ApiClientMessage(string methodName, string url, object requestContent, object responseContent)
        {
            MethodName = methodName;
            Url = url;
            RequestContent = requestContent;
            ResponseContent = responseContent;
        }
    }
}
