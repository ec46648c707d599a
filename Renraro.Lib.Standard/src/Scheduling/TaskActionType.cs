/*
 * Names the actions a scheduled task can run.
 */
namespace Renraro.Scheduling
{
  public enum TaskActionType
  {
    /// <summary>
    /// Values come from position, starting at zero, so inserting a member renumbers every later
    /// one.
    /// </summary>
    None,
    ExecuteAction,
    UpdateDashboardWidgetResultCache,
    SynchronizeContentStores,
    System_UpdateLicense,
  	System_DeleteOldLogEntries,
    System_DeleteSystemLogEntries,
    System_UpdateDatabaseStatistics,
    System_RebuildDatabaseIndices,
		System_SyncInactiveActiveDirectoryUsers,
		System_DeleteBinaries,
    TestTask_LogsEveryXSecondsInYSeconds,
    TestTask_FailsAfterXSec_OnlyFirstYAttempts,
    TestTask_RunsIndefinitely,
  }
}
