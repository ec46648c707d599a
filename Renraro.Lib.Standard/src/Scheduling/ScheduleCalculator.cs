/*
 * Computes the next run time of a schedule as a UTC DateTime, or null when no run applies. The
 * start and the current time are turned into clock times in the schedule's time zone. A candidate
 * is then taken from the start: the second, minute, hour and day frequencies fast-forward it
 * toward now, weekly moves it by whole weeks and monthly by whole years. Each frequency then steps
 * the candidate until it is at or after now, strictly after the caller's bound, and inside that
 * frequency's filters. Each loop step goes through increaseIterationCount, which caps the search,
 * and the found clock time is mapped back to UTC with daylight-saving gaps and overlaps resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.DateTimeUtil;

namespace Renraro.Scheduling
{
    internal class ScheduleCalculator
    {
        /// <summary>
        /// Holds the result of CloneSchedule, taken at construction; every rule below reads this
        /// instance.
        /// </summary>
        private readonly Schedule _schedule;
        /// <summary>
        /// Start time cut to whole seconds; stays null when the schedule has no StartTime, which
        /// makes CalculateNextRunTime return null.
        /// </summary>
        private readonly DateTimeOffset? _scheduleStart;

        public ScheduleCalculator(Schedule schedule)
        {
            _schedule = schedule.CloneSchedule();

            if (_schedule.StartTime.HasValue)
            {
                _scheduleStart = _schedule.StartTime.Value.RoundToSeconds();
            }

            // NextDates is built from the same instance the calculator reads, not from the
            // schedule the caller passed in.
            NextDates = new NextDatesEnumerableForSchedule(_schedule);
        }

        /// <summary>
        /// Cleared at the start of each calculation; increaseIterationCount throws when a candidate
        /// is not later than this value.
        /// </summary>
        private DateTime? previousResult;

        public NextDatesEnumerableForSchedule NextDates { get; }

        /// <summary>
        /// nextRunMustBeAfter is read as UTC and the result is UTC; a null bound leaves only the
        /// current time as the lower limit.
        /// </summary>
        public DateTime? CalculateNextRunTime(DateTime? nextRunMustBeAfter)
        {
            if (!_scheduleStart.HasValue)
            {
                return null;
            }

            return calculateNextRunTimeinTimeZone(_scheduleStart.Value, nextRunMustBeAfter, _schedule.TimeZone);
        }

        private DateTime? calculateNextRunTimeinTimeZone(DateTimeOffset scheduleStartUtc, DateTime? nextRunMustBeAfter, TimeZoneInfo timeZone)
        {
            DateTime? result = null;

            // Now is cut to whole seconds so it lies on the same grid as the start, which was
            // rounded the same way.
            DateTime dateTimeNow = TimeZoneInfo.ConvertTimeFromUtc(TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc), timeZone);
            // .DateTime drops the offset, leaving an Unspecified-kind clock time; all comparisons
            // below are between such clock values, and ConvertTimeToUtc at the end accepts that
            // kind for this zone.
            var nextRunTime = TimeZoneInfo.ConvertTime(scheduleStartUtc, timeZone).DateTime; // the timezone of the task schedule
            if (nextRunMustBeAfter != null)
            {
                // Converted to the same local clock so it compares directly with the candidates.
                nextRunMustBeAfter = TimeZoneInfo.ConvertTimeFromUtc(nextRunMustBeAfter.Value, timeZone);
            }
            previousResult = null;

            int iterationCount = 0;

            switch (_schedule.Frequency)
            {
                case Frequency.Once:
                    // Once has no stepping: the start is returned only when it is not in the past
                    // and is after the bound, otherwise the result stays null.
                    if (isAfterOrEqual(nextRunTime, dateTimeNow) && isStrictlyAfter(nextRunTime, nextRunMustBeAfter))
                    {
                        result = nextRunTime;
                    }
                    break;

                case Frequency.Secondly:
                    // Example: start 10:00:00, now 10:00:47, every 15 seconds: the fast-forward
                    // lands on 10:00:45, which is before now, so the loop adds 15 seconds once and
                    // yields 10:01:00.
                    result = fastForwardSeconds(nextRunTime, dateTimeNow, _schedule.RecurEveryXSeconds.Value);
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter))
                    {
                        // Clock times inside a daylight-saving gap don't exist in the zone, so the
                        // interval is added again until the clock lands on a valid time; the same
                        // holds in the minute and hour loops.
                        do
                        {
                            result = result.Value.AddSeconds(_schedule.RecurEveryXSeconds.Value);
                        }
                        while (timeZone.IsInvalidTime(result.Value));
                        // Counted once per outer step, after the gap skip, so skipped invalid
                        // times don't use up iterations.
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                case Frequency.Minutely:
                    result = fastForwardMinutes(nextRunTime, dateTimeNow, _schedule.RecurEveryXMinutes.Value);
                    // Minutely also applies the MinutelyRunFrom/MinutelyRunTo window; candidates
                    // outside it are stepped past one interval at a time, so an overnight gap of
                    // 14 hours at one-minute steps costs 840 of the 1500 iterations.
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter) || !isWithinTimespan(result.Value, _schedule.MinutelyRunFrom, _schedule.MinutelyRunTo))
                    {
                        do
                        {
                            result = result.Value.AddMinutes(_schedule.RecurEveryXMinutes.Value);
                        }
                        while (timeZone.IsInvalidTime(result.Value));
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                case Frequency.Hourly:
                    result = fastForwardHours(nextRunTime, dateTimeNow, _schedule.RecurEveryXHours.Value);
                    // Same as minutely, using the hourly interval and the
                    // HourlyRunFrom/HourlyRunTo window.
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter) || !isWithinTimespan(result.Value, _schedule.HourlyRunFrom, _schedule.HourlyRunTo))
                    {
                        do
                        {
                            result = result.Value.AddHours(_schedule.RecurEveryXHours.Value);
                        }
                        while (timeZone.IsInvalidTime(result.Value));
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                case Frequency.Daily:
                    // Adding whole days keeps the start's clock time; a candidate that falls in a
                    // gap is only resolved after the switch.
                    result = fastForwardDays(nextRunTime, dateTimeNow, _schedule.RecurEveryXDays.Value);
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter))
                    {
                        result = result.Value.AddDays(_schedule.RecurEveryXDays.Value);
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                case Frequency.Weekly:
                    if (nextRunTime < dateTimeNow)
                    {
                        var timeSpan = dateTimeNow - nextRunTime;
                        var commonDenominator = TimeSpan.FromDays(7);
                        // Tick division is integer before the cast, so this counts whole weeks,
                        // rounded down, then down to a multiple of RecurEveryXWeeks so the start's
                        // weeks are kept. With 10 days elapsed every week it gives 1, leaving the
                        // start 3 days in the past for the loop to advance.
                        var numberOfWeeksHavePassedSinceMustRun = Math.Ceiling((double)(timeSpan.Ticks / commonDenominator.Ticks));
                        numberOfWeeksHavePassedSinceMustRun -= numberOfWeeksHavePassedSinceMustRun % _schedule.RecurEveryXWeeks.Value;

                        // The multiplier is a whole number, so the start moves by whole weeks and
                        // keeps its weekday and clock time.
                        nextRunTime = nextRunTime.AddDays(7 * numberOfWeeksHavePassedSinceMustRun);
                    }

                    result = nextRunTime;

                    // Besides the time bounds, the candidate must fall on a listed weekday.
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter) || !isDateInListOfDaysOfWeek(result.Value))
                    {
                        // Sunday ends a week here: from it the candidate jumps RecurEveryXWeeks
                        // weeks and restarts from the date GetFirstDateInWeekForDate returns; any
                        // other day steps one day, so the days of the current week are tried in
                        // order.
                        if (result.Value.DayOfWeek == DayOfWeek.Sunday)
                        {
                            result = result.Value.AddDays(_schedule.RecurEveryXWeeks.Value * 7);
                            result = result.Value.GetFirstDateInWeekForDate();
                        }
                        else
                        {
                            result = result.Value.AddDays(1);
                        }
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                case Frequency.Monthly:
                    if (nextRunTime < dateTimeNow)
                    {
                        // Only whole years are skipped, leaving the candidate at most about a year
                        // behind now, because the loop below moves day by day and counts each day
                        // toward the cap. Example: start in year Y, now in Y+4: yearsBehind is 4
                        // and the start moves to Y+3 with month, day and time kept.
                        var yearsBehind = dateTimeNow.Year - nextRunTime.Year;
                        if (yearsBehind > 1)
                        {
                            nextRunTime = nextRunTime.AddYears(yearsBehind - 1);
                        }
                    }
                    result = nextRunTime;

                    // Besides the time bounds, the candidate must be in a listed month and match
                    // the monthly kind.
                    while (!isAfterOrEqual(result.Value, dateTimeNow) || !isStrictlyAfter(result.Value, nextRunMustBeAfter) || !doesFitMonths(result.Value) || !doesDateFitMonthlySchedulingKind(result.Value))
                    {
                        // On a month's last day the candidate moves to the first date of the month
                        // and then to the next listed month, so unlisted months are skipped whole
                        // instead of day by day.
                        if (result.Value.IsLastDayOfMonth())
                        {
                            result = result.Value.GetFirstDateInMonthForDate();
                            result = gotoNextMonthInList(result.Value);
                        }
                        else
                        {
                            result = result.Value.AddDays(1);
                        }
                        increaseIterationCount(result, ref iterationCount);
                    }
                    break;

                default:
                    throw new TaskException($"The supplied {nameof(Frequency)} '{_schedule.Frequency}' does not exist!");

                // None leaves result null, so no run time is returned.
                case Frequency.None:
                    break;
            }

            if (result != null)
            {
                // In a repeated hour the clock time names two instants; BaseUtcOffset picks one,
                // and that UTC value is returned directly instead of going through
                // ConvertTimeToUtc.
                if (timeZone.IsAmbiguousTime(result.Value))
                {
                    var d = new DateTimeOffset(result.Value, timeZone.BaseUtcOffset);
                    return d.UtcDateTime;
                }
                // A clock time in a gap has no UTC instant and ConvertTimeToUtc throws on it, so
                // it is first replaced by what DateTimeHelper.GetDaylightTimeStart returns.
                if (timeZone.IsInvalidTime(result.Value))
                {
                    var d = DateTimeHelper.GetDaylightTimeStart(timeZone, result.Value);
                    result = d;
                }
                result = TimeZoneInfo.ConvertTimeToUtc(result.Value, timeZone);
            }

            return result;
        }

        /// <summary>
        /// Moves a past start forward by a multiple of the interval, landing near now so the
        /// caller's loop needs few steps; a start at or after now is returned unchanged.
        /// </summary>
        private DateTime fastForwardSeconds(DateTime nextRunTime, DateTime dateTimeNow, int recurEveryXSeconds)
        {
            DateTime result;

            if (dateTimeNow > nextRunTime)
            {
                // Convert.ToInt32 rounds the elapsed seconds to the nearest integer before the
                // floor to a multiple, so the result lies on the start's interval grid, at or
                // before the first grid point not earlier than now.
                var secondsSince = Convert.ToInt32((dateTimeNow - nextRunTime).TotalSeconds);
                var secondsSinceXSeconds = secondsSince - (secondsSince % recurEveryXSeconds);

                result = nextRunTime.AddSeconds(secondsSinceXSeconds);
            }
            else
            {
                result = nextRunTime;
            }

            return result;
        }

        private DateTime fastForwardMinutes(DateTime nextRunTime, DateTime dateTimeNow, int recurEveryXMinutes)
        {
            DateTime result;

            if (dateTimeNow > nextRunTime)
            {
                // Example: start 10:00, now 10:07:40, every 5 minutes: 7.67 rounds to 8, and 8
                // minus 3 gives 5, so the result is 10:05, which the caller then steps to 10:10.
                var minutesSince = Convert.ToInt32((dateTimeNow - nextRunTime).TotalMinutes);
                var minutesSinceXMinutes = minutesSince - (minutesSince % recurEveryXMinutes);

                result = nextRunTime.AddMinutes(minutesSinceXMinutes);
            }
            else
            {
                result = nextRunTime;
            }

            return result;
        }

        private DateTime fastForwardHours(DateTime nextRunTime, DateTime dateTimeNow, int recurEveryXHours)
        {
            DateTime result;

            if (dateTimeNow > nextRunTime)
            {
                var hoursSince = Convert.ToInt32((dateTimeNow - nextRunTime).TotalHours);
                var hoursSinceXHours = hoursSince - (hoursSince % recurEveryXHours);

                result = nextRunTime.AddHours(hoursSinceXHours);
            }
            else
            {
                result = nextRunTime;
            }

            return result;
        }

        private DateTime fastForwardDays(DateTime nextRunTime, DateTime dateTimeNow, int recurEveryXDays)
        {
            DateTime result;

            if (dateTimeNow > nextRunTime)
            {
                // Only whole days are added, so the candidate keeps the start's time of day.
                var daysSince = Convert.ToInt32((dateTimeNow - nextRunTime).TotalDays);
                var daysSinceXDays = daysSince - (daysSince % recurEveryXDays);

                result = nextRunTime.AddDays(daysSinceXDays);
            }
            else
            {
                result = nextRunTime;
            }

            return result;
        }

        /// <summary>
        /// Both bounds are inclusive and compared with the time of day only. When the start bound
        /// is later than the end, the window wraps midnight: 22:00 to 02:00 accepts 23:30 and 01:00
        /// but not 03:00. A missing bound turns the filter off.
        /// </summary>
        private bool isWithinTimespan(DateTime dateTime, TimeSpan? runFrom, TimeSpan? runTo)
        {
            if (runFrom == null || runTo == null)
            {
                return true;
            }

            var runFromValue = runFrom.Value;
            var runToValue = runTo.Value;

            var timeSpanOfDateTime = dateTime.TimeOfDay;

            return runFromValue <= runToValue ? runFromValue <= timeSpanOfDateTime && timeSpanOfDateTime <= runToValue : timeSpanOfDateTime <= runToValue || timeSpanOfDateTime >= runFromValue;
        }

        private bool isAfterOrEqual(DateTime dateTime, DateTime? nextRunMustBeAfter)
        {
            // Used with now: a candidate equal to now is accepted.
            return nextRunMustBeAfter == null || dateTime >= nextRunMustBeAfter;
        }

        private bool isStrictlyAfter(DateTime dateTime, DateTime? nextRunMustBeAfter)
        {
            // A candidate equal to the bound is rejected, so passing the previous run's time as
            // the bound does not return that same time again.
            return nextRunMustBeAfter == null || dateTime > nextRunMustBeAfter;
        }

        private bool isDateInListOfDaysOfWeek(DateTime dateTime)
        {
            return _schedule.RunOnlyOnDaysOfWeek.Contains(dateTime.DayOfWeek);
        }

        private bool doesFitMonths(DateTime dateTime)
        {
            // The cast treats MonthOfYear values as month numbers 1 to 12; gotoNextMonthInList
            // relies on the same mapping in both directions.
            return _schedule.RunOnlyInMonthsOfYear.Contains((MonthOfYear)dateTime.Month);
        }

        private bool doesDateFitMonthlySchedulingKind(DateTime dateTime)
        {
            switch (_schedule.MonthlySchedulingKind)
            {
                case MonthlySchedulingKind.MonthlyDay:
                    return _schedule.RunOnlyOnDaysOfMonths.Contains(dateTime.Day);

                case MonthlySchedulingKind.MonthlyWeekday:
                    return doesDateFitDateDesignation(dateTime);
            }

            // Reached for any kind other than the two handled cases.
            throw new Exception($"{nameof(_schedule.MonthlySchedulingKind)} is set to {_schedule.MonthlySchedulingKind}. Failure creating recurrence.");
        }

        private bool doesDateFitDateDesignation(DateTime dateTime)
        {
            var dayOfWeek = dateTime.DayOfWeek;
            var weekdayOccurrences = getWeekdayOccurrences(dateTime);

            // Both must hold: the weekday is listed, and at least one of the date's occurrence
            // tags is listed.
            return _schedule.RunOnlyOnDaysOfWeekInMonth.Contains(dayOfWeek) && _schedule.RunOnlyOnWeekdayOccurrences.Any(x => weekdayOccurrences.Any(y => x == y));
        }

        private List<WeekdayOccurrence> getWeekdayOccurrences(DateTime dateTime)
        {
            List<WeekdayOccurrence> daterange = new List<WeekdayOccurrence>();

            // Days 1 to 7 give index 0 (First), 8 to 14 Second, 15 to 21 Third, 22 to 28 Fourth;
            // days 29 to 31 get no numbered tag and can match only through SecondToLast or Last.
            var weekIndex = (dateTime.Day - 1) / 7;

            if (weekIndex == 0)
            {
                daterange.Add(WeekdayOccurrence.First);
            }
            else if (weekIndex == 1)
            {
                daterange.Add(WeekdayOccurrence.Second);
            }
            else if (weekIndex == 2)
            {
                daterange.Add(WeekdayOccurrence.Third);
            }
            else if (weekIndex == 3)
            {
                daterange.Add(WeekdayOccurrence.Fourth);
            }

            // These checks don't depend on the numbered tag, so one date can carry more than one
            // tag, such as Fourth together with Last.
            if (dateTime.IsSecondToLastWeekdayOfMonth())
            {
                daterange.Add(WeekdayOccurrence.SecondToLast);
            }

            if (dateTime.IsLastWeekdayOfMonth())
            {
                daterange.Add(WeekdayOccurrence.Last);
            }

            return daterange;
        }

        private DateTime gotoNextMonthInList(DateTime dateTime)
        {
            MonthOfYear currentMonth = (MonthOfYear)dateTime.Month;
            var nextMonthInList = getFirstMonthAfter(currentMonth);

            var year = dateTime.Year;
            // A next month at or before the current one means the search wrapped past December.
            // Example: current November, listed February and November: December and January are
            // skipped, February is found, and the year increases; with only November listed it
            // wraps to November of the next year.
            if (nextMonthInList <= currentMonth)
            {
                year++;
            }

            // Day and time of day are kept and sub-second parts dropped; the day must exist in the
            // target month or the DateTime constructor throws, and the caller passes the first
            // date of the month.
            return new DateTime(year, (int)nextMonthInList, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Kind);
        }

        private MonthOfYear getFirstMonthAfter(MonthOfYear monthOfYear)
        {
            if (_schedule.RunOnlyInMonthsOfYear.Count == 0)
            {
                // Without this check the search below would never end.
                throw new TaskException("Can't find next month when there are no allowed months");
            }
            var nextMonth = getNextMonth(monthOfYear);
            while (!_schedule.RunOnlyInMonthsOfYear.Contains(nextMonth))
            {
                nextMonth = getNextMonth(nextMonth);
            }
            return nextMonth;
        }

        private MonthOfYear getNextMonth(MonthOfYear monthOfYear)
        {
            if (monthOfYear == MonthOfYear.December)
            {
                return MonthOfYear.January;
            }

            // MonthOfYear is an enum, so adding 1 gives the next calendar month; December is
            // handled above.
            return monthOfYear + 1;
        }

        /// <summary>
        /// Each search step passes through here; the throws turn a stuck or endless search into a
        /// TaskException.
        /// </summary>
        private void increaseIterationCount(DateTime? currentResultCandidate, ref int iterationCount)
        {
            if (currentResultCandidate == null)
            {
                throw new TaskException("Enumeration failed to provide a DateTime on first iteration. This is an error in scheduling engine.");
            }
            if (previousResult != null && previousResult.Value >= currentResultCandidate.Value)
            {
                throw new TaskException("Enumeration failed to advance date as part of an iteration. This is an error in scheduling engine.");
            }
            iterationCount++;
            // The cap stops settings that no date meets, such as a monthly day 31 with only
            // February listed, after 1500 steps instead of looping forever.
            if (iterationCount >= 1500)
            {
                throw new TaskException("Enumeration failed to find a new date. This is likely due to scheduling-settings never met. Check them and try again.");
            }
        }
    }
}
