namespace Renraro.Scheduling
{
    /// <summary>
    /// Identifies which component wrote a log entry; values spaced by ten.
    /// </summary>
    public enum LogSource
    {
        None =          0,
        Scheduler =    10,
        RefreshTask =  20,
        LogFlushTask = 30,
        Worker =       40
    }

}
