/*
 * Converts scheduler enums into user-facing text, mostly through the MSG message methods and, for
 * task action types, through LOC.TEXT with a localization Id. Each method is a single switch with
 * no shared state. Unmatched values are handled in one of three ways. Most methods return an empty
 * string, the task status and last-run result methods fall back to the Unknown text, and the
 * recurrence frequency, operation type, operation status, log source and log level methods throw
 * an Exception naming the enum type and the value.
 */
using System;

namespace Renraro.Scheduling
{
    public static class TaskLocalization
    {
        /// <summary>
        /// Yields the localized debug-mode text wrapped in parentheses only for
        /// OperationMode.Debug. Every other mode gives an empty string, so the result can be
        /// appended unconditionally.
        /// </summary>
        public static string GetDebugModeDisplayText(OperationMode operationMode)
        {
            if (operationMode == OperationMode.Debug)
            {

                return "(" + MSG.TaskLocalization_DebugMode() + ")";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Gives the interval text for a recurring schedule: seconds, minutes, hours, days, or the
        /// weeks-on text. Once and Monthly map to a dash and None to the localized None text. Any
        /// other value throws rather than returning an empty string.
        /// </summary>
        public static string FrequencyToTextRecurGUI(Frequency frequency)
        {
            switch (frequency)
            {
                case Frequency.None:
                    return MSG.TaskLocalization_None();
                // The dash is a literal string and does not pass through MSG, so it is the same in
                // every language.
                case Frequency.Once:
                    return "-";
                case Frequency.Secondly:
                    return MSG.TaskLocalization_Seconds();
                case Frequency.Minutely:
                    return MSG.TaskLocalization_Minutes();
                case Frequency.Hourly:
                    return MSG.TaskLocalization_hours();
                case Frequency.Daily:
                    return MSG.TaskLocalization_days();
                case Frequency.Weekly:
                    return MSG.TaskLocalization_WeeksOn();
                case Frequency.Monthly:
                    return "-";
                default:
                    // For an int cast to Frequency that matches no member, e.g. 42, the message
                    // reads Not supported Frequency '42'.
                    throw new Exception(string.Format("Not supported {0} '{1}'", nameof(Frequency), frequency));

            }
        }

        /// <summary>
        /// Only the two monthly kinds have text, and MonthlyDay uses the days-with-colon message.
        /// Any other value, including an undefined cast, gives an empty string.
        /// </summary>
        public static string MonthlySchedulingKindToText(MonthlySchedulingKind kind)
        {
            switch (kind)
            {
                case MonthlySchedulingKind.MonthlyDay:
                    return MSG.TaskLocalization_DaysColon();
                case MonthlySchedulingKind.MonthlyWeekday:
                    return MSG.TaskLocalization_WeekDays();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Unlike FrequencyToTextRecurGUI, this method has a message for every frequency from Once
        /// to Monthly. It maps None, like any unlisted value, to an empty string instead of
        /// throwing.
        /// </summary>
        public static string FrequencyToTextScheduleEdit(Frequency frequency)
        {
            switch (frequency)
            {
                case Frequency.Once:
                    return MSG.TaskLocalization_RunOnce();
                case Frequency.Secondly:
                    return MSG.TaskLocalization_Secondly();
                case Frequency.Minutely:
                    return MSG.TaskLocalization_Minutely();
                case Frequency.Hourly:
                    return MSG.TaskLocalization_Hourly();
                case Frequency.Daily:
                    return MSG.TaskLocalization_Daily();
                case Frequency.Weekly:
                    return MSG.TaskLocalization_Weekly();
                case Frequency.Monthly:
                    return MSG.TaskLocalization_Monthly();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Full day names for the System.DayOfWeek values. The default branch is reached only for
        /// integers cast to DayOfWeek outside Sunday (0) to Saturday (6), and it yields an empty
        /// string.
        /// </summary>
        public static string DayOfWeekToText(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return MSG.TaskLocalization_Sunday();
                case DayOfWeek.Monday:
                    return MSG.TaskLocalization_Monday();
                case DayOfWeek.Tuesday:
                    return MSG.TaskLocalization_Tuesday();
                case DayOfWeek.Wednesday:
                    return MSG.TaskLocalization_Wednesday();
                case DayOfWeek.Thursday:
                    return MSG.TaskLocalization_Thursday();
                case DayOfWeek.Friday:
                    return MSG.TaskLocalization_Friday();
                case DayOfWeek.Saturday:
                    return MSG.TaskLocalization_Saturday();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Short day names, with the same mapping and empty-string fallback as DayOfWeekToText.
        /// </summary>
        public static string DayOfWeekToShortText(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return MSG.TaskLocalization_Sun();
                case DayOfWeek.Monday:
                    return MSG.TaskLocalization_Mon();
                case DayOfWeek.Tuesday:
                    return MSG.TaskLocalization_Tue();
                case DayOfWeek.Wednesday:
                    return MSG.TaskLocalization_Wed();
                case DayOfWeek.Thursday:
                    return MSG.TaskLocalization_Thu();
                case DayOfWeek.Friday:
                    return MSG.TaskLocalization_Fri();
                case DayOfWeek.Saturday:
                    return MSG.TaskLocalization_Sat();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Covers First through Fourth plus SecondToLast and Last; anything else, such as an
        /// undefined cast value, yields an empty string.
        /// </summary>
        public static string WeekdayOccurrenceToText(WeekdayOccurrence occurrence)
        {
            switch (occurrence)
            {
                case WeekdayOccurrence.First:
                    return MSG.TaskLocalization_First();
                case WeekdayOccurrence.Second:
                    return MSG.TaskLocalization_Second();
                case WeekdayOccurrence.Third:
                    return MSG.TaskLocalization_Third();
                case WeekdayOccurrence.Fourth:
                    return MSG.TaskLocalization_Fourth();
                case WeekdayOccurrence.SecondToLast:
                    return MSG.TaskLocalization_SecondTolast();
                case WeekdayOccurrence.Last:
                    return MSG.TaskLocalization_Last();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps each of the twelve MonthOfYear members to its month name; values outside them give
        /// an empty string.
        /// </summary>
        public static string MonthOfYearToText(MonthOfYear value)
        {
            switch (value)
            {
                case MonthOfYear.January:
                    return MSG.TaskLocalization_January();
                case MonthOfYear.February:
                    return MSG.TaskLocalization_February();
                case MonthOfYear.March:
                    return MSG.TaskLocalization_March();
                case MonthOfYear.April:
                    return MSG.TaskLocalization_April(); 
                case MonthOfYear.May:
                    return MSG.TaskLocalization_May();
                case MonthOfYear.June:
                    return MSG.TaskLocalization_June();
                case MonthOfYear.July:
                    return MSG.TaskLocalization_July();
                case MonthOfYear.August:
                    return MSG.TaskLocalization_August();
                case MonthOfYear.September:
                    return MSG.TaskLocalization_September();
                case MonthOfYear.October:
                    return MSG.TaskLocalization_October();
                case MonthOfYear.November:
                    return MSG.TaskLocalization_November();
                case MonthOfYear.December:
                    return MSG.TaskLocalization_December();
                default:
                    return "";
            }
        }

        /// <summary>
        /// OnASchedule is the only trigger type with text; every other value returns an empty
        /// string.
        /// </summary>
        public static string TriggerTypeToText(TriggerType type)
        {
            switch (type)
            {
                case TriggerType.OnASchedule:
                    return MSG.TaskLocalization_OnASchedule();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Covers the eight retry intervals from Immediately to two hours; unknown values give an
        /// empty string.
        /// </summary>
        public static string TaskRetryFrequencyToText(TaskRetryFrequency frequency)
        {
            switch (frequency)
            {
                case TaskRetryFrequency.Immediately:
                    return MSG.TaskLocalization_Immediately();
                case TaskRetryFrequency.OneMinute:
                    return MSG.TaskLocalization_1minute();
                case TaskRetryFrequency.FiveMinutes:
                    return MSG.TaskLocalization_5minutes();
                case TaskRetryFrequency.TenMinutes:
                    return MSG.TaskLocalization_10minutes();
                case TaskRetryFrequency.FifteenMinutes:
                    return MSG.TaskLocalization_15minutes();
                case TaskRetryFrequency.ThirtyMinutes:
                    return MSG.TaskLocalization_30minutes();
                case TaskRetryFrequency.OneHour:
                    return MSG.TaskLocalization_1hour();
                case TaskRetryFrequency.TwoHours:
                    return MSG.TaskLocalization_2hours();
                default:
                    return "";
            }
        }

        /// <summary>
        /// Converts a second count to a TaskRetryFrequency with EnumHelper.SecondsToRetryFrequency
        /// and then reuses the enum mapping. Which counts are accepted, and what happens to the
        /// others, depends on that helper. Whatever enum value comes back, an unmatched one still
        /// yields an empty string.
        /// </summary>
        public static string TaskRetrySecondsToText(int seconds)
        {
            return TaskRetryFrequencyToText(EnumHelper.SecondsToRetryFrequency(seconds));
        }

        /// <summary>
        /// Unlike the other methods, reads text through LOC.TEXT with one numbered localization Id
        /// per action type. It covers the regular actions, the System_ maintenance actions and the
        /// TestTask_ actions, and an unlisted action type returns an empty string.
        /// </summary>
        public static string TaskActionTypeToText(TaskActionType type)
        {
            switch (type)
            {
                case TaskActionType.ExecuteAction:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19827_TASKACTIONTYPE_EXECUTEACTION);
                case TaskActionType.UpdateDashboardWidgetResultCache:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19409_TASK_UPDATE_DASHBOARD_WIDGET_RESULT_CACHE);
                case TaskActionType.System_DeleteOldLogEntries:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19822_TASK_SYSTEM_DELETE_OLD_LOG_ENTRIES);
                case TaskActionType.System_UpdateDatabaseStatistics:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19408_TASK_SYSTEM_UPDATE_DATABASE_STATISTICS);
                case TaskActionType.System_RebuildDatabaseIndices:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19407_TASK_SYSTEM_REBUILD_DATABASE_INDICES);
                case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19410_TASK_SYSTEM_SYNC_INACTIVE_AD_USERS);
                case TaskActionType.SynchronizeContentStores:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19825_TASK_SYNCHRONIZE_CONTENT_STORES);
                case TaskActionType.System_UpdateLicense:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19875_TASK_SYSTEM_UPDATE_LICENSE);
                case TaskActionType.System_DeleteBinaries:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19876_TASK_SYSTEM_DELETE_BINARIES);
                case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19805_TASK_TEST_FAILS_AFTER_X_SEC_ONLY_FIRST_Y_ATTEMPTS);
                case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19806_TASK_TEST_LOGS_EVERY_X_SECONDS_IN_Y_SECONDS);
                case TaskActionType.TestTask_RunsIndefinitely:
                    return Renraro.Localization.LOC.TEXT(Renraro.Localization.LOC.ID._19807_TASK_TEST_RUNS_INDEFINITELY);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only Ready and Running have their own text; every other status shows the Unknown text
        /// instead of an empty string or an exception.
        /// </summary>
        public static string TaskStatusToDisplay(TaskStatus taskStatus)
        {
            string displayText;
            switch (taskStatus)
            {
                case TaskStatus.Ready:
                    displayText = MSG.TaskLocalization_Ready();
                    break;
                case TaskStatus.Running:
                    displayText = MSG.TaskLocalization_Running();
                    break;
                default:
                    displayText = MSG.TaskLocalization_Unknown();
                    break;
            }
            return displayText;
        }

        /// <summary>
        /// The Succes member maps to the Success message. The Failed and Warning texts are the same
        /// messages that OperationStatusToDisplay and LogLevelToDisplay use, so changing one of
        /// those messages changes every place that shows it.
        /// </summary>
        public static string TaskLastRunResultToDisplay(TaskLastRunResult lastRunResult)
        {
            string displayText;
            switch (lastRunResult)
            {
                case TaskLastRunResult.NeverRun:
                    displayText = MSG.TaskLocalization_NeverRun();
                    break;
                case TaskLastRunResult.Failed:
                    displayText = MSG.TaskLocalization_Failed();
                    break;
                case TaskLastRunResult.Warning:
                    displayText = MSG.TaskLocalization_Warning();
                    break;
                case TaskLastRunResult.Succes:
                    displayText = MSG.TaskLocalization_Success();
                    break;
                default:
                    displayText = MSG.TaskLocalization_Unknown();
                    break;
            }
            return displayText;
        }

        /// <summary>
        /// Every OperationType listed here, including None, SettingsChanged and Ping, gets text. A
        /// value outside these throws, so any other member reaching this method fails at display
        /// time.
        /// </summary>
        public static string OperationTypeToDisplay(OperationType operationType)
        {
            string displayText;

            switch (operationType)
            {
                // None has a display text here, unlike in FrequencyToTextScheduleEdit, where None
                // falls through to an empty string.
                case OperationType.None:
                    displayText = MSG.TaskLocalization_None();
                    break;
                case OperationType.Start:
                    displayText = MSG.TaskLocalization_Start();
                    break;
                case OperationType.Stop:
                    displayText = MSG.TaskLocalization_Stop();
                    break;
                // Created and Deleted reuse the Create and Delete messages, while Edited uses its
                // own Edited message.
                case OperationType.Created:
                    displayText = MSG.TaskLocalization_Create();
                    break;
                case OperationType.Edited:
                    displayText = MSG.TaskLocalization_Edited();
                    break;
                case OperationType.Deleted:
                    displayText = MSG.TaskLocalization_Delete();
                    break;
                case OperationType.SettingsChanged:
                    displayText = MSG.TaskLocalization_SettingsChanged();
                    break;
                case OperationType.Ping:
                    displayText = MSG.TaskLocalization_Ping();
                    break;
                default:
                    // For an undefined value such as 99, the text is Unknown OperationType '99'.
                    // The thrown type is the base Exception, so it can only be caught as
                    // Exception.
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OperationType), operationType));
            }

            return displayText;
        }

        /// <summary>
        /// Covers None, Pending, Enqueued, Started, Failed and Succeeded; any other value throws.
        /// </summary>
        public static string OperationStatusToDisplay(OperationStatus operationStatus)
        {
            string displayText;

            switch (operationStatus)
            {
                case OperationStatus.None:
                    displayText = MSG.TaskLocalization_None();
                    break;
                case OperationStatus.Pending:
                    displayText = MSG.TaskLocalization_Pending();
                    break;
                case OperationStatus.Enqueued:
                    displayText = MSG.TaskLocalization_Enqueued();
                    break;
                case OperationStatus.Started:
                    displayText = MSG.TaskLocalization_Started();
                    break;
                case OperationStatus.Failed:
                    displayText = MSG.TaskLocalization_Failed();
                    break;
                case OperationStatus.Succeeded:
                    displayText = MSG.TaskLocalization_Succeeded();
                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(OperationStatus), operationStatus));
            }
            return displayText;
        }

        /// <summary>
        /// LogSource.None is shown with the Unknown text, not the None text used by the operation
        /// methods, and Worker uses the worker-task message. An unlisted source throws.
        /// </summary>
        public static string LogSourceToDisplay(LogSource logSource)
        {
            string displayText;
            switch (logSource)
            {
                case LogSource.None:
                    displayText = MSG.TaskLocalization_Unknown();
                    break;
                case LogSource.Scheduler:
                    displayText = MSG.TaskLocalization_Scheduler();
                    break;
                case LogSource.RefreshTask:
                    displayText = MSG.TaskLocalization_RefreshTask();
                    break;
                case LogSource.LogFlushTask:
                    displayText = MSG.TaskLocalization_LogFlushTask();
                    break;
                case LogSource.Worker:
                    displayText = MSG.TaskLocalization_WorkerTask();
                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(LogSource), logSource));
            }

            return displayText;

        }

        /// <summary>
        /// Debug, Info, Warning and Error have text. Any other LogLevel value throws, so log levels
        /// have no fallback text.
        /// </summary>
        public static string LogLevelToDisplay(LogLevel logLevel)
        {
            string displayText;

            switch (logLevel)
            {
                case LogLevel.Debug:
                    displayText = MSG.TaskLocalization_Debug();
                    break;
                case LogLevel.Info:
                    displayText = MSG.TaskLocalization_Info();
                    break;
                case LogLevel.Warning:
                    displayText = MSG.TaskLocalization_Warning();
                    break;
                case LogLevel.Error:
                    displayText = MSG.TaskLocalization_Error();
                    break;
                default:
                    throw new Exception(string.Format("Unknown {0} '{1}'", nameof(LogLevel), logLevel));
            }
            return displayText;
        }
    }
}
