using System;

namespace Renraro.Data
{
    public static class DateTimeUtil
    {
        public static DateTime NowInUtcTime => DateTime.UtcNow;

        /// <summary>
        /// The current time in the given zone; the *Date zones give midnight of the current day.
        /// Database time needs a database connection and TimeZoneName a zone name, so those throw.
        /// </summary>
        public static DateTime NowInTimeZoneTypeTime(TimeZoneType timeZoneType)
        {
            switch (timeZoneType)
            {
                case TimeZoneType.Utc:
                    return DateTime.UtcNow;
                case TimeZoneType.UtcDate:
                    return DateTime.UtcNow.Date;
                case TimeZoneType.Client:
                    return DateTime.Now;
                case TimeZoneType.ClientDate:
                    return DateTime.Today;
                default:
                    throw new NotSupportedException($"The current time in time zone type {timeZoneType} is not available here.");
            }
        }
    }
}
