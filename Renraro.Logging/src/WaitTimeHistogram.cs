using System.Diagnostics.Metrics;
using OpenTelemetry.Metrics;

namespace Renraro.Logging
{
    /// <summary>
    /// Creates second-based duration histograms and supplies explicit bucket boundaries,
    /// from 5 milliseconds to one hour, for the Renraro duration histograms instead of
    /// OpenTelemetry's generic defaults.
    /// </summary>
    public static class WaitTimeHistogram
    {
        /// <summary>
        /// Seconds, rising from 5 ms to one hour; values above 3600 fall into the overflow bucket.
        /// </summary>
        internal static readonly double[] _bucketBoundariesInSeconds =
        {
            0.005,
            0.01,
            0.025,
            0.05,
            0.1,
            0.25,
            0.5,
            1,
            2.5,
            5,
            10,
            30,
            60,
            120,
            300,
            600,
            1800,
            3600
        };

        private const string NameSuffix = ".wait.duration";
        private const string DurationNameSuffix = ".duration";

        /// <summary>
        /// The unit is always "s", which GetView relies on to pick these buckets.
        /// </summary>
        public static Histogram<double> Create(Meter meter, string name, string description) =>
            meter.CreateHistogram<double>(name, unit: "s", description);

        /// <summary>
        /// Matches any second-based double histogram whose name ends in ".duration" from a meter
        /// named "Renraro.*"; null leaves other instruments on the default aggregation.
        /// </summary>
        internal static MetricStreamConfiguration GetView(Instrument instrument)
        {
            return instrument is Histogram<double>
                && instrument.Unit == "s"
                && instrument.Name.EndsWith(DurationNameSuffix, System.StringComparison.Ordinal)
                && instrument.Meter.Name.StartsWith("Renraro.", System.StringComparison.Ordinal)
                ? new ExplicitBucketHistogramConfiguration { Boundaries = _bucketBoundariesInSeconds }
                : null;
        }
    }
}
