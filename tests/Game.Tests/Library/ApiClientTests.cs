/*
 * Tests ApiClient's retry handling and DummyJsonApiClient's canned answers. CannedHttpClient
 * stands in for the network: it returns queued bodies in order and records each posted URL. Client
 * wires in a DefaultApplicationErrorHandler whose confirm callback records every ConfirmRetryArg
 * and always gives the same answer, so a test controls retries and can check what the handler was
 * asked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Api;
using GeneratedCommon.Serialization.Json;
using Xunit;
using AppException = GeneratedCommon.Api.ApplicationException;

namespace Game.Tests.Library
{
    public class ApiClientTests
    {
        /// <summary>Answers each post with the next canned body; nothing goes over the network.</summary>
        class CannedHttpClient : HttpClientBase
        {
            /// <summary>
            /// Bodies are handed out in the order given. Queue.Dequeue throws once the queue is
            /// empty, so a post beyond the supplied bodies fails the test.
            /// </summary>
            readonly Queue<byte[]> _answers;
            /// <summary>
            /// Each posted URL is kept in order, so a test can check the full address of, say, the
            /// third post.
            /// </summary>
            public readonly List<string> Urls = new List<string>();

            public CannedHttpClient(params byte[][] answers) : base(null) => _answers = new Queue<byte[]>(answers);

            /// <summary>
            /// Only posts are used by these tests, so GET is not supported.
            /// </summary>
            public override Task<byte[]> GetAsync(string url, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
                => throw new NotSupportedException();

            public override Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress)
            {
                Urls.Add(url);
                return Task.FromResult(_answers.Dequeue());
            }
        }

        /// <summary>
        /// Builds an error body with the handler's own Serialize, so the client reads it back as an
        /// ApplicationError rather than as a response.
        /// </summary>
        static byte[] Error(ApplicationErrorType type, string message)
        {
            var stream = new MemoryStream();
            DefaultApplicationErrorHandler.Serialize(new ApplicationError(type, message), JsonSerializerFactory.Instance, stream);
            return stream.ToArray();
        }

        static byte[] Body(string json) => Encoding.UTF8.GetBytes(json);

        /// <summary>
        /// The base address uses http. The error handler's callback records each retry question and
        /// answers it with the fixed retry value.
        /// </summary>
        static ApiClient Client(CannedHttpClient http, List<ConfirmRetryArg> asked, bool retry) =>
            new ApiClient("http://game.invalid/", http, JsonSerializerFactory.Instance)
            {
                ErrorHandler = new DefaultApplicationErrorHandler(JsonSerializerFactory.Instance, arg =>
                {
                    asked.Add(arg);
                    return Task.FromResult(retry);
                }),
            };

        /// <summary>
        /// The method name is what ConfirmRetryArg.MethodName reports and what DummyJsonApiClient
        /// looks answers up by. The request body is null.
        /// </summary>
        static Task<PingResponse> Ping(ApiClientBase client, string method = "Ping", bool isSecure = false)
            => client.Post<object, PingResponse>(method, "api/ping", null, isSecure, CancellationToken.None, null);

        [Fact]
        public async Task DummyJsonClientAnswersByMethodNameAndPassesOthersOn()
        {
            // Both entries share the key Ping. The test expects the later one to answer, and the
            // extra "list" member and the spacing not to get in the way of reading "value".
            var client = new DummyJsonApiClient(new[]
            {
                "{\"key\":\"Ping\",\"response\":{\"value\":\"old\"}}",
                "{\"key\":\"Ping\", \"response\": {\"value\": \"pong\", \"list\": [1, {\"a\": 2}]}\n}",
            });

            Assert.Equal("pong", (await Ping(client)).Value);
            // A method name with no entry gives null instead of an error.
            Assert.Null(await Ping(client, "Other"));
        }

        [Fact]
        public async Task ErrorBodyIsRetriedWhileTheHandlerAnswersTrue()
        {
            // Two Retry errors and then a good body: the call should succeed on the third post.
            var http = new CannedHttpClient(Error(ApplicationErrorType.Retry, "busy"), Error(ApplicationErrorType.Retry, "busy"), Body("{\"value\":\"pong\"}"));
            var asked = new List<ConfirmRetryArg>();
            var client = Client(http, asked, retry: true);
            // With IsSecure set and the call marked secure, the post goes to https, as
            // http.Urls[2] shows.
            client.IsSecure = true;

            Assert.Equal("pong", (await Ping(client, isSecure: true)).Value);

            // The handler is asked once per error body, with RetryCount counting up from 1.
            Assert.Equal(new[] { 1, 2 }, asked.Select(x => x.RetryCount));
            // ConfirmRetryArg.Url holds the relative path, while the posted URL is the full https
            // address.
            Assert.Equal(("Ping", "api/ping", "https://game.invalid/api/ping"), (asked[0].MethodName, asked[0].Url, http.Urls[2]));
            var error = Assert.IsType<AppException>(asked[0].Exception);
            // An error of type Retry counts as a timeout.
            Assert.Equal((ApplicationErrorType.Retry, "busy", true), (error.Type, error.Message, error.IsTimeout()));
        }

        [Fact]
        public async Task DeclinedRetryThrowsTheErrorFromTheBodyOrAMalformedResponse()
        {
            var http = new CannedHttpClient(Error(ApplicationErrorType.AppError, "bad"), Body("{\"value\": tru}"));
            var asked = new List<ConfirmRetryArg>();
            var client = Client(http, asked, retry: false);

            // When the handler declines, the error comes back wrapped in an AggregateException.
            // Flatten().InnerException reaches the ApplicationError decoded from the body.
            var appError = (await Assert.ThrowsAsync<AggregateException>(() => Ping(client))).Flatten().InnerException;
            Assert.Equal((ApplicationErrorType.AppError, "bad", false), (((AppException)appError).Type, appError.Message, appError.IsTimeout()));

            // The second call gets the unreadable body "tru", which surfaces as an
            // HttpClientException that names the field "value".
            var malformed = (await Assert.ThrowsAsync<AggregateException>(() => Ping(client))).Flatten().InnerException;
            Assert.Contains("keys: value", Assert.IsType<HttpClientException>(malformed).Message);
            // The handler was asked about the malformed body too, making two questions in all.
            Assert.Equal(2, asked.Count);
        }

        [Fact]
        public void TimeoutsAreTimeoutsRetryableNetworkFailuresAndRetryErrors()
        {
            Assert.True(new NetworkClientException("lost", canRetry: true).IsTimeout());
            Assert.False(new HttpClientException("refused", "url").IsTimeout());
            // An aggregate counts as a timeout when each of its inner exceptions does. One
            // AppError beside a TimeoutException makes it false.
            Assert.True(new AggregateException(new TimeoutException(), new AppException(ApplicationErrorType.Retry)).IsTimeout());
            Assert.False(new AggregateException(new TimeoutException(), new AppException(ApplicationErrorType.AppError)).IsTimeout());
        }
    }
}
