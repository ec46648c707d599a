/*
 * Names three display choices for date-time values and fixed format strings using year-month-day
 * order, 24-hour time and optional milliseconds.
 */
namespace Renraro.DateTimeUtil
{
    public enum DatetimeDisplayKind
    {
        Datetime,
        DateOnly,
        TimeOnly
    }

    public static class DateTimeConstants
    {
        public const string DateTimeFormatIncludeMilliSeconds = "yyyy-MM-dd HH:mm:ss.fff";
        public const string DateTimeFormatSeconds = "yyyy-MM-dd HH:mm:ss";
        public const string DateFormat = "yyyy-MM-dd";
        public const string TimeFormatSeconds = "HH:mm:ss";
        /// <summary>
        /// Same pattern as TimeFormatSeconds, so either name renders 09:05:03.
        /// </summary>
        public const string TimeOnly = "HH:mm:ss";
        public const string TimeOnlyWithMilliSeconds = "HH:mm:ss.fff";
    }
}
