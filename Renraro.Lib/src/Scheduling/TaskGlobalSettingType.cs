namespace Renraro.Scheduling
{
    /// <summary>
    /// Keys for global scheduler settings, numbered 1 to 8; each name's prefix groups it by area:
    /// logging, log flushing, scheduling, client dialog and log grid.
    /// </summary>
    public enum TaskGlobalSettingType
    {
        None = 0,
        Log_MasterLogLevel = 1,
        Log_DeleteLogEntriesAfter = 2,
        FlushLog_TimeBetweenFlush = 3,
        Schedule_TimeBetweenCheck = 4,
        Client_ShowLogWhenOpeningSchedulerDialog = 5,
        Client_EnableAutoRefreshWhenOpeningSchedulerDialog = 6,
        Client_TimeBetweenAutoRefreshAutoRefresh = 7,
        LogGrid_MaxNoOfEntriesToFetch = 8

    }
}
