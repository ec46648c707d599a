/*
 * Gathers job log entries from several sources: each Log method takes a level, message kind,
 * message and details, and entries also arrive through doLog and ReenterLogEntries. OnLogEntry is
 * typed by DoLogEntry, so subscribers get an entry together with its level, and MasterLogLevel
 * holds a settable level.
 */
using System.Collections.Generic;
using Renraro.Jobs;

namespace Renraro.JobsUtil
{
    public interface IJobLogProxy
    {
        LogLevel MasterLogLevel { get; set; }

        event DoLogEntry OnLogEntry;

        void doLog(JobLogEntry entry);

        List<JobLogEntry> GetCloneOfAllLogEntries();

        void Log(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromBinaryManager(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromClientMaintenance(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        /// <summary>
        /// Download, upload and worker methods alone take a job id before the level.
        /// </summary>
        void LogFromDownloadTask(int jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromMainTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromMaintenanceTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromUploadTask(int jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);
        void LogFromWorkerTask(int jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);

        void ReenterLogEntries(List<JobLogEntry> logEntriesToReenter);
    }
}
