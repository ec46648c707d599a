using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Renraro.Logging
{
    /// <summary>
    /// OpenTelemetry settings read from the appSettings keys <c>OpenTelemetry:ServiceName</c>,
    /// <c>OpenTelemetry:OtlpEndpoint</c>, <c>OpenTelemetry:OtlpHeaders</c> and
    /// <c>OpenTelemetry:ResourceAttributes</c> ("key=value,key=value").
    /// </summary>
    public class OpenTelemetryOptions
    {
        public static OpenTelemetryOptions Current { get; } = new OpenTelemetryOptions();

        private OpenTelemetryOptions()
        {
            var settings = ConfigurationManager.AppSettings;
            ServiceName = settings["OpenTelemetry:ServiceName"];
            OtlpEndpoint = (settings["OpenTelemetry:OtlpEndpoint"] ?? "http://localhost:4318").TrimEnd('/');
            OtlpHeaders = settings["OpenTelemetry:OtlpHeaders"];
            ResourceAttributeOverrides = (settings["OpenTelemetry:ResourceAttributes"] ?? "")
                .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim().Length > 0)
                .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim());
        }

        /// <summary>Null unless configured; then <see cref="TelemetryIdentity.ServiceName"/> falls back.</summary>
        public string ServiceName { get; }

        /// <summary>OTLP/HTTP base address without a trailing slash; "/v1/traces" etc. are appended.</summary>
        public string OtlpEndpoint { get; }

        /// <summary>Exporter headers in the OTLP form "key=value,key=value".</summary>
        public string OtlpHeaders { get; }

        public IReadOnlyDictionary<string, string> ResourceAttributeOverrides { get; }
    }
}
