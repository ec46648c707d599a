/*
 * Holds the scheduler's fixed lists and setting limits, and builds the choices offered to a user
 * from them. Each getter starts a new list with the normal-mode entries, then appends the admin or
 * debug extras when the flags call for them. Global settings are described by four tables:
 * default, minimum, maximum and nullable. Each table has a lookup method that returns null or
 * false for a setting it does not list. The public static lists and tables are mutable fields
 * shared by all callers.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    public static class ScheduleConstants
    {
        /// <summary>
        /// The result is a new list in the order normal, system (admins only), debug (Debug mode
        /// only), so callers can change it without touching the shared lists.
        /// </summary>
        public static List<TaskActionType> GetTaskActionTypesFromOperationModeAndIsAdmin(OperationMode operationMode, bool isAdmin)
        {
            var taskActionTypes = new List<TaskActionType>();
            taskActionTypes.AddRange(NormalModeTaskActionTypes);
            if (isAdmin)
            {
                taskActionTypes.AddRange(SystemTaskActionTypes);
            }
            if (operationMode == OperationMode.Debug)
            {
                taskActionTypes.AddRange(DebugTaskActionTypes);
            }
            return taskActionTypes;
        }
        /// <summary>
        /// DebugModeTriggerTypes is empty, so Debug mode currently returns the same triggers as
        /// normal mode.
        /// </summary>
        public static List<TriggerType> GetTriggerTypesFromOperationMode(OperationMode operationMode)
        {
            var triggerTypes = new List<TriggerType>();
            triggerTypes.AddRange(NormalModeTriggerTypes);
            if (operationMode == OperationMode.Debug)
            {
                triggerTypes.AddRange(DebugModeTriggerTypes);
            }
            return triggerTypes;
        }
        public static List<Frequency> GetFrequenciesFromOperationMode(OperationMode operationMode)
        {
            var frequencies = new List<Frequency>();
            frequencies.AddRange(NormalModeFrequencies);
            if(operationMode == OperationMode.Debug)
            {
                frequencies.AddRange(DebugModeFrequencies);
            }
            // Sorts by the enums' integer values, so the debug-only Secondly entry lands at the
            // position its numeric value gives rather than at the end.
            frequencies.Sort((x, y) => Math.Sign((int)x - (int)y));
            return frequencies;
        }
        /// <summary>
        /// 24-hour pattern without fractional seconds or offset, so values stored with it lose
        /// milliseconds and time-zone information.
        /// </summary>
        public static string DateTimeXmlStorageFormat
        {
            get { return "yyyy-MM-dd HH:mm:ss"; }
        }
        /// <summary>
        /// This nested enum hides System.Nullable by name inside the class. Unqualified "Nullable"
        /// here refers to it.
        /// </summary>
        public enum Nullable
        {
            Nullable,
            NotNullable
        }
        /// <summary>
        /// Monday-first order, unlike the DayOfWeek enum, where Sunday is 0.
        /// </summary>
        public static List<DayOfWeek> OrderedListOfDaysOfWeek = new List<DayOfWeek>
        {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday,
        };
        public static List<MonthOfYear> OrderedListOfMonthOfYear = new List<MonthOfYear>
        {
            MonthOfYear.January,
            MonthOfYear.February,
            MonthOfYear.March,
            MonthOfYear.April,
            MonthOfYear.May,
            MonthOfYear.June,
            MonthOfYear.July,
            MonthOfYear.August,
            MonthOfYear.September,
            MonthOfYear.October,
            MonthOfYear.November,
            MonthOfYear.December
        };

        public static List<TaskActionType> TestTriggerTypes = new List<TaskActionType>
        {
            TaskActionType.TestTask_LogsEveryXSecondsInYSeconds,
            TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts,
            TaskActionType.TestTask_RunsIndefinitely
        };

        public static List<TaskActionType> NormalModeTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.ExecuteAction,
            TaskActionType.UpdateDashboardWidgetResultCache,
            TaskActionType.SynchronizeContentStores,
        };

        public static List<TaskActionType> SystemTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.System_UpdateLicense,
            TaskActionType.System_DeleteOldLogEntries,
            TaskActionType.System_DeleteSystemLogEntries,
            TaskActionType.System_UpdateDatabaseStatistics,
            TaskActionType.System_RebuildDatabaseIndices,
            TaskActionType.System_SyncInactiveActiveDirectoryUsers,
            TaskActionType.System_DeleteBinaries,            
    };
        public static List<TaskActionType> DebugTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.TestTask_LogsEveryXSecondsInYSeconds,
            TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts
        };

        public static List<TriggerType> NormalModeTriggerTypes = new List<TriggerType>
        {
            TriggerType.OnASchedule,
        };

        public static List<TriggerType> DebugModeTriggerTypes = new List<TriggerType>
        {
        };

        public static List<Frequency> NormalModeFrequencies = new List<Frequency>
        {
            Frequency.Once,
            Frequency.Minutely,
            Frequency.Hourly,
            Frequency.Daily,
            Frequency.Weekly,
            Frequency.Monthly
        };

        public static List<Frequency> DebugModeFrequencies = new List<Frequency>
        {
            Frequency.Secondly,
        };
        /// <summary>
        /// Values are boxed: a LogLevel, plain ints that look like milliseconds or counts, and null
        /// for the SMTP server id. Each listed int lies within the minimum and maximum given for
        /// the same setting below.
        /// </summary>
        private static Dictionary<TaskGlobalSettingType, object> taskGlobalSettingDefaultValues = new Dictionary<TaskGlobalSettingType, object>
        {
            { TaskGlobalSettingType.Log_MasterLogLevel, LogLevel.Error },
            { TaskGlobalSettingType.FlushLog_TimeBetweenFlush, 1000 },
            { TaskGlobalSettingType.Schedule_TimeBetweenCheck, 1000 },
            { TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog, 1 },
            { TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog, 1 },
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh, 5000 },
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch, 1000 },
            { TaskGlobalSettingType.Email_SmtpServerId, null },
        };

        /// <summary>
        /// Only settings listed here have a lower bound. LogGrid_MaxNoOfEntriesToFetch is bounded
        /// to 1–10000 together with the maximum table.
        /// </summary>
        public static Dictionary<TaskGlobalSettingType, int?> taskGlobalSettingMinValues = new Dictionary<TaskGlobalSettingType, int?>
        {
            { TaskGlobalSettingType.FlushLog_TimeBetweenFlush, 1000 },
            { TaskGlobalSettingType.Schedule_TimeBetweenCheck, 1000 },
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh, 1000 },
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch, 1 },
        };
        public static Dictionary<TaskGlobalSettingType, int?> taskGlobalSettingMaxValues = new Dictionary<TaskGlobalSettingType, int?>
        {
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch, 10000 },
        };
        /// <summary>
        /// A setting can be nullable and still have a minimum, as
        /// Client_TimeBetweenAutoRefreshAutoRefresh does (null or at least 1000).
        /// </summary>
        public static Dictionary<TaskGlobalSettingType, Nullable> taskGlobalSettingNullable = new Dictionary<TaskGlobalSettingType, Nullable>
        {
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh, Nullable.Nullable },
            { TaskGlobalSettingType.Email_SmtpServerId, Nullable.Nullable },
        };
        public static object GetDefaultValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            // A null result is ambiguous: it is returned both for unlisted settings and for
            // Email_SmtpServerId, whose default is null.
            object retVal = taskGlobalSettingDefaultValues.ContainsKey(taskGlobalSettingType) ? taskGlobalSettingDefaultValues[taskGlobalSettingType] : null;
            return retVal;
        }
        public static int? GetMinValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            // A missing key gives null, meaning no lower bound.
            int? retVal = taskGlobalSettingMinValues.ContainsKey(taskGlobalSettingType) ? taskGlobalSettingMinValues[taskGlobalSettingType] as int? : default(int?);
            return retVal;
        }
        public static int? GetMaxValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            int? retVal = taskGlobalSettingMaxValues.ContainsKey(taskGlobalSettingType) ? taskGlobalSettingMaxValues[taskGlobalSettingType] as int? : default(int?);
            return retVal;
        }
        public static bool IsNullable(TaskGlobalSettingType taskGlobalSettingType)
        {
            // Unlisted settings count as not nullable.
            var retVal = taskGlobalSettingNullable.ContainsKey(taskGlobalSettingType) ? taskGlobalSettingNullable[taskGlobalSettingType] == Nullable.Nullable : false;
            return retVal;
        }

        public static int CleanUpLogEntriesChunkSize = 1000;
        public static int CleanUpCompletedTaskOperationsChunkSize = 1000;
        public static int SecondsBetweenTaskOperationQueueChecks = 1;

    }
}
