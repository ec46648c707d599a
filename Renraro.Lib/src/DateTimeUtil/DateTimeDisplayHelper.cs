/*
 * Formats UTC date-times as local-time strings for display. Most of these helpers convert to local
 * time first, because the today and yesterday checks compare against DateTime.Now. Null input
 * gives an empty string or "-", depending on the method. A value from today or yesterday is shown
 * as a localized phrase around the time only; any other value gets the full yyyy-MM-dd date.
 */
using System;
using System.Globalization;

namespace Renraro.DateTimeUtil
{
    public static class DateTimeDisplayHelper
    {
        public static string UtcTimeToLocalTimeDisplayNoDateIfTodayOrYesterday(DateTime? utcDateTime, bool includeMs = false)
        {
            if (!utcDateTime.HasValue)
                return string.Empty;

            // The conversion happens before the today and yesterday checks, so the day boundary is
            // the local midnight, not the UTC one.
            return DisplayNoDateIfTodayOrYesterday(utcDateTime.Value.ToLocalTime(), includeMs);
        }

        private static string DisplayNoDateIfTodayOrYesterday(DateTime? dateTime, bool includeMs = false)
        {
            if (!dateTime.HasValue)
                return string.Empty;

            DateTime da = dateTime.Value;
            string displayDateTime;

            if (IsToday(da))
            {
                displayDateTime = MSG.DateTimeDisplayHelper_TodayAtX(OutputTimeWithMs(da, includeMs));
            }
            else if (IsYesterday(da))
            {
                displayDateTime = MSG.DateTimeHelper_YesterdayAtX(OutputTimeWithMs(da, includeMs));
            }
            else
            {
                // Dates older than yesterday, or in the future, fall through to the full date
                // format.
                displayDateTime = da.ToString(includeMs ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss");
            }
            return displayDateTime;
        }

        public static string OutputTimeWithMs(DateTime localDateTime, bool includeMs = false)
        {
            return localDateTime.ToString(includeMs ? "HH:mm:ss.fff" : "HH:mm:ss");
        }

        public static string UtcDateTimeToLocalDisplayString(this DateTimeOffset? dateTimeOffset, CultureInfo cultureInfo)
        {
            // LocalDateTime has Kind Local, so the ToLocalTime call in the overload leaves it
            // unchanged.
            return dateTimeOffset.HasValue ? UtcDateTimeToLocalDisplayString(dateTimeOffset.Value.LocalDateTime, cultureInfo): "-";
        }

        public static string UtcDateTimeToLocalDisplayString(this DateTime? dateTime, CultureInfo cultureInfo = null)
        {
            if (!dateTime.HasValue)
                return "-";

            // A value whose Kind is Unspecified is treated by ToLocalTime as UTC.
            DateTime localTime = dateTime.Value.ToLocalTime();
            if (cultureInfo != null)
            {
                // A culture is passed without a format string, so the culture's general date and
                // time pattern is used.
                return localTime.ToString(cultureInfo);
            }
            return localTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string UtcTimeToLocalTimeDisplay(DateTime? utcDateTime, DatetimeDisplayKind datetimeDisplayKind, bool includeMs = false)
        {
            // utcDateTime as string
            if (!utcDateTime.HasValue)
                return string.Empty;

            DateTime date = utcDateTime.Value.ToLocalTime();
            string valueAsString = "";
            // Any display kind not listed here returns an empty string.
            switch (datetimeDisplayKind)
            {
                case DatetimeDisplayKind.Datetime:
                    valueAsString = date.ToString(includeMs ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss");
                    break;
                case DatetimeDisplayKind.DateOnly:
                    valueAsString = date.ToString("yyyy-MM-dd");
                    break;
                case DatetimeDisplayKind.TimeOnly:
                    valueAsString = date.ToString(includeMs ? "HH:mm:ss.fff" : "HH:mm:ss");
                    break;
            }
            return valueAsString;
        }

        /// <summary>
        /// Needs to be in local time, not utc.
        /// </summary>
        public static bool IsToday(DateTime localDateTime)
        {
            return IsSameDay(localDateTime, DateTime.Now);
        }

        public static bool IsYesterday(DateTime localDateTime)
        {
            // AddDays handles month and year rollover. If now is 1 March, yesterday is the last
            // day of February.
            return IsSameDay(localDateTime, DateTime.Now.AddDays(-1));
        }

        public static bool IsSameDay(DateTime dateX, DateTime dateY)
        {
            // Only calendar parts are compared. For example, 23:59 and 00:01 on the next day
            // differ, while Kind is ignored.
            return dateX.Day == dateY.Day && dateX.Month == dateY.Month && dateX.Year == dateY.Year;
        }
    }
}
