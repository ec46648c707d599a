namespace Renraro.Scheduling
{

    /// <summary>
    /// Kinds of work a scheduled task performs, numbered 0 to 12. Values 4 to 9 carry a System_
    /// prefix and values 10 to 12 a TestTask_ prefix, separating built-in maintenance and test
    /// tasks from general ones.
    /// </summary>
    public enum TaskActionType
    {
        None =                              0,
        ExecuteAction =                     1,
        UpdateDashboardWidgetResultCache =  2,
        SynchronizeContentStores =          3,
        System_UpdateLicense =              4,
        System_DeleteOldLogEntries =        5,
        System_UpdateDatabaseStatistics =   6,
        System_RebuildDatabaseIndices =     7,
        System_SyncInactiveActiveDirectoryUsers = 8,
        System_DeleteBinaries =             9,

        /// <summary>
        /// X and Y in these names are parameters held outside this enum.
        /// </summary>
        TestTask_LogsEveryXSecondsInYSeconds = 10,
        TestTask_FailsAfterXSec_OnlyFirstYAttempts = 11,
        TestTask_RunsIndefinitely = 12,

    }

}
