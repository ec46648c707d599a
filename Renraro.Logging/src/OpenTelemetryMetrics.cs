namespace Renraro.Logging
{
    public static class OpenTelemetryMetrics
    {
        /// <summary>Every product meter ("Renraro.Mail", ...); OpenTelemetry accepts the wildcard.</summary>
        public static readonly string[] MeterNames = { "Renraro.*" };
    }
}
