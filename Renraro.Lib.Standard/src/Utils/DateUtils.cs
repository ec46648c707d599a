/*
 * Formats time spans as readable unit strings down to a chosen resolution, and formats dates with
 * a millisecond timestamp pattern under the invariant culture. GetNiceTimeIntervalString peels off
 * whole days, hours, minutes and seconds in turn, subtracting each from the interval.
 * getUnitsString supplies short or full unit names. UtcDateInLocalKindToLocalDateString formats a
 * value through GetDateString and parses it back, reading the clock time as UTC.
 */
using Renraro.Lib.Exceptions;
using System;
using System.Globalization;

namespace Renraro.Utils
{
    public static class DateUtils
    {
        /// <summary>
        /// Ordered from largest to smallest unit; the resolution is the smallest unit printed.
        /// </summary>
        public enum TimeIntervalResolution
        {
            Days,
            Hours,
            Minutes,
            Seconds,
            Milliseconds
        }

        public static string GetNiceTimeIntervalString( TimeSpan timeInterval, bool useFullUnits = false,
            TimeIntervalResolution resolution = TimeIntervalResolution.Milliseconds )
        {
            // A zero interval prints only the resolution unit, e.g. "0 ms." by default or "0
            // hours" with full units at Hours resolution.
            if ( timeInterval == TimeSpan.Zero )
            {
                string zeroUnitString = getUnitsString( resolution, useFullUnits );
                return $"0 {zeroUnitString}";
            }
            string toReturn = "";

            int days = Convert.ToInt32( Math.Floor( timeInterval.TotalDays ) );
            // A zero unit is skipped unless it is the resolution, so middle units can vanish. For
            // example, 1 day, 2 h, 0 min and 5.3 s at millisecond resolution gives "1 d. 2 h. 5 s.
            // 300 ms.".
            if ( ( days > 0 ) || ( resolution == TimeIntervalResolution.Days ) )
            {
                string units = getUnitsString( TimeIntervalResolution.Days, useFullUnits );
                toReturn += $"{days} {units} ";
                // Subtracting the counted days makes the next TotalHours measure only the
                // remainder.
                timeInterval -= new TimeSpan( days, 0, 0, 0 );
            }
            // Everything below the resolution is dropped by the floors, so 90 minutes at Hours
            // resolution yields "1 h.".
            if ( resolution == TimeIntervalResolution.Days )
            {
                return toReturn?.Trim();
            }

            int hours = Convert.ToInt32( Math.Floor( timeInterval.TotalHours ) );
            if ( ( hours > 0 ) || ( resolution == TimeIntervalResolution.Hours ) )
            {
                string units = getUnitsString( TimeIntervalResolution.Hours, useFullUnits );
                toReturn += $"{hours} {units} ";
                timeInterval -= new TimeSpan( hours, 0, 0 );
            }
            if ( resolution == TimeIntervalResolution.Hours )
            {
                return toReturn?.Trim();
            }

            int minutes = Convert.ToInt32( Math.Floor( timeInterval.TotalMinutes ) );
            if ( ( minutes > 0 ) || ( resolution == TimeIntervalResolution.Minutes ) )
            {
                string units = getUnitsString( TimeIntervalResolution.Minutes, useFullUnits );
                toReturn += $"{minutes} {units} ";
                timeInterval -= new TimeSpan( 0, minutes, 0 );
            }
            if ( resolution == TimeIntervalResolution.Minutes )
            {
                return toReturn?.Trim();
            }

            int seconds = Convert.ToInt32( Math.Floor( timeInterval.TotalSeconds ) );
            if ( ( seconds > 0 ) || ( resolution == TimeIntervalResolution.Seconds ) )
            {
                string units = getUnitsString( TimeIntervalResolution.Seconds, useFullUnits );
                toReturn += $"{seconds} {units} ";
                timeInterval -= new TimeSpan( 0, 0, seconds );
            }
            if ( resolution == TimeIntervalResolution.Seconds )
            {
                return toReturn?.Trim();
            }

            // Rounds up, so a 0.2 ms remainder prints as "1 ms.". Milliseconds are always printed,
            // even when zero, as in "5 s. 0 ms.".
            int milliseconds = Convert.ToInt32( Math.Ceiling( timeInterval.TotalMilliseconds ) );
            {
                string units = getUnitsString( TimeIntervalResolution.Milliseconds, useFullUnits );
                toReturn += $"{milliseconds} {units}";
                return toReturn?.Trim();
            }
        }

        private static string getUnitsString( TimeIntervalResolution timeResolution, bool useFullUnits = false )
        {
            if ( useFullUnits == true )
            {
                // Full units are the lower-cased enum name, always plural, e.g. "1 days".
                return timeResolution.ToString().ToLower();
            }

            switch ( timeResolution )
            {
                case TimeIntervalResolution.Days:
                    return "d.";

                case TimeIntervalResolution.Hours:
                    return "h.";

                case TimeIntervalResolution.Minutes:
                    return "min.";

                case TimeIntervalResolution.Seconds:
                    return "s.";

                case TimeIntervalResolution.Milliseconds:
                default:
                    return "ms.";
            }
        }

        /// <summary>
        /// A null date is replaced by the current UTC time. The default pattern appends a literal Z
        /// whatever the value's Kind, without converting the value.
        /// </summary>
        public static string GetDateString( DateTime? date = null, string dateFormat = @"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ" )
        {
            date ??= DateTime.UtcNow;
            if ( date == null )
            {
                return null;
            }

            var dateAsString = date.Value.ToString( dateFormat, CultureInfo.InvariantCulture );
            return dateAsString;
        }

        public static DateTime UtcDateInLocalKindToLocalDateString( DateTime utcDateInLocalKind )
        {
            var dateString = GetDateString( utcDateInLocalKind );
            // Convert.ToDateTime parses the Z-suffixed text as UTC and converts it to the
            // machine's local time, so the input's clock value is read as UTC. Sub-millisecond
            // precision is lost.
            var localDate = Convert.ToDateTime( dateString );

            return localDate;
        }
    }
}
