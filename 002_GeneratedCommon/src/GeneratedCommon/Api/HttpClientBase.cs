/*
 * Base for HTTP transports. Derived classes implement one GetAsync and one PostAsync that take a
 * URL, headers, a cancellation token and progress, and return the response body as bytes. Every
 * other overload forwards to those two with the missing arguments filled in. Derived classes read
 * their timeout settings from the shared Timeout field.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
    public abstract class HttpClientBase
    {
        /// <summary>
        /// Never null after construction, because the constructor substitutes a default.
        /// </summary>
        protected AdaptiveInterval Timeout;

        public abstract Task<byte[]> GetAsync(string url, Dictionary<string, string> headers, CancellationToken ct, IProgress<float> progress);

        public abstract Task<byte[]> PostAsync(
            string url,
            byte[] content,
            Dictionary<string, string> headers, 
            CancellationToken ct,
            IProgress<float> progress);

        protected HttpClientBase(AdaptiveInterval timeout)
        {
            // A null timeout is replaced by an AdaptiveInterval built from 10, 10 and 60 seconds.
            Timeout = timeout ?? new AdaptiveInterval(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// Shorter overloads pass CancellationToken.None for a missing token and null for missing
        /// headers and progress, so implementations of the abstract methods must accept those
        /// nulls.
        /// </summary>
        public Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string> headers, CancellationToken ct) => PostAsync(url, content, headers, ct, null);

        public Task<byte[]> PostAsync(string url, byte[] content, Dictionary<string, string> headers) => PostAsync(url, content, headers, CancellationToken.None, null);

        public Task<byte[]> PostAsync(string url, byte[] content, CancellationToken ct) => PostAsync(url, content, null, ct, null);

        public Task<byte[]> PostAsync(string url, byte[] content) => PostAsync(url, content, null, CancellationToken.None, null);

        /// <summary>
        /// String content is encoded as UTF-8 before it reaches the byte[] overload, so "é" is sent
        /// as two bytes.
        /// </summary>
        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string> headers , CancellationToken ct, IProgress<float> progress) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, ct, progress);

        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string> headers, CancellationToken ct) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, ct, null);

        public Task<byte[]> PostAsync(string url, string content, Dictionary<string, string> headers) => PostAsync(url, Encoding.UTF8.GetBytes(content), headers, CancellationToken.None, null);

        public Task<byte[]> PostAsync(string url, string content, CancellationToken ct) => PostAsync(url, Encoding.UTF8.GetBytes(content), null, ct, null);

        public Task<byte[]> PostAsync(string url, string content) => PostAsync(url, Encoding.UTF8.GetBytes(content), null, CancellationToken.None, null);

        /// <summary>
        /// The GET overloads fill in the same defaults as the POST ones.
        /// </summary>
        public Task<byte[]> GetAsync(string url, Dictionary<string, string> headers, CancellationToken ct) => GetAsync(url, headers, ct, null);

        public Task<byte[]> GetAsync(string url, Dictionary<string, string> headers) => GetAsync(url, headers, CancellationToken.None, null);

        public Task<byte[]> GetAsync(string url, CancellationToken ct) => GetAsync(url, null, ct, null);

        public Task<byte[]> GetAsync(string url) => GetAsync(url, null, CancellationToken.None, null);

        /// <summary>
        /// Private wrapper around StreamExtensions.CopyTo.
        /// </summary>
        static void Copy(Stream source, Stream destination) => StreamExtensions.CopyTo(source, destination);
    }
}
