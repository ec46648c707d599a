using System;

namespace Renraro.DateTimeUtil
{
    /// <summary>
    /// Adds model specific extension methods
    /// </summary>
    public static class DateTimeExtensionMethods
    {
        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string. Returns "(null)" if no date is set</returns>
        public static string ToDisplay(this DateTime? dateTime)
        {
            // Null yields "(null)", unlike the "-" or empty string from DateTimeDisplayHelper.
            if (dateTime == null)
                return "(null)";
            return dateTime.Value.ToDisplay();
        }

        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string.</returns>
        public static string ToDisplay(this DateTime dateTime)
        {
            // No culture is passed, so the current culture supplies the ":" time separator and the
            // calendar.
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string. Returns "(null)" if no date is set</returns>
        public static string ToDisplayWithMilliSeconds(this DateTime? dateTime)
        {
            if (dateTime == null)
                return "(null)";
            return dateTime.Value.ToDisplayWithMilliSeconds();
        }

        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string.</returns>
        public static string ToDisplayWithMilliSeconds(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>
        /// The invariant culture keeps the text identical on every machine, which suits logs and
        /// comparisons, unlike ToDisplayWithMilliSeconds.
        /// </summary>
        public static string ToInvariantWithMilliSeconds(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string. Returns "(null)" if no date is set</returns>
        public static string ToDisplayTimeOnly(this DateTime? dateTime)
        {
            if (dateTime == null)
                return "(null)";
            return dateTime.Value.ToDisplayTimeOnly();
        }

        /// <summary>
        /// Returns the string for the selected date
        /// </summary>
        /// <param name="dateTime">The selected date</param>
        /// <returns>The date as display string.</returns>
        public static string ToDisplayTimeOnly(this DateTime dateTime)
        {
            return dateTime.ToString("HH:mm:ss");
        }

        /// <summary>
        /// Null yields "(null)", like the other nullable overloads in this class.
        /// </summary>
        public static string ToDisplayTimeOnlyWithMilliSeconds(this DateTime? dateTime)
        {
            if (dateTime == null)
                return "(null)";
            return dateTime.Value.ToDisplayTimeOnlyWithMilliSeconds();
        }

        public static string ToDisplayTimeOnlyWithMilliSeconds(this DateTime dateTime)
        {
            return dateTime.ToString("HH:mm:ss.fff");
        }

        /// <summary>
        /// Null yields "(null)" rather than a tick count.
        /// </summary>
        public static string ToDisplayTimeOnlyWithTicks(this DateTime? dateTime)
        {
            if (dateTime == null)
                return "(null)";
            return dateTime.Value.ToDisplayTimeOnlyWithTicks();
        }

        /// <summary>
        /// Despite the name, the output includes the full date as well as the time.
        /// </summary>
        public static string ToDisplayTimeOnlyWithTicks(this DateTime dateTime)
        {
            // Ticks are appended in parentheses, so two values that print the same milliseconds
            // can still be told apart.
            return string.Format("{0} ({1})", dateTime.ToDisplayWithMilliSeconds(), dateTime.Ticks);
        }

        /// <summary>
        /// Drops the sub-second ticks and keeps the offset.
        /// </summary>
        public static DateTimeOffset RoundToSeconds(this DateTimeOffset dateTimeOffset)
        {
            return new DateTimeOffset(dateTimeOffset.Ticks - dateTimeOffset.Ticks % TimeSpan.TicksPerSecond, dateTimeOffset.Offset);
        }

        /// <summary>
        /// Drops the sub-second ticks and gives the result the given kind.
        /// </summary>
        public static DateTime RoundToSeconds(this DateTime dateTime, DateTimeKind kind)
        {
            return new DateTime(dateTime.Ticks - dateTime.Ticks % TimeSpan.TicksPerSecond, kind);
        }
    }
}
