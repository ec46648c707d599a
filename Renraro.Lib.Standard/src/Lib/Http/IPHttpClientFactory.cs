/*
 * Extends the HttpClient factory so it also builds IPHttpClient instances, either from a
 * UriConnectionString or from a URI with options.
 */
using System;
using Renraro.Lib.Utils;

namespace Renraro.Lib.Http
{
    public interface IPHttpClientFactory : IHttpClientFactory
    {
        IPHttpClient CreateHttpClient(UriConnectionString connection);
        IPHttpClient CreateHttpClient(Uri uri, TimeSpan? requestTimeout = null, bool disableServerCertificateValidation = false);
    }
}
