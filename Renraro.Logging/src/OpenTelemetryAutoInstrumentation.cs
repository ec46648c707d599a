namespace Renraro.Logging
{
    public static class OpenTelemetryAutoInstrumentation
    {
        /// <summary>Every product activity source ("Renraro.Mail", "Renraro.Assets", ...).</summary>
        public const string SourceName = "Renraro.*";
    }
}
