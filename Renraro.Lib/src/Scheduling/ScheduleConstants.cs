/*
 * Holds the fixed lookup data of the scheduler: ordered day and month lists, the task action
 * types, trigger types and frequencies offered in each operation mode, and per-setting defaults,
 * minimums, maximums and nullability for the global task settings. Each Get...FromOperationMode
 * method starts from the normal-mode list. It appends the debug list only when the mode is
 * OperationMode.Debug, and the action method also appends the system list for admins. Every call
 * builds a new list, so callers can change the result without touching the shared static lists.
 * The per-setting lookups return null, or false for nullability, when a setting type has no entry.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Static only; every member is either a lookup list or dictionary, or a small method that
    /// reads them.
    /// </summary>
    public static class ScheduleConstants
    {
        /// <summary>
        /// Inside this class the name Nullable refers to this enum, not System.Nullable. It is the
        /// value type of taskGlobalSettingNullable, and IsNullable treats only the Nullable member
        /// as true.
        /// </summary>
        public enum Nullable
        {
            Nullable,
            NotNullable,
        }

        /// <summary>
        /// Week order starting on Monday, which differs from the numeric order of System.DayOfWeek,
        /// where Sunday is 0. An index into this list is therefore not the enum value: Sunday sits
        /// at index 6 here.
        /// </summary>
        public static List<DayOfWeek> OrderedListOfDaysOfWeek = new List<DayOfWeek> { DayOfWeek.Monday
                                                                                      , DayOfWeek.Tuesday
                                                                                      , DayOfWeek.Wednesday
                                                                                      , DayOfWeek.Thursday
                                                                                      , DayOfWeek.Friday
                                                                                      , DayOfWeek.Saturday
                                                                                      , DayOfWeek.Sunday
                                                                                     };
        /// <summary>
        /// Months in calendar order, January at index 0 through December at index 11.
        /// </summary>
        public static List<MonthOfYear> OrderedListOfMonthOfYear = new List<MonthOfYear> { MonthOfYear.January
                                                                                           , MonthOfYear.February
                                                                                           , MonthOfYear.March
                                                                                           , MonthOfYear.April
                                                                                           , MonthOfYear.May
                                                                                           , MonthOfYear.June
                                                                                           , MonthOfYear.July
                                                                                           , MonthOfYear.August
                                                                                           , MonthOfYear.September
                                                                                           , MonthOfYear.October
                                                                                           , MonthOfYear.November
                                                                                           , MonthOfYear.December
                                                                                          };

        /// <summary>
        /// Lists three test action types, one more than DebugTaskActionTypes, which has no
        /// TestTask_RunsIndefinitely entry.
        /// </summary>
        public static List<TaskActionType> TestTriggerTypes = new List<TaskActionType>
        {
            TaskActionType.TestTask_LogsEveryXSecondsInYSeconds,
            TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts,
            TaskActionType.TestTask_RunsIndefinitely,
        };

        /// <summary>
        /// Appends lists in a fixed order: normal types first, then system types if isAdmin, then
        /// debug types in Debug mode. With the lists as initialized, an admin in Debug mode gets 3
        /// + 6 + 2 = 11 entries, and a non-admin outside Debug mode gets only the 3 normal ones.
        /// </summary>
        public static List<TaskActionType> GetTaskActionTypesFromOperationModeAndIsAdmin(OperationMode operationMode, bool isAdmin)
        {
            List<TaskActionType> taskActionTypes = new List<TaskActionType>();
            taskActionTypes.AddRange(NormalModeTaskActionTypes);

            // Admin status alone decides the system types; the operation mode plays no part in
            // this branch.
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
        /// Offered to every caller, regardless of mode or admin status.
        /// </summary>
        public static List<TaskActionType> NormalModeTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.ExecuteAction,
            TaskActionType.UpdateDashboardWidgetResultCache,
            TaskActionType.SynchronizeContentStores,
        };

        /// <summary>
        /// Added only for admin callers by GetTaskActionTypesFromOperationModeAndIsAdmin.
        /// </summary>
        public static List<TaskActionType> SystemTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.System_UpdateLicense,
            TaskActionType.System_DeleteOldLogEntries,
            TaskActionType.System_UpdateDatabaseStatistics,
            TaskActionType.System_RebuildDatabaseIndices,
            TaskActionType.System_SyncInactiveActiveDirectoryUsers,
            TaskActionType.System_DeleteBinaries,
        };

        /// <summary>
        /// Added only in OperationMode.Debug.
        /// </summary>
        public static List<TaskActionType> DebugTaskActionTypes = new List<TaskActionType>
        {
            TaskActionType.TestTask_LogsEveryXSecondsInYSeconds,
            TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts,
        };

        /// <summary>
        /// Follows the same pattern as the task action method, but has no admin branch.
        /// </summary>
        public static List<TriggerType> GetTriggerTypesFromOperationMode(OperationMode operationMode)
        {
            List<TriggerType> triggerTypes = new List<TriggerType>();
            triggerTypes.AddRange(NormalModeTriggerTypes);
            if (operationMode == OperationMode.Debug)
            {
                triggerTypes.AddRange(DebugModeTriggerTypes);
            }
            return triggerTypes;
        }

        public static List<TriggerType> NormalModeTriggerTypes = new List<TriggerType>
        {
            TriggerType.OnASchedule,
        };

        /// <summary>
        /// Empty as initialized, so Debug mode adds no trigger types and both modes yield only
        /// OnASchedule.
        /// </summary>
        public static List<TriggerType> DebugModeTriggerTypes = new List<TriggerType>
        {
        };

        /// <summary>
        /// Unlike the other two builders, this method sorts its result before returning it.
        /// </summary>
        public static List<Frequency> GetFrequenciesFromOperationMode(OperationMode operationMode)
        {
            List<Frequency> frequencies = new List<Frequency>();
            frequencies.AddRange(NormalModeFrequencies);

            if (operationMode == OperationMode.Debug)
            {
                frequencies.AddRange(DebugModeFrequencies);
            }

            // order retrieved frequencies by their id (which corresponds to granularity and produces a nice ordering)
            frequencies.Sort((x, y) => Math.Sign(x - y));

            // The list has now been sorted ascending by numeric enum value. Math.Sign turns the
            // difference into -1, 0 or 1, so in Debug mode Secondly lands where its value places
            // it rather than at the end.
            return frequencies;
        }

        public static List<Frequency> NormalModeFrequencies = new List<Frequency>
        {
            Frequency.Once,
            Frequency.Minutely,
            Frequency.Hourly,
            Frequency.Daily,
            Frequency.Weekly,
            Frequency.Monthly,
        };

        /// <summary>
        /// Added only in OperationMode.Debug; the sort in GetFrequenciesFromOperationMode decides
        /// where it appears.
        /// </summary>
        public static List<Frequency> DebugModeFrequencies = new List<Frequency>
        {
             Frequency.Secondly,
        };

        /// <summary>
        /// Default value per setting, returned by GetDefaultValue and used to seed every new
        /// TaskGlobalSettingEntryList. Numbers are stored as boxed int and the master log level as
        /// a LogLevel value, matching the types that TaskGlobalSettingEntryList serializes for each
        /// key.
        /// </summary>
        private static Dictionary<TaskGlobalSettingType, object> taskGlobalSettingDefaultValues = new Dictionary<TaskGlobalSettingType, object>
        {
            { TaskGlobalSettingType.Log_MasterLogLevel                          , LogLevel.Error },
            { TaskGlobalSettingType.Log_DeleteLogEntriesAfter                   , 180           },
            { TaskGlobalSettingType.FlushLog_TimeBetweenFlush                   , 1000          },
            { TaskGlobalSettingType.Schedule_TimeBetweenCheck                   , 1000          },
            { TaskGlobalSettingType.Client_ShowLogWhenOpeningSchedulerDialog    , 1             },
            { TaskGlobalSettingType.Client_EnableAutoRefreshWhenOpeningSchedulerDialog, 1       },
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh, 5000              },
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch, 1000                         },
        };

        /// <summary>
        /// Lower bounds read by GetMinValue. Settings without an entry, such as Log_MasterLogLevel,
        /// get null. The FlushLog and Schedule defaults equal their minimum of 1000.
        /// </summary>
        public static Dictionary<TaskGlobalSettingType, int?> taskGlobalSettingMinValues = new Dictionary<TaskGlobalSettingType, int?>
        {
            { TaskGlobalSettingType.Log_DeleteLogEntriesAfter                   , 1             },
            { TaskGlobalSettingType.FlushLog_TimeBetweenFlush                   , 1000          },
            { TaskGlobalSettingType.Schedule_TimeBetweenCheck                   , 1000          },
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh    , 1000          },
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch               , 1             },
        };

        /// <summary>
        /// Upper bounds read by GetMaxValue. Only these two settings have one, so GetMaxValue
        /// returns null for all others.
        /// </summary>
        public static Dictionary<TaskGlobalSettingType, int?> taskGlobalSettingMaxValues = new Dictionary<TaskGlobalSettingType, int?>
        {
            { TaskGlobalSettingType.Log_DeleteLogEntriesAfter                   , 1825         }, // days = 5 years
            { TaskGlobalSettingType.LogGrid_MaxNoOfEntriesToFetch               , 10000        },
        };

        /// <summary>
        /// Only these two settings are listed, both as Nullable, so IsNullable returns true for
        /// exactly these two.
        /// </summary>
        public static Dictionary<TaskGlobalSettingType, Nullable> taskGlobalSettingNullable = new Dictionary<TaskGlobalSettingType, Nullable>
        {
            { TaskGlobalSettingType.Log_DeleteLogEntriesAfter                   , Nullable.Nullable },
            { TaskGlobalSettingType.Client_TimeBetweenAutoRefreshAutoRefresh    , Nullable.Nullable },
        };

        /// <summary>
        /// Returns null for a setting type that has no default entry, where the dictionary indexer
        /// would throw KeyNotFoundException.
        /// </summary>
        public static object GetDefaultValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            if (!taskGlobalSettingDefaultValues.ContainsKey(taskGlobalSettingType))
            {
                return null;
            }
            return taskGlobalSettingDefaultValues[taskGlobalSettingType];
        }

        public static int? GetMinValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            // An absent key yields null through the ternary; a key that is present with a null
            // value also comes back as null.
            var minValue = !taskGlobalSettingMinValues.ContainsKey(taskGlobalSettingType) ? null : taskGlobalSettingMinValues[taskGlobalSettingType];
            return minValue is null ? null : (int?)minValue.Value;
        }

        public static int? GetMaxValue(TaskGlobalSettingType taskGlobalSettingType)
        {
            // Works the same way as GetMinValue, but against the maximum table.
            var maxValue = !taskGlobalSettingMaxValues.ContainsKey(taskGlobalSettingType) ? null : taskGlobalSettingMaxValues[taskGlobalSettingType];
            return maxValue is null ? null : (int?)maxValue.Value;
        }

        /// <summary>
        /// An absent key counts as not nullable, so a setting must be listed with Nullable.Nullable
        /// to return true.
        /// </summary>
        public static bool IsNullable(TaskGlobalSettingType taskGlobalSettingType)
        {
            if (!taskGlobalSettingNullable.ContainsKey(taskGlobalSettingType))
            {
                return false;
            }
            return taskGlobalSettingNullable[taskGlobalSettingType] == Nullable.Nullable;
        }

        /// <summary>
        /// Pattern for storing date-times as text: a four-digit year, month and day joined by
        /// hyphens, then a 24-hour time to whole seconds. Fractions of a second and time zone
        /// information are not written.
        /// </summary>
        public static string DateTimeXmlStorageFormat
        {
            get
            {
                return "yyyy-MM-dd HH:mm:ss";
            }
        }

        /// <summary>
        /// Normally tasks will finish one after one. However this is bad for performance as each task
        /// call SaveChanges() and there will be maybe hundredes of tasks finished at the same time.
        /// Therefore a task finishing will first get registered, and afterwards another chron service work
        /// will execute all outstanding tasks in the Task queue, with at most CleanUpCompletedTaskOperationsChunkSize
        ///  at a time.
        /// </summary>
        public static int CleanUpCompletedTaskOperationsChunkSize = 1000;

        /// <summary>
        /// See comment for CleanUpCompletedTaskOperationsChunkSize
        /// </summary>
        public static int SecondsBetweenTaskOperationQueueChecks = 1;

        /// <summary>
        /// Deleted log entries before this date. Chunk => Deleted CleanUpLogEntriesChunkSize at a time.
        /// </summary>
        public static int CleanUpLogEntriesChunkSize = 1000;
    }
}
