using System;

namespace Renraro.Scheduling
{
  /// <summary>
  /// Lists the available kinds of jobs
  /// </summary>
  [Flags]
  public enum SchedulerTaskType
  {
    /// <summary>
    /// Nothing was specified
    /// </summary>
    None = 0,
    
    /// <summary>
    /// Jobs there are executed by users
    /// </summary>
    Scheduler = 1,
    
    /// <summary>
    /// Jobs that refreshes alot of internal caches
    /// </summary>
    Refresh = 2,

    /// <summary>
    /// Operations for flushing of log stuff from schedulers, threads and tasks. Each operation is listed as one LogId
    /// </summary>
    LogFlush = 4,
    
    /// <summary>
    /// Show everything
    /// </summary>
    AllTasks = 7
    
  }
}
