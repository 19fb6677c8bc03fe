/*
 * Sends GET and POST requests through HttpWebRequest and returns the response body as bytes,
 * decompressing gzip. Each public method builds a request with CreateRequest, ties cancellation to
 * Abort, and awaits SendAsBytesAsync. SendAsBytesAsync applies the shared adaptive Timeout, runs
 * the request through SendAsync and requires status 200. Any failure goes to HandleException,
 * which always throws: a received error status becomes UnexpectedConnection, and other web
 * failures become OutOfSignalArea and call Timeout.Increment. Any response that reaches
 * SendAsBytesAsync calls Timeout.Reset, and a cancelled token surfaces as
 * OperationCanceledException instead.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Collections.Generic;
using GeneratedCommon.Serialization;
using System.Threading.Tasks;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace GeneratedCommon.Api
{
    public class WebRequestHttpClient : HttpCookieContainerClientBase
    {
        private readonly WebProxy Proxy;

        public WebRequestHttpClient(AdaptiveInterval timeout = null, string proxy = null, CookieContainer cookieContainer = null)
            : base(timeout: timeout, cookieContainer: cookieContainer)
        {
            // The proxy is set only for a non-empty address; otherwise requests keep the default
            // proxy.
            if (!string.IsNullOrEmpty(proxy))
                this.Proxy = new WebProxy(proxy);
        }

        public override async Task<byte[]> GetAsync(
            string url,
            Dictionary<string, string> headers,
            CancellationToken ct,
            IProgress<float> progress)
        {
            var req = CreateRequest(url, headers);
            req.Method = "GET";
            byte[] res = null;
            try
            {
                // Cancelling aborts the request, which makes the pending call fail; the catch then
                // throws OperationCanceledException before HandleException can classify the
                // failure.
                using (ct.Register(() => req.Abort()))
                {
                    res = await this.SendAsBytesAsync(req).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                ct.ThrowIfCancellationRequested();
                // HandleException always throws, so res is returned only after a successful send.
                HandleException(ex, url);
            }
            return res;
        }

        public override async Task<byte[]> PostAsync(
            string url,
            byte[] content,
            Dictionary<string, string> headers,
            CancellationToken ct,
            IProgress<float> progress)
        {
            var req = CreateRequest(url, headers);
            req.Method = "POST";
            // A null body is sent as zero bytes.
            if (content == null)
                content = new byte[0];

            byte[] res = null;
            try
            {
                using (ct.Register(() => req.Abort()))
                {
                    // The body is written synchronously before the response is awaited, and the
                    // abort registration already covers this write.
                    using (var stream = req.GetRequestStream())
                    {
                        stream.Write(content, 0, content.Length);
                    }

                    res = await SendAsBytesAsync(req).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                ct.ThrowIfCancellationRequested();
                HandleException(ex, url);
            }

            return res;
        }

        private HttpWebRequest CreateRequest(string url, Dictionary<string, string> headers)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            if (this.Proxy != null) req.Proxy = this.Proxy;
            req.CookieContainer = CookieContainer;

            string contentType;
            // Content-Type defaults to application/json. An exact-key match is read first, then
            // the loop lets any case-insensitive Content-Type key override it, because
            // HttpWebRequest takes that header only through ContentType.
            req.ContentType = (headers != null && headers.TryGetValue("Content-Type", out contentType))
                ? contentType
                : "application/json";

            if (headers != null)
            {
                foreach (var item in headers)
                {
                    if (string.Equals(item.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                    {
                        req.ContentType = item.Value;
                        continue;
                    }
                    req.Headers[item.Key] = item.Value;
                }
            }
            return req;
        }

        /// <summary>
        /// Hook called with the decoded body after each successful send, before it is returned to
        /// the caller.
        /// </summary>
        protected virtual void OnResponse(byte[] response)
        {
        }

        private static byte[] GetBytes(HttpWebResponse res)
        {
            // The body is decompressed only when Content-Encoding is exactly gzip; any other
            // value, such as deflate, is read raw.
            return GetBytes(res.GetResponseStream(), res.ContentEncoding == "gzip");
        }

        private static byte[] GetBytes(Stream source, bool gzip)
        {
            if (gzip) source = new GZipStream(source, CompressionMode.Decompress);
            return source.ReadToEnd();
        }

        private async Task<byte[]> SendAsBytesAsync(WebRequest req)
        {
            byte[] res = null;
            // The timeout must be set here, before SendAsync reads req.Timeout for its watchdog.
            req.Timeout = (int)this.Timeout.Current.TotalMilliseconds;
            using (var resObj = (HttpWebResponse)await SendAsync(req).ConfigureAwait(false))
            {
                // Any response received resets the adaptive timeout, even before its status is
                // checked.
                this.Timeout.Reset();

                // Statuses that HttpWebRequest returns without throwing, such as 201 or 204, are
                // rejected here, and the caller's catch passes this exception on to
                // HandleException.
                if (resObj.StatusCode != HttpStatusCode.OK)
                    throw new HttpClientException(
                        string.Format("想定外の通信エラー status: {0}", resObj.StatusCode),
                        req.RequestUri.AbsoluteUri,
                        HttpClientExceptionType.UnexpectedConnection);

                res = GetBytes(resObj);
            }

            OnResponse(res);
            return res;
        }

        private void HandleException(Exception ex, string url)
        {
            // A NetworkClientException, and any exception that is not a WebException, is rethrown
            // wrapped in AggregateException.
            if (ex is NetworkClientException)
            {
                throw new AggregateException(ex);
            }
            var webEx = ex as WebException;
            if (webEx == null)
            {
                throw new AggregateException(ex);
            }

            // A server error status such as 404 or 500 arrives as a ProtocolError, and the
            // response is disposed once its status has been read into the message.
            if (webEx != null
                && webEx.Status == WebExceptionStatus.ProtocolError
                && webEx.Response is HttpWebResponse)
            {
                using (var r = (HttpWebResponse)webEx.Response)
                {
                    throw new HttpClientException(
                        string.Format("想定外の通信エラー status: {0}", r.StatusCode),
                        url,
                        HttpClientExceptionType.UnexpectedConnection,
                        ex,
                        false);
                }
            }

            // Every other web failure, such as a timeout abort, a refused connection or a failed
            // name lookup, is reported as out of signal and advances the adaptive timeout.
            this.Timeout.Increment();
            throw new HttpClientException(
                "電波が届かない環境にいます。電波状況を確認してください。",
                url,
                HttpClientExceptionType.OutOfSignalArea,
                ex,
                true);
        }

        private Task<WebResponse> SendAsync(WebRequest req)
        {
            // Bridges the Begin/End response pattern to a Task, so errors from EndGetResponse,
            // including error statuses and aborts, fault the task instead of being thrown here.
            var tcs = new TaskCompletionSource<WebResponse>();

            // 非同期で通信リクエスト送信開始
            var pending = req.BeginGetResponse(
                ar =>
                {
                    try
                    {
                        var resObject = (HttpWebResponse)req.EndGetResponse(ar);
                        tcs.TrySetResult(resObject);
                    }
                    catch (Exception ex)
                    {
                        tcs.TrySetException(ex);
                    }
                },
                null
            );
            // Asynchronous requests ignore req.Timeout on their own, so this one-shot wait aborts
            // the request if it has not completed within that many milliseconds.
            ThreadPool.RegisterWaitForSingleObject(
                pending.AsyncWaitHandle,
                (state, timedOut) => { if (timedOut) req.Abort(); },
                null,
                req.Timeout,
                true);
            return tcs.Task;
        }
    }
}
