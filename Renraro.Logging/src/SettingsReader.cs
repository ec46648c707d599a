/*
 * Lazily yields one pair per appSettings key that starts with the view prefix in any letter case,
 * in AppSettings order. The instrument name is the rest of the key as written, so
 * "OpenTelemetry:View:http.duration" gives "http.duration".
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using OpenTelemetry.Metrics;

namespace Renraro.Logging
{
    public static class SettingsReader
    {
        private const string ViewPrefix = "OpenTelemetry:View:";

        /// <summary>
        /// Metric views from appSettings: key <c>OpenTelemetry:View:&lt;instrument name&gt;</c>, value
        /// either "drop" or the histogram bucket boundaries, e.g. "0.1,0.5,1,5".
        /// </summary>
        public static IEnumerable<(string InstrumentName, MetricStreamConfiguration Configuration)> ReadRenraroMetricViews()
        {
            var settings = ConfigurationManager.AppSettings;
            foreach (string key in settings.AllKeys.Where(k => k.StartsWith(ViewPrefix, StringComparison.OrdinalIgnoreCase)))
            {
                string value = settings[key].Trim();
                // Anything but "drop" is read as comma-separated invariant-culture doubles with
                // empty pieces skipped, so " 0.5,,1 " gives {0.5, 1}. A piece that isn't a number
                // throws FormatException while the caller enumerates.
                MetricStreamConfiguration configuration = string.Equals(value, "drop", StringComparison.OrdinalIgnoreCase)
                    ? MetricStreamConfiguration.Drop
                    : new ExplicitBucketHistogramConfiguration
                    {
                        Boundaries = value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(b => double.Parse(b, CultureInfo.InvariantCulture)).ToArray()
                    };
                yield return (key.Substring(ViewPrefix.Length), configuration);
            }
        }
    }
}
