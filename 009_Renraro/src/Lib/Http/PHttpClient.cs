using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using Polly.Retry;
using Renraro.Lib.Utils;

namespace Renraro.Lib.Http
{
    /// <summary>
    /// Sends requests through one HttpClient. The retrying SendAsync repeats on network errors,
    /// timeouts and the status codes 408, 429 and 5xx.
    /// </summary>
    public class PHttpClient : IPHttpClient
    {
        private readonly HttpClient _httpClient;

        public PHttpClient(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public Task<HttpResponseMessage> SendAsync(HttpMethod httpMethod, Uri requestUri, Dictionary<string, string> headers = null, HttpContent content = null, CancellationToken cancellationToken = default)
        {
            return SendMessageAsync(httpMethod, requestUri, null, headers, content, cancellationToken);
        }

        public async Task<HttpResponseMessage> SendAsync(HttpMethod httpMethod, UriConnectionString requestUri, TimeSpan retryPolicyInterval, int retryCount = 3, RetryPolicy retryPolicy = RetryPolicy.Default, Dictionary<string, string> headers = null, string body = null, string contentType = null, Encoding encoding = null, CancellationToken cancellationToken = default)
        {
            // A request message can be sent only once, so every attempt builds its own content.
            Func<CancellationToken, ValueTask<HttpResponseMessage>> send = async token =>
                await SendAsync(httpMethod, requestUri.Uri, headers, body == null ? null : new StringContent(body, encoding ?? Encoding.UTF8, contentType), token).ConfigureAwait(false);

            if (retryPolicy == RetryPolicy.None || retryCount < 1)
                return await send(cancellationToken).ConfigureAwait(false);

            var pipeline = new ResiliencePipelineBuilder<HttpResponseMessage>()
                .AddRetry(new RetryStrategyOptions<HttpResponseMessage>
                {
                    MaxRetryAttempts = retryCount,
                    Delay = retryPolicyInterval,
                    BackoffType = retryPolicy == RetryPolicy.ExponentialInterval ? DelayBackoffType.Exponential : DelayBackoffType.Constant,
                    ShouldHandle = new PredicateBuilder<HttpResponseMessage>()
                        .Handle<HttpRequestException>()
                        .Handle<TaskCanceledException>(e => !cancellationToken.IsCancellationRequested)
                        .HandleResult(isTransientFailure)
                })
                .Build();

            return await pipeline.ExecuteAsync(send, cancellationToken).ConfigureAwait(false);
        }

        public Task<HttpResponseMessage> SendMessageAsync(HttpMethod httpMethod, Uri requestUri, AuthenticationHeaderValue authenticationHeaderValue, Dictionary<string, string> headers, HttpContent content, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(httpMethod, requestUri) { Content = content };
            if (authenticationHeaderValue != null)
                request.Headers.Authorization = authenticationHeaderValue;
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // Content headers such as Content-Type are refused by the request headers.
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return _httpClient.SendAsync(request, cancellationToken);
        }

        private static bool isTransientFailure(HttpResponseMessage response)
        {
            var statusCode = (int)response.StatusCode;
            return statusCode >= 500 || response.StatusCode == HttpStatusCode.RequestTimeout || statusCode == 429;
        }
    }
}
