/*
 * Adds a cookie store to the HTTP base, creating an empty CookieContainer when none is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace GeneratedCommon.Api
{
    public abstract class HttpCookieContainerClientBase : HttpClientBase
    {
        protected HttpCookieContainerClientBase(AdaptiveInterval timeout, CookieContainer cookieContainer) : base(timeout)
        {
            CookieContainer = cookieContainer ?? new CookieContainer();
        }

        protected CookieContainer CookieContainer { get; }

        protected void SetCookies(string url, string cookieString) => CookieContainer.SetCookies(GetContainerUri(url), cookieString);

        protected IEnumerable<Cookie> GetCookies(string url) => CookieContainer.GetCookies(GetContainerUri(url)).Cast<Cookie>();

        /// <summary>
        /// Reduces a URL to its scheme, host and port, dropping path and query, so cookies are set
        /// and read per origin. new Uri throws UriFormatException for a relative or malformed URL.
        /// </summary>
        private Uri GetContainerUri(string url)
        {
            var u = new Uri(url);
            return new Uri(u.GetLeftPart(UriPartial.Authority));
        }
    }
}
