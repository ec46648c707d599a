/*
 * Builds the tracing pipeline. Spans from the auto-instrumentation source and from outgoing HTTP
 * client calls get the shared resource identity, pass through the identity processor and are
 * exported over OTLP HTTP/protobuf. IsOtlpExportRequest serves as the HTTP filter, and it reads
 * OpenTelemetryOptions.Current on each request.
 */
using System;
using OpenTelemetry.Exporter;
using OpenTelemetry.Instrumentation.Http;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;

namespace Renraro.Logging
{
    public static class TracingSetup
    {
        public const string MailSourceName = "Renraro.Mail";

        /// <summary>
        /// The trace and metrics setups build separate providers but share the same resource
        /// identity and endpoint configuration.
        /// </summary>
        public static TracerProvider Configure(TracerProviderBuilder builder)
        {
            builder
                .AddSource(OpenTelemetryAutoInstrumentation.SourceName)
                .SetResourceBuilder(TelemetryIdentity.CreateResourceBuilder(TelemetryIdentity.ServiceName).AddEnvironmentVariableDetector())
                .AddProcessor(new TelemetryIdentityProcessor())
                .AddHttpClientInstrumentation(o =>
                {
                    // don't trace the exporter's own traffic, or every exported span
                    // would add another span downstream
                    o.FilterHttpWebRequest = request => !IsOtlpExportRequest(request?.RequestUri, OpenTelemetryOptions.Current.OtlpEndpoint);
                })
                .AddOtlpExporter(o =>
                {
                    o.Endpoint = new Uri(OpenTelemetryOptions.Current.OtlpEndpoint + "/v1/traces");
                    o.Protocol = OtlpExportProtocol.HttpProtobuf;
                    
                    // Headers are set only when configured, so the exporter keeps its defaults
                    // otherwise.
                    if (!string.IsNullOrEmpty(OpenTelemetryOptions.Current.OtlpHeaders))
                    {
                        o.Headers = OpenTelemetryOptions.Current.OtlpHeaders;
                    }
                });

            return builder.Build();
        }

        public static bool IsOtlpExportRequest(Uri requestUri, string otlpEndpoint)
        {
            // A null URI, or an empty or non-absolute endpoint, counts as "not an export request",
            // so the request is still traced.
            if (requestUri == null || string.IsNullOrEmpty(otlpEndpoint) || !Uri.TryCreate(otlpEndpoint, UriKind.Absolute, out Uri endpoint))
            {
                return false;
            }

            return Uri.Compare(requestUri, endpoint, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0
                && requestUri.AbsolutePath.StartsWith(endpoint.AbsolutePath.TrimEnd('/') + "/v1/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
