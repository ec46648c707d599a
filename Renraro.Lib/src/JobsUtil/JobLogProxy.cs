/*
 * Gathers job log entries from several sources into one buffer and forwards each entry to
 * OnLogEntry subscribers. The buffer keeps only entries at or above MasterLogLevel, while
 * subscribers get every entry together with the current level. GetCloneOfAllLogEntries drains the
 * buffer and ReenterLogEntries puts entries back, both under the same lock as logging.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renraro.JobsUtil
{
  public class JobLogProxy
    : IJobLogProxy
  {
    private readonly object locker = new object();
    private Renraro.Jobs.LogLevel masterLogLevel = Renraro.Jobs.LogLevel.Info;
    private List<Renraro.Jobs.JobLogEntry> internalLogEntries = new List<Renraro.Jobs.JobLogEntry>();

    public event DoLogEntry OnLogEntry;

    public Renraro.Jobs.LogLevel MasterLogLevel
    {
      get
      {
        lock (locker)
        {
          return masterLogLevel;
        }
      }
      set
      {
        lock (locker)
        {
          if (value != masterLogLevel)
            masterLogLevel = value;
        }
      }
    }

    /// <summary>
    /// Subscribers are invoked while the lock is held, so calls are serialized and they see entries
    /// in the order they are buffered. An entry below the master level is not stored but is still
    /// raised to subscribers.
    /// </summary>
    public void doLog(Renraro.Jobs.JobLogEntry entry)
    {
      lock (locker)
      {
        if (entry.LogLevel >= masterLogLevel)
          internalLogEntries.Add(entry.CloneJobLogEntry());

        if (OnLogEntry != null)
          OnLogEntry(entry, masterLogLevel);
      }
    }

    /// <summary>
    /// Each LogFrom method, and Log, differs only in which JobLogEntry factory builds the entry
    /// before doLog.
    /// </summary>
    public void LogFromMainTask(Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForMainTask(logLevel, logMessageKind, message, details));
    }

    public void LogFromWorkerTask(int jobId, Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForWorkerTask(jobId, logLevel, logMessageKind, message, details));
    }

    public void LogFromMaintenanceTask(Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForMaintenanceTask(logLevel, logMessageKind, message, details));
    }

    public void LogFromBinaryManager(Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForBinaryManager(logLevel, logMessageKind, message, details));
    }

    public void LogFromDownloadTask(int jobId, Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForDownloadTask(jobId, logLevel, logMessageKind, message, details));
    }

    public void LogFromUploadTask(int jobId, Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForUploadTask(jobId, logLevel, logMessageKind, message, details));
    }

    public void LogFromClientMaintenance(Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.CreateEntryForClientMaintenace(logLevel, logMessageKind, message, details));
    }

    public void Log(Renraro.Jobs.LogLevel logLevel, Renraro.Jobs.LogMessageKind logMessageKind, string message, string details)
    {
      doLog(Renraro.Jobs.JobLogEntry.Create(logLevel, logMessageKind, message, details));
    }

    /// <summary>
    /// Each buffered entry is handed out once and the buffer is left empty, so a second call
    /// straight after returns an empty list.
    /// </summary>
    public List<Renraro.Jobs.JobLogEntry> GetCloneOfAllLogEntries()
    {
      List<Renraro.Jobs.JobLogEntry> entries = new List<Renraro.Jobs.JobLogEntry>();
      lock (locker)
      {
        entries.AddRange(internalLogEntries.Select(x => x.CloneJobLogEntry()));
        internalLogEntries.Clear();
      }

      return entries;
    }

    /// <summary>
    /// Entries are appended after anything logged since the last drain, and the caller's list is
    /// emptied. The master level is not checked again here.
    /// </summary>
    public void ReenterLogEntries(List<Renraro.Jobs.JobLogEntry> logEntriesToReenter)
    {
      lock (locker)
      {
        internalLogEntries.AddRange(logEntriesToReenter.Select(x => x.CloneJobLogEntry()));
        logEntriesToReenter.Clear();
      }
    }
  }
}
