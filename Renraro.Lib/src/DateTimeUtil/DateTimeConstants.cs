/*
 * String format patterns for DateTime formatting and parsing; TimeOnly and TimeFormatSeconds hold
 * the same pattern.
 */
namespace Renraro.DateTimeUtil
{
    public static class DateTimeConstants
    {
        public const string DateTimeFormatIncludeMilliSeconds = "yyyy-MM-dd HH:mm:ss.fff";
        public const string DateTimeFormatSeconds = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Date only, e.g. 2024-03-05.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd";
        public const string TimeFormatSeconds = "HH:mm:ss";
        public const string TimeOnly = "HH:mm:ss";
        public const string TimeOnlyWithMilliSeconds = "HH:mm:ss.fff";
    }
}
