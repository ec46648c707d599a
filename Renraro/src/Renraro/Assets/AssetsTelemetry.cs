using System;
using System.Diagnostics;
using System.Threading;

namespace Renraro.Assets;

/// <summary>
/// Event source for Renraro.Assets for use with OpenTelemetry. The event source's name is "Renraro.Assets".
/// </summary>
public static class AssetsTelemetry
{
    /// <summary>
    /// The name of the event source. This value must be used when setting up OpenTelemetry listeners.
    /// </summary>
    public const string SourceName = "Renraro.Assets";

    /// <summary>
    /// Activity source.
    /// </summary>
    public static readonly ActivitySource ActivitySource = new ActivitySource(SourceName);

    /// <summary>
    /// Starts a new instrumentation span.
    /// </summary>
    /// <param name="name">Span name.</param>
    /// <returns><see cref="TelemetrySpan"/> instance.</returns>
    public static TelemetrySpan StartSpan(string name)
    {
        // StartActivity returns null when no listener samples this source; TelemetrySpan accepts
        // that and then does nothing.
        return new TelemetrySpan(ActivitySource.StartActivity(name, ActivityKind.Internal));
    }

    public static void AddProcessTags(Activity activity)
    {
        if (activity == null)
        {
            return;
        }

        // Only worker thread counts are used; the completion port counts are discarded.
        ThreadPool.GetAvailableThreads(out int available, out _);
        ThreadPool.GetMinThreads(out int min, out _);
        ThreadPool.GetMaxThreads(out int max, out _);
        
        activity.SetTag("process.is_64bit", Environment.Is64BitProcess);
        activity.SetTag("host.processor_count", Environment.ProcessorCount);
        activity.SetTag("process.working_set_mb", toMegabytes(Environment.WorkingSet));
        activity.SetTag("process.gc_heap_mb", toMegabytes(GC.GetTotalMemory(false)));
        // Busy workers are the maximum minus the available count, e.g. a maximum of 32767 with
        // 32760 available gives 7.
        activity.SetTag("threadpool.busy_worker_threads", max - available);
        activity.SetTag("threadpool.min_worker_threads", min);
    }

    private static long toMegabytes(long bytes)
    {
        // Integer division rounds down, so anything under 1 MiB is reported as 0.
        return bytes / (1024 * 1024);
    }
    
    /// <summary>
    /// Span for automatic disposal.
    /// </summary>
    public sealed class TelemetrySpan : IDisposable
    {
        /// <summary>
        /// Activity instance associated with Span.
        /// </summary>
        public Activity Activity { get; }

        /// <summary>
        /// The starting CPU time is read only for a live activity, which avoids the cost of looking
        /// up the process when tracing is off.
        /// </summary>
        private readonly TimeSpan _processCpuTimeAtStart;
        
        internal TelemetrySpan(Activity activity)
        {
            Activity = activity;
            if (activity != null)
            {
                _processCpuTimeAtStart = getProcessCpuTime();
            }
        }

        /// <summary>
        /// Sets a span tag.
        /// </summary>
        /// <returns>Span instance.</returns>
        public TelemetrySpan SetTag(string key, object value)
        {
            Activity?.SetTag(key, value);
            return this;
        }

        /// <summary>
        /// Marks span as finished.
        /// </summary>
        public void Dispose()
        {
            if (Activity == null)
            {
                return;
            }
            
            // We need to compute the difference in CPU ticks. We could also just add process.TotalProcessorTime to the span,
            // but this shows what actually happened within the span (vs. the whole lifetime of the process).
            // Not to mention, this gives the total CPU across all cores, which is unlikely to be what we actually want and also not very human-friendly.
            Activity.SetTag("process.cpu_ms", (long)(getProcessCpuTime() - _processCpuTimeAtStart).TotalMilliseconds);
            // Sets the working set again at the end of the span, replacing any value tagged at the
            // start.
            Activity.SetTag("process.working_set_mb", toMegabytes(Environment.WorkingSet));
            Activity.Dispose();
        }

        private static TimeSpan getProcessCpuTime()
        {
            // The Process object holds a handle, so it is disposed straight after reading the CPU
            // time.
            using (var process = Process.GetCurrentProcess())
            {
                return process.TotalProcessorTime;
            }
        }
    }
}
