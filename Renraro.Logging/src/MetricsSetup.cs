/*
 * Configures a meter provider and builds it, so that metrics carry the shared telemetry resource
 * identity and are exported over OTLP. Views from settings are registered first, followed by the
 * view callback for the duration histograms. Next come the product's meters and the runtime
 * instrumentation. Last comes an HTTP/protobuf exporter, whose endpoint and optional headers come
 * from the current OpenTelemetry options.
 */
using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenTelemetry.Resources;

namespace Renraro.Logging
{
    public static class MetricsSetup
    {
        public static MeterProvider Configure(MeterProviderBuilder builder)
        {
            // metrics carry the same identity as traces (one ResourceBuilder = one source of truth)
            builder.SetResourceBuilder(TelemetryIdentity.CreateResourceBuilder(TelemetryIdentity.ServiceName).AddEnvironmentVariableDetector());

            foreach (var view in SettingsReader.ReadRenraroMetricViews())
            {
                builder.AddView(view.InstrumentName, view.Configuration);
            }
            builder.AddView(WaitTimeHistogram.GetView);

            builder.AddMeter(OpenTelemetryMetrics.MeterNames);
            
            builder.AddRuntimeInstrumentation();

            builder.AddOtlpExporter(o =>
            {
                // The metrics path is appended to the endpoint because an endpoint set explicitly
                // for HTTP export is used as given.
                o.Endpoint = new System.Uri(OpenTelemetryOptions.Current.OtlpEndpoint + "/v1/metrics");
                o.Protocol = OtlpExportProtocol.HttpProtobuf;
                // When no headers are configured, the exporter keeps its own header setting.
                if (!string.IsNullOrEmpty(OpenTelemetryOptions.Current.OtlpHeaders))
                {
                    o.Headers = OpenTelemetryOptions.Current.OtlpHeaders;
                }
            });

            return builder.Build();
        }
    }
}
