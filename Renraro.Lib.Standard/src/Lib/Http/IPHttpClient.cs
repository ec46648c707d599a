/*
 * An asynchronous HTTP sending contract with three entry points: a plain send with optional
 * headers and content, a send with a retry policy, interval and count, and a send with an explicit
 * Authorization header.
 */
using Renraro.Lib.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Lib.Http
{
    public interface IPHttpClient
    {
        Task<HttpResponseMessage> SendAsync(HttpMethod httpMethod, Uri requestUri, Dictionary<string, string> headers = null, HttpContent content = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// This retry overload takes a string body with its content type and encoding rather than
        /// an HttpContent; retryCount defaults to 3 and retryPolicy to Default.
        /// </summary>
        Task<HttpResponseMessage> SendAsync(HttpMethod httpMethod, UriConnectionString requestUri, TimeSpan retryPolicyInterval, int retryCount = 3, RetryPolicy retryPolicy = RetryPolicy.Default, Dictionary<string, string> headers = null, string body = null, string contentType = null, Encoding encoding = null, CancellationToken cancellationToken = default);

        Task<HttpResponseMessage> SendMessageAsync(HttpMethod httpMethod, Uri requestUri, AuthenticationHeaderValue authenticationHeaderValue, Dictionary<string, string> headers, HttpContent content, CancellationToken cancellationToken);
    }
}
