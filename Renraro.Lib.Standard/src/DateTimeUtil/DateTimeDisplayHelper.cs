/*
 * Turns nullable timestamps into display strings in local time. The public entry points convert
 * with ToLocalTime, which treats an Unspecified kind as UTC and leaves a Local kind unchanged.
 * They then format with fixed patterns or a given culture. The today/yesterday path checks the
 * local value against DateTime.Now through IsToday and IsYesterday, which both reduce to
 * IsSameDay, and wraps the time in localized text. A missing value gives an empty string or a
 * dash, depending on the method.
 */
using System;
using System.Globalization;
using Renraro.Localization;

namespace Renraro.DateTimeUtil
{
    public static class DateTimeDisplayHelper
    {
        public static string UtcTimeToLocalTimeDisplayNoDateIfTodayOrYesterday(DateTime? utcDateTime, bool includeMs = false)
        {
            if (utcDateTime == null)
                return string.Empty;
            var localDT = utcDateTime.Value.ToLocalTime();
            var result = DisplayNoDateIfTodayOrYesterday(localDT, includeMs);
            return result;
        }

        static string DisplayNoDateIfTodayOrYesterday(DateTime? dateTime, bool includeMs = false)
        {
            if (dateTime == null)
                return string.Empty;

            var dt = dateTime.Value;

            // Today is tested before yesterday; a value from any other day, earlier or later,
            // falls through to the full date and time.
            if (IsToday(dt))
                return LOC.TEXT(Renraro.Localization.LOC.ID._201, OutputTimeWithMs(dt, includeMs));

            if (IsYesterday(dt))
                return LOC.TEXT(Renraro.Localization.LOC.ID._202, OutputTimeWithMs(dt, includeMs));

            return dt.ToString(includeMs ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss");
        }

        public static string OutputTimeWithMs(DateTime localDateTime, bool includeMs = false)
        {
            string output = localDateTime.ToString(includeMs ? "HH:mm:ss.fff" : "HH:mm:ss");
            return output;
        }

        public static string UtcDateTimeToLocalDisplayString(this DateTimeOffset? dateTimeOffset, CultureInfo cultureInfo)
        {
            if (!dateTimeOffset.HasValue)
            {
                return "-";
            }

            // LocalDateTime already has Local kind, so the ToLocalTime call in the other overload
            // leaves it unchanged.
            return UtcDateTimeToLocalDisplayString(dateTimeOffset.Value.LocalDateTime, cultureInfo);
        }

        public static string UtcDateTimeToLocalDisplayString(this DateTime? dateTime, CultureInfo? cultureInfo = null)
        {
            if (dateTime == null)
                return "-";
            var localDT = dateTime.Value.ToLocalTime();
            // With a culture, that culture's general date and time pattern replaces the fixed
            // pattern.
            if (cultureInfo != null)
                return localDT.ToString(cultureInfo);
            return localDT.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string UtcTimeToLocalTimeDisplay(DateTime? utcDateTime, DatetimeDisplayKind datetimeDisplayKind, bool includeMs = false)
        {
            if (utcDateTime == null)
                return string.Empty;
            var localDT = utcDateTime.Value.ToLocalTime();
            string output = "";
            if (datetimeDisplayKind == DatetimeDisplayKind.Datetime)
                output = localDT.ToString(includeMs ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss");
            else if (datetimeDisplayKind == DatetimeDisplayKind.DateOnly)
                output = localDT.ToString("yyyy-MM-dd");
            else if (datetimeDisplayKind == DatetimeDisplayKind.TimeOnly)
                output = localDT.ToString(includeMs ? "HH:mm:ss.fff" : "HH:mm:ss");
            // A kind not matched above returns an empty string.
            return output;
        }

        public static bool IsToday(DateTime localDateTime)
        {
            var actual = IsSameDay(localDateTime, DateTime.Now);
            return actual;
        }

        public static bool IsYesterday(DateTime localDateTime)
        {
            var actual = IsSameDay(localDateTime, DateTime.Now.AddDays(-1));
            return actual;
        }

        public static bool IsSameDay(DateTime dateX, DateTime dateY)
        {
            // Compares calendar fields only, so 23:59 and 00:01 of the next day differ, while the
            // time of day and the kind are ignored.
            var actual = (dateX.Day == dateY.Day) && (dateX.Month == dateY.Month) && (dateX.Year == dateY.Year);
            return actual;
        }
    }
}
