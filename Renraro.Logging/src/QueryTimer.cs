using System;

namespace Renraro.Logging
{
    /// <summary>
    /// Durations measured while running one query, logged as split times by
    /// <see cref="TimedOperation{TContext}.Split(QueryTimer)"/>.
    /// </summary>
    public class QueryTimer
    {
        public TimeSpan? Total { get; set; }
        public TimeSpan? SqlTime { get; set; }
        public TimeSpan? RemoteTime { get; set; }
        public TimeSpan? FillTime { get; set; }
        public TimeSpan? AcceptChangesTime { get; set; }
        public TimeSpan? FeatureConfigTime { get; set; }
        public TimeSpan? FeatureViewOrderTime { get; set; }
    }
}
