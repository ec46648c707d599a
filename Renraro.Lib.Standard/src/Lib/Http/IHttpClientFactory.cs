/*
 * Creates an HttpClient for a URI with an optional timeout, a certificate-check bypass and extra
 * delegating handlers.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Renraro.Lib.Http
{
    public interface IHttpClientFactory
    {
        HttpClient CreateClient(Uri uri, TimeSpan? requestTimeout = null, bool disableServerCertificateValidation = false, List<DelegatingHandler> handlers = null);
    }
}
