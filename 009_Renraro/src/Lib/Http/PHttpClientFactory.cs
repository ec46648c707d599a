using System;
using System.Collections.Generic;
using System.Net.Http;
using Renraro.Lib.Utils;

namespace Renraro.Lib.Http
{
    /// <summary>
    /// Creates HttpClient instances and IPHttpClient wrappers around them.
    /// </summary>
    public class PHttpClientFactory : IPHttpClientFactory
    {
        public static PHttpClientFactory Instance { get; } = new PHttpClientFactory();

        public HttpClient CreateClient(Uri uri, TimeSpan? requestTimeout = null, bool disableServerCertificateValidation = false, List<DelegatingHandler> handlers = null)
        {
            var clientHandler = new HttpClientHandler();
            if (disableServerCertificateValidation)
                clientHandler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;

            // The first handler in the list sees the request first.
            HttpMessageHandler handler = clientHandler;
            if (handlers != null)
            {
                for (var i = handlers.Count - 1; i >= 0; i--)
                {
                    handlers[i].InnerHandler = handler;
                    handler = handlers[i];
                }
            }

            var client = new HttpClient(handler) { BaseAddress = uri };
            if (requestTimeout.HasValue)
                client.Timeout = requestTimeout.Value;
            return client;
        }

        public IPHttpClient CreateHttpClient(UriConnectionString connection)
        {
            return CreateHttpClient(connection.Uri, connection.RequestTimeout, connection.DisableServerCertificateValidation);
        }

        public IPHttpClient CreateHttpClient(Uri uri, TimeSpan? requestTimeout = null, bool disableServerCertificateValidation = false)
        {
            return new PHttpClient(CreateClient(uri, requestTimeout, disableServerCertificateValidation));
        }
    }
}
