using System;
namespace Renraro.Scheduling
{
  /// <summary>
  /// Lists the available settings that are global against all tasks
  /// </summary>
  public enum TaskGlobalSettingType
  {
    /// <summary>
    /// Setting was not specified
    /// </summary>
    None = 0,

    /// <summary>
    /// Setting that controls the "Master log level". That is the most detailed entries in the log that is the lowest value that gets logged. I.e. if you only need the most important entries you should use a higher value.
    /// <para>The Enum is shared between Tasks and Log. All non-system log operations are always logged, no matter the setting</para>
    /// </summary>
    Log_MasterLogLevel,

    /// <summary>
    /// Setting that controls the time between log flushing from Schedulers, Tasks and Taw tasks (random assigned threads).
    /// </summary>
    FlushLog_TimeBetweenFlush,

    /// <summary>
    /// Controls the time between checking of jobs are due and might need to be started
    /// </summary>
    Schedule_TimeBetweenCheck,

    /// <summary>
    /// Determine then the log should show when opening the Scheduler UI
    /// </summary>
    Client_ShowLogWhenOpeningSchedulerDialog,

    /// <summary>
    /// Determine then the log should be autorefreshing when opening the Scheduler UI
    /// </summary>
    Client_EnableAutoRefreshWhenOpeningSchedulerDialog,

    /// <summary>
    /// Setting that controls the time between the refreshtimer each tickfor scheduler log - values are in 100ms ticks
    /// </summary>
    Client_TimeBetweenAutoRefreshAutoRefresh,

    /// <summary>
    /// Setting that controls how many max rows should be fetched in the grid on the schedulers
    /// </summary>
    LogGrid_MaxNoOfEntriesToFetch,
    
    /// <summary>
    /// Which smtp server the TNS log email should send through
    /// </summary>
    Email_SmtpServerId,


  }
}
