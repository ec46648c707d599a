/*
 * Static helpers for the scheduler's calendar rules and display text: tests for a day's position
 * in its month, moving a date back to the start of its week or month, time-of-day formatting, UTC
 * offset labels, English phrases for day, month and occurrence lists, and stepping past a
 * daylight-saving gap. The methods keep no state. ToHHMMSS forwards to TimespanToHHMMSS, and each
 * list-phrase builder formats its items with the matching single-item method.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
    public static class DateTimeHelper
    {
        public static bool IsLastDayOfMonth(this DateTime dateTime)
        {
            return DateTime.DaysInMonth(dateTime.Year, dateTime.Month) == dateTime.Day;
        }
        /// <summary>
        /// True when the date falls in the last seven days of its month, which makes it the last
        /// occurrence of its weekday. In a 31-day month, day 25 gives 25 + 7 = 32 &gt; 31, so it is
        /// true; day 24 gives 31, which is not greater, so it is false.
        /// </summary>
        public static bool IsLastWeekdayOfMonth(this DateTime dateTime)
        {
            var daysInMonth = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
            return (dateTime.Day + 7) > daysInMonth;
        }
        /// <summary>
        /// True for days 8 to 14 from the month's end, which makes the date the second-to-last
        /// occurrence of its weekday. In a 30-day month, day 20 passes (27 &lt;= 30 and 34 &gt;
        /// 30), and day 16 fails because 30 is not greater than 30.
        /// </summary>
        public static bool IsSecondToLastWeekdayOfMonth(this DateTime dateTime)
        {
            var daysInMonth = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
            return ((dateTime.Day + 7) <= daysInMonth && (dateTime.Day + 14) > daysInMonth);
        }
        /// <summary>
        /// Steps back one day at a time until Monday, taking at most six steps and keeping the time
        /// of day. A Monday is returned unchanged. This matches the Monday-first order of
        /// ScheduleConstants.OrderedListOfDaysOfWeek.
        /// </summary>
        public static DateTime GetFirstDateInWeekForDate(this DateTime dateTime)
        {
            while (dateTime.DayOfWeek != DayOfWeek.Monday)
            {
                dateTime = dateTime.AddDays(-1);
            }
            return dateTime;
        }

        /// <summary>
        /// Keeps hour, minute, second and Kind but drops milliseconds, so 15 March 10:20:30.500
        /// becomes 1 March 10:20:30.
        /// </summary>
        public static DateTime GetFirstDateInMonthForDate(this DateTime dateTime)
        {
            var retDateTime = new DateTime(dateTime.Year, dateTime.Month, 1, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Kind);
            return retDateTime;
        }
        /// <summary>
        /// Only the hours component (0–23) is shown, so whole days are lost: 1 day 2:03:04 formats
        /// as "02:03:04".
        /// </summary>
        public static string TimespanToHHMMSS(this TimeSpan timespan)
        {
            var formattedTimespan = timespan.ToString("hh\\:mm\\:ss");
            return formattedTimespan;
        }
        public static string ToHHMMSS(this TimeSpan timespan)
        {
            return TimespanToHHMMSS(timespan);
        }

        /// <summary>
        /// Uses BaseUtcOffset, so daylight saving is ignored. The sign is added by hand because the
        /// hh:mm format prints the magnitude only, so an offset of -05:00 gives "UTC-05:00". The
        /// check against TimeZoneInfo.Utc compares references, so any other zero-offset zone gives
        /// "UTC+00:00".
        /// </summary>
        public static string ToUtcOffsetString(this TimeZoneInfo timeZoneInfo)
        {
            if (timeZoneInfo == null)
            {
                throw new ArgumentNullException("timeZoneInfo");
            }

            string utcOffsetString = "UTC";
            if (timeZoneInfo != TimeZoneInfo.Utc)
            {
                utcOffsetString += string.Format("{0}{1:hh\\:mm}", (timeZoneInfo.BaseUtcOffset < TimeSpan.Zero ? "-" : "+"), timeZoneInfo.BaseUtcOffset);
            }
            
            return utcOffsetString;
        } 

        // Used when we only have the time portion in the repositories. It appends a datepart  
        public static DateTime GetDateTimeFromTimespanAndToday(TimeSpan timespan)
        {
            // Only the date part of the current time is used. The timespan's days and milliseconds
            // are dropped, and the result has Kind Unspecified because no kind is passed.
            var nowDateTime = TaskHelper.GetUtcNow();
            var now = new DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, timespan.Hours, timespan.Minutes, timespan.Seconds);
            return now;
        }

        /// <summary>
        /// Joins all but the last item with commas and adds the last one after "and": [Monday,
        /// Wednesday, Friday] gives "Mondays, Wednesdays and Fridays". The count of 7 is a count of
        /// entries, not distinct days.
        /// </summary>
        public static string DayOfWeekListToEnglishPluralNames(List<DayOfWeek> daysOfWeek)
        {
            var count = daysOfWeek.Count;
            if (count == 0)
            {
                return "(No days)";
            }
            else if (count == 1)
            {
                return DayOfWeekToEnglishPluralName(daysOfWeek.First());
            }
            else if (count == 7)
            {
                return "All days of week";
            }
            else
            {
                return string.Join(", ", daysOfWeek.Take(count - 1).Select(d => DayOfWeekToEnglishPluralName(d))) + " and " + DayOfWeekToEnglishPluralName(daysOfWeek.Last());
            }
        }
        public static string DayOfWeekToEnglishPluralName(DayOfWeek dayOfWeek)
        {
            // Appends "s" to the enum name, e.g. Tuesday becomes "Tuesdays".
            return string.Format("{0}s", dayOfWeek);
        }

        /// <summary>
        /// Same joining rules as the day-of-week version, with 12 entries treated as every month.
        /// The result is a string typed as object.
        /// </summary>
        public static object MonthOfYearListToEnglishString(List<MonthOfYear> monthsOfYear)
        {
            var count = monthsOfYear.Count;
            if (count == 0)
            {
                return "(No months)";
            }
            else if (count == 1)
            {
                return MonthOfYearToEnglishString(monthsOfYear.First());
            }
            else if (count == 12)
            {
                return "Every month";
            }
            else
            {
                return string.Join(", ", monthsOfYear.Take(count - 1).Select(m => MonthOfYearToEnglishString(m))) + " and " + MonthOfYearToEnglishString(monthsOfYear.Last());
            }
        }
        public static string MonthOfYearToEnglishString(MonthOfYear monthOfYear)
        {
            return monthOfYear.ToString();
        }
        /// <summary>
        /// Builds phrases such as "1., 15. and 30." from [1, 15, 30]. Exactly 31 entries gives "All
        /// days of month".
        /// </summary>
        public static string DayOfMonthListToEnglishString(List<int> daysOfMonth)
        {
            var count = daysOfMonth.Count;
            if (count == 0)
            {
                return "(No days)";
            }
            else if (count == 1)
            {
                return DayOfMonthToEnglishOrdinalString(daysOfMonth.First());
            }
            else if (count == 31)
            {
                return "All days of month";
            }
            else
            {
                return string.Join(", ", daysOfMonth.Take(count - 1).Select(d => DayOfMonthToEnglishOrdinalString(d))) + " and " + DayOfMonthToEnglishOrdinalString(daysOfMonth.Last());
            }
        }
        public static string DayOfMonthToEnglishOrdinalString(int day)
        {
            return string.Format("{0}.", day);
        }

        /// <summary>
        /// Has no "all" case, so every non-empty list is spelled out item by item.
        /// </summary>
        public static string WeekDayOccurrenceListToEnglishString(List<WeekdayOccurrence> weekdayOccurences)
        {
            var count = weekdayOccurences.Count;
            if (count == 0)
            {
                return "(No occurrences)";
            }
            else if (count == 1)
            {
                return WeekDayOccurrenceToEnglishString(weekdayOccurences.First());
            }
            else
            {
                return string.Join(", ", weekdayOccurences.Take(count - 1).Select(o => WeekDayOccurrenceToEnglishString(o))) + " and " + WeekDayOccurrenceToEnglishString(weekdayOccurences.Last());
            }
        }
        public static string WeekDayOccurrenceToEnglishString(WeekdayOccurrence weekdayOccurrence)
        {
            return weekdayOccurrence.ToString();
        }

        /// <summary>
        /// Truncates to whole seconds, then adds one minute while the time lies in the zone's
        /// skipped daylight-saving interval. With a gap of 02:00–03:00, an input of 02:30:15
        /// returns 03:00:15, so the seconds are kept. A time that is already valid comes back
        /// unchanged apart from its milliseconds.
        /// </summary>
        public static DateTime GetDaylightTimeStart(TimeZoneInfo timeZone, DateTime invalidDateTime)
        {
            var retVal = new DateTime(invalidDateTime.Year, invalidDateTime.Month, invalidDateTime.Day, invalidDateTime.Hour, invalidDateTime.Minute, invalidDateTime.Second, 0, invalidDateTime.Kind);
            while (timeZone.IsInvalidTime(retVal))
            {
                retVal = retVal.AddMinutes(1);
            }
            return retVal;
        }
    }
}
