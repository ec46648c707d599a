/*
 * Turns scheduling-related enum values into display strings, mostly by casting a fixed integer to
 * LOC.ID and passing it to LOC.TEXT. Each method takes one value, switches on it and returns at
 * once. The class holds no state, so the methods can be called in any order. Values without a case
 * are handled in one of three ways. Nine methods return an empty string, TaskStatus and
 * TaskLastRunResult fall back to a fixed looked-up text, and Frequency in the recurrence view,
 * OperationType, OperationStatus, LogSource and LogLevel throw.
 */
using Renraro.Localization;
using Renraro.Scheduling;
using System;

namespace Renraro.Scheduling {
    /// <summary>
    /// The class is static with no fields, and nothing is cached here: every call performs a fresh
    /// LOC.TEXT lookup.
    /// </summary>
    public static class TaskLocalization {
        /// <summary>
        /// For every mode but Debug the result is an empty string, which adds nothing when
        /// concatenated. For Debug, a looked-up text "X" comes back as "(X)".
        /// </summary>
        public static string GetDebugModeDisplayText(OperationMode operationMode) {
            var result = operationMode == OperationMode.Debug ? "(" + LOC.TEXT((LOC.ID)1942) + ")" : "";
            return result;
        }

        /// <summary>
        /// Once and Monthly return a literal dash instead of a lookup, and None has its own text
        /// here, unlike in FrequencyToTextScheduleEdit. Any value outside the eight cases, such as
        /// an integer cast to Frequency, leaves the switch and reaches the exception below.
        /// </summary>
        public static string FrequencyToTextRecurGUI(Frequency frequency) {
            switch (frequency) {
                case Frequency.None:
                    return LOC.TEXT((LOC.ID)1971);
                case Frequency.Once:
                    return "-";
                case Frequency.Secondly:
                    return LOC.TEXT((LOC.ID)1986);
                case Frequency.Minutely:
                    return LOC.TEXT((LOC.ID)1966);
                case Frequency.Hourly:
                    return LOC.TEXT((LOC.ID)1955);
                case Frequency.Daily:
                    return LOC.TEXT((LOC.ID)1939);
                case Frequency.Weekly:
                    return LOC.TEXT((LOC.ID)2007);
                case Frequency.Monthly:
                    return "-";
            }

            // For an unnamed value such as 42 the message reads "Not supported Frequency '42'",
            // because formatting an enum value with no matching member prints its number.
            throw new Exception(String.Format("Not supported {0} '{1}'", nameof(Frequency), frequency));
        }

        /// <summary>
        /// Only the two monthly kinds have text, and every other value gives "".
        /// </summary>
        public static string MonthlySchedulingKindToText(MonthlySchedulingKind kind) {
            switch (kind) {
                case MonthlySchedulingKind.MonthlyDay:
                    return LOC.TEXT((LOC.ID)1940);
                case MonthlySchedulingKind.MonthlyWeekday:
                    return LOC.TEXT((LOC.ID)2005);
            }
            return "";
        }

        /// <summary>
        /// Uses lookups separate from FrequencyToTextRecurGUI for the same frequencies. None has no
        /// case here, so None and unnamed values return an empty string instead of throwing.
        /// </summary>
        public static string FrequencyToTextScheduleEdit(Frequency frequency) {
            switch (frequency) {
                case Frequency.Once:
                    return LOC.TEXT((LOC.ID)1980);
                case Frequency.Secondly:
                    return LOC.TEXT((LOC.ID)1985);
                case Frequency.Minutely:
                    return LOC.TEXT((LOC.ID)1965);
                case Frequency.Hourly:
                    return LOC.TEXT((LOC.ID)1954);
                case Frequency.Daily:
                    return LOC.TEXT((LOC.ID)1938);
                case Frequency.Weekly:
                    return LOC.TEXT((LOC.ID)2006);
                case Frequency.Monthly:
                    return LOC.TEXT((LOC.ID)1969);
            }
            return "";
        }

        /// <summary>
        /// All seven DayOfWeek members are covered, so the empty fallback is reached only by values
        /// cast from outside 0 to 6.
        /// </summary>
        public static string DayOfWeekToText(DayOfWeek dayOfWeek) {
            switch (dayOfWeek) {
                case DayOfWeek.Monday:
                    return LOC.TEXT((LOC.ID)1968);
                case DayOfWeek.Tuesday:
                    return LOC.TEXT((LOC.ID)2000);
                case DayOfWeek.Wednesday:
                    return LOC.TEXT((LOC.ID)2004);
                case DayOfWeek.Thursday:
                    return LOC.TEXT((LOC.ID)1998);
                case DayOfWeek.Friday:
                    return LOC.TEXT((LOC.ID)1953);
                case DayOfWeek.Saturday:
                    return LOC.TEXT((LOC.ID)1982);
                case DayOfWeek.Sunday:
                    return LOC.TEXT((LOC.ID)1995);
            }
            return "";
        }

        /// <summary>
        /// Mirrors DayOfWeekToText but gives each day a separate lookup of its own. Its empty
        /// fallback likewise applies only to values outside 0 to 6.
        /// </summary>
        public static string DayOfWeekToShortText(DayOfWeek dayOfWeek) {
            switch (dayOfWeek) {
                case DayOfWeek.Monday:
                    return LOC.TEXT((LOC.ID)1967);
                case DayOfWeek.Tuesday:
                    return LOC.TEXT((LOC.ID)1999);
                case DayOfWeek.Wednesday:
                    return LOC.TEXT((LOC.ID)2003);
                case DayOfWeek.Thursday:
                    return LOC.TEXT((LOC.ID)1997);
                case DayOfWeek.Friday:
                    return LOC.TEXT((LOC.ID)1952);
                case DayOfWeek.Saturday:
                    return LOC.TEXT((LOC.ID)1981);
                case DayOfWeek.Sunday:
                    return LOC.TEXT((LOC.ID)1994);
            }
            return "";
        }

        /// <summary>
        /// Only the six listed occurrences have text. Anything else gives an empty string.
        /// </summary>
        public static string WeekdayOccurrenceToText(WeekdayOccurrence occurrence) {
            // SecondToLast is looked up through a named LOC.ID member while the other five cast
            // integers. Both are LOC.ID values and reach LOC.TEXT the same way.
            switch (occurrence) {
                case WeekdayOccurrence.First:
                    return LOC.TEXT((LOC.ID)1950);
                case WeekdayOccurrence.Second:
                    return LOC.TEXT((LOC.ID)1984);
                case WeekdayOccurrence.Third:
                    return LOC.TEXT((LOC.ID)1996);
                case WeekdayOccurrence.Fourth:
                    return LOC.TEXT((LOC.ID)1951);
                case WeekdayOccurrence.Last:
                    return LOC.TEXT((LOC.ID)1961);
                case WeekdayOccurrence.SecondToLast:
                    return LOC.TEXT(LOC.ID.TaskLocalization_SecondTolast);
            }
            return "";
        }

        /// <summary>
        /// All twelve named months map to a lookup, and anything else gives "".
        /// </summary>
        public static string MonthOfYearToText(MonthOfYear value) {
            switch (value) {
                case MonthOfYear.January:
                    return LOC.TEXT((LOC.ID)1958);
                case MonthOfYear.February:
                    return LOC.TEXT((LOC.ID)1949);
                case MonthOfYear.March:
                    return LOC.TEXT((LOC.ID)1963);
                case MonthOfYear.April:
                    return LOC.TEXT((LOC.ID)1935);
                case MonthOfYear.May:
                    return LOC.TEXT((LOC.ID)1964);
                case MonthOfYear.June:
                    return LOC.TEXT((LOC.ID)1960);
                case MonthOfYear.July:
                    return LOC.TEXT((LOC.ID)1959);
                case MonthOfYear.August:
                    return LOC.TEXT((LOC.ID)1936);
                case MonthOfYear.September:
                    return LOC.TEXT((LOC.ID)1987);
                case MonthOfYear.October:
                    return LOC.TEXT((LOC.ID)1973);
                case MonthOfYear.November:
                    return LOC.TEXT((LOC.ID)1972);
                case MonthOfYear.December:
                    return LOC.TEXT((LOC.ID)1943);
            }
            return "";
        }

        /// <summary>
        /// Only OnASchedule has text, and every other TriggerType value returns "".
        /// </summary>
        public static string TriggerTypeToText(TriggerType type) {
            if (type == TriggerType.OnASchedule) {
                return LOC.TEXT((LOC.ID)1974);
            }
            return "";
        }

        /// <summary>
        /// Eight retry intervals are listed. Any other value gives "", which TaskRetrySecondsToText
        /// passes through unchanged.
        /// </summary>
        public static string TaskRetryFrequencyToText(TaskRetryFrequency frequency) {
            switch (frequency) {
                case TaskRetryFrequency.Immediately:
                    return LOC.TEXT((LOC.ID)1956);
                case TaskRetryFrequency.OneMinute:
                    return LOC.TEXT((LOC.ID)1931);
                case TaskRetryFrequency.FiveMinutes:
                    return LOC.TEXT((LOC.ID)1934);
                case TaskRetryFrequency.TenMinutes:
                    return LOC.TEXT((LOC.ID)1928);
                case TaskRetryFrequency.FifteenMinutes:
                    return LOC.TEXT((LOC.ID)1929);
                case TaskRetryFrequency.ThirtyMinutes:
                    return LOC.TEXT((LOC.ID)1933);
                case TaskRetryFrequency.OneHour:
                    return LOC.TEXT((LOC.ID)1930);
                case TaskRetryFrequency.TwoHours:
                    return LOC.TEXT((LOC.ID)1932);
            }

            return "";
        }

        /// <summary>
        /// Works in two steps. EnumHelper.SecondsToRetryFrequency turns the second count into a
        /// TaskRetryFrequency, and TaskRetryFrequencyToText then renders it. The result is empty
        /// whenever the converted value is not one of the eight listed there.
        /// </summary>
        public static string TaskRetrySecondsToText(int seconds) {
            var frequency = EnumHelper.SecondsToRetryFrequency(seconds);
            var result = TaskRetryFrequencyToText(frequency);
            return result;
        }

        /// <summary>
        /// Thirteen action types have text, including the three test tasks. A type with no case
        /// here displays as "" rather than failing, so a newly added action type shows blank until
        /// a case is written.
        /// </summary>
        public static string TaskActionTypeToText(TaskActionType type) {
            switch (type) {
                case TaskActionType.ExecuteAction:
                    return LOC.TEXT((LOC.ID)1667);
                case TaskActionType.UpdateDashboardWidgetResultCache:
                    return LOC.TEXT((LOC.ID)1694);
                case TaskActionType.System_DeleteOldLogEntries:
                    return LOC.TEXT((LOC.ID)1662);
                case TaskActionType.System_DeleteSystemLogEntries:
                    return LOC.TEXT((LOC.ID)1664);
                case TaskActionType.System_UpdateDatabaseStatistics:
                    return LOC.TEXT((LOC.ID)1691);
                case TaskActionType.System_RebuildDatabaseIndices:
                    return LOC.TEXT((LOC.ID)1674);
                case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
                    return LOC.TEXT((LOC.ID)1687);
                case TaskActionType.SynchronizeContentStores:
                    return LOC.TEXT((LOC.ID)1686);
                case TaskActionType.System_UpdateLicense:
                    return LOC.TEXT((LOC.ID)1692);
                case TaskActionType.System_DeleteBinaries:
                    return LOC.TEXT((LOC.ID)1661);
                case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                    return LOC.TEXT((LOC.ID)1688);
                case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                    return LOC.TEXT((LOC.ID)1689);
                case TaskActionType.TestTask_RunsIndefinitely:
                    return LOC.TEXT((LOC.ID)1690);
            }
            return "";
        }

        /// <summary>
        /// Only Ready and Running are named. Every other status shows the fallback lookup at the
        /// end, which is the same lookup LogSource.None uses in LogSourceToDisplay.
        /// </summary>
        public static string TaskStatusToDisplay(TaskStatus taskStatus) {
            switch (taskStatus) {
                case TaskStatus.Ready:
                    return LOC.TEXT((LOC.ID)1977);
                case TaskStatus.Running:
                    return LOC.TEXT((LOC.ID)1979);
            }

            return LOC.TEXT((LOC.ID)2001);
        }

        /// <summary>
        /// Four results are named, and any other value falls back to the same lookup as
        /// TaskStatusToDisplay's fallback. Failed shares its lookup with OperationStatus.Failed,
        /// and Warning shares one with LogLevel.Warning, so changing one of those text entries
        /// changes several displays.
        /// </summary>
        public static string TaskLastRunResultToDisplay(TaskLastRunResult lastRunResult) {
            switch (lastRunResult) {
                case TaskLastRunResult.NeverRun:
                    return LOC.TEXT((LOC.ID)1970);
                case TaskLastRunResult.Failed:
                    return LOC.TEXT((LOC.ID)1948);
                case TaskLastRunResult.Warning:
                    return LOC.TEXT((LOC.ID)2002);
                case TaskLastRunResult.Success:
                    return LOC.TEXT((LOC.ID)1993);
            }

            return LOC.TEXT((LOC.ID)2001);
        }

        /// <summary>
        /// None shares its lookup with Frequency.None in the recurrence view and with
        /// OperationStatus.None. Start, Stop, Created, Edited and Deleted are the five values
        /// TaskHelper.IsOperationTypeReleatedToTask reports as task-related, while SettingsChanged
        /// and Ping are not in that list.
        /// </summary>
        public static string OperationTypeToDisplay(OperationType operationType) {
            switch (operationType) {
                case OperationType.None:
                    return LOC.TEXT((LOC.ID)1971);
                case OperationType.Start:
                    return LOC.TEXT((LOC.ID)1989);
                case OperationType.Stop:
                    return LOC.TEXT((LOC.ID)1991);
                case OperationType.Created:
                    return LOC.TEXT((LOC.ID)1937);
                case OperationType.Edited:
                    return LOC.TEXT((LOC.ID)1945);
                case OperationType.Deleted:
                    return LOC.TEXT((LOC.ID)1944);
                case OperationType.SettingsChanged:
                    return LOC.TEXT((LOC.ID)1988);
                case OperationType.Ping:
                    return LOC.TEXT((LOC.ID)1976);
            }
            // An unlisted operation type throws rather than producing empty text, so adding an
            // OperationType member requires a case above.
            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(OperationType), operationType));
        }

        /// <summary>
        /// Six statuses are listed, and any other value throws with the enum name and value in the
        /// message.
        /// </summary>
        public static string OperationStatusToDisplay(OperationStatus operationStatus) {
            switch (operationStatus) {
                case OperationStatus.None:
                    return LOC.TEXT((LOC.ID)1971);
                case OperationStatus.Pending:
                    return LOC.TEXT((LOC.ID)1975);
                case OperationStatus.Enqueued:
                    return LOC.TEXT((LOC.ID)1946);
                case OperationStatus.Started:
                    return LOC.TEXT((LOC.ID)1990);
                case OperationStatus.Failed:
                    return LOC.TEXT((LOC.ID)1948);
                case OperationStatus.Succeeded:
                    return LOC.TEXT((LOC.ID)1992);
            }
            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(OperationStatus), operationStatus));
        }

        /// <summary>
        /// None is not an error here, because it maps to the same fallback text used for unnamed
        /// task statuses. Only values with no case reach the exception.
        /// </summary>
        public static string LogSourceToDisplay(LogSource logSource) {
            switch (logSource) {
                case LogSource.None:
                    return LOC.TEXT((LOC.ID)2001);
                case LogSource.Scheduler:
                    return LOC.TEXT((LOC.ID)1983);
                case LogSource.RefreshTask:
                    return LOC.TEXT((LOC.ID)1978);
                case LogSource.LogFlushTask:
                    return LOC.TEXT((LOC.ID)1962);
                case LogSource.Worker:
                    return LOC.TEXT((LOC.ID)2008);
            }
            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(LogSource), logSource));
        }

        /// <summary>
        /// Four levels are mapped, and anything else throws. Warning reuses the lookup of
        /// TaskLastRunResult.Warning.
        /// </summary>
        public static string LogLevelToDisplay(LogLevel logLevel) {
            switch (logLevel) {
                case LogLevel.Debug:
                    return LOC.TEXT((LOC.ID)1941);
                case LogLevel.Info:
                    return LOC.TEXT((LOC.ID)1957);
                case LogLevel.Warning:
                    return LOC.TEXT((LOC.ID)2002);
                case LogLevel.Error:
                    return LOC.TEXT((LOC.ID)1947);
            }
            throw new Exception(String.Format("Unknown {0} '{1}'", nameof(LogLevel), logLevel));
        }
    }
}
