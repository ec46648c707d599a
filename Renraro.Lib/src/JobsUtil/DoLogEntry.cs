/*
 * Callback shape pairing a log entry with its level, used by IJobLogProxy.OnLogEntry.
 */
using Renraro.Jobs;

namespace Renraro.JobsUtil
{
    public delegate void DoLogEntry(JobLogEntry jobLogEntry, LogLevel logLevel);
}
