/*
 * Pins the scheduler's clock through the static TaskHelper.GetUtcNowOverride and checks the next
 * run times that weekly, monthly and hourly schedules compute from it. The override is shared
 * state, so each test clears it in finally to keep later tests on the real clock. Expected
 * instants are built in UTC, so a schedule in a zone with summer time shows its fixed local hour
 * moving in UTC.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Scheduling;
using Xunit;

namespace Renraro.Tests
{
    public class ScheduleTests
    {
        private static DateTime utc(int month, int day, int hour) => new DateTime(2024, month, day, hour, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void NextRun_WeeklyAcrossDst_LastFridayOfMonth_HourlyWithinWindow()
        {
            // Fixed clock: Wednesday 27 March 2024, 10:20 UTC.
            TaskHelper.GetUtcNowOverride = () => new DateTime(2024, 3, 27, 10, 20, 0, DateTimeKind.Utc);
            try
            {
                // Sundays 23:00 in a zone stored by its Windows id; 31 March is the first day of summer time.
                var weekly = Schedule.CreateFromString("<Schedule><Frequency>Weekly</Frequency><StartTime>2024-01-01 22:00:00</StartTime>"
                    + "<TimeZone>W. Europe Standard Time</TimeZone><RecurEvery>1</RecurEvery><DaysOfWeek><Value>Sunday</Value></DaysOfWeek></Schedule>");
                // Local 23:00 in summer time is 21:00 UTC, not the 22:00 UTC that the winter start
                // time stored.
                Assert.Equal(utc(3, 31, 21), weekly.NextDate);

                var lastFriday = Schedule.CreateMonthlySchedule(utc(1, 1, 8), weekly.TimeZone, ScheduleConstants.OrderedListOfMonthOfYear,
                    new List<WeekdayOccurrence> { WeekdayOccurrence.Last }, new List<DayOfWeek> { DayOfWeek.Friday });
                // The start of 08:00 UTC is 09:00 local in winter. Once summer time applies, 09:00
                // local is 07:00 UTC, so the second run is an hour earlier in UTC.
                Assert.Equal(new[] { utc(3, 29, 8), utc(4, 26, 7) }, lastFriday.NextDates.Take(2));

                var hourly = Schedule.CreateHourlySchedule(utc(1, 1, 0), TimeZoneInfo.Utc, 2, TimeSpan.FromHours(8), TimeSpan.FromHours(12));
                // Runs every two hours inside an 08:00 to 12:00 window. With the clock at 10:20
                // the 10:00 slot has passed, so the next run is the 12:00 window end, then the
                // window start on the next day.
                Assert.Equal(new[] { utc(3, 27, 12), utc(3, 28, 8) }, hourly.NextDates.Take(2));
            }
            finally
            {
                TaskHelper.GetUtcNowOverride = null;
            }
        }

        [Fact]
        public void NextRun_EveryTwoWeeksKeepsTheStartsWeeks_SecondToLastFriday()
        {
            TaskHelper.GetUtcNowOverride = () => new DateTime(2024, 3, 12, 12, 0, 0, DateTimeKind.Utc);
            try
            {
                var everyTwoWeeks = Schedule.CreateWeeklySchedule(utc(3, 4, 7), TimeZoneInfo.Utc, 2, new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Friday });
                // Runs keep the start's two-week rhythm. The week holding the fixed clock is off,
                // so the following week's Monday and Friday come next, then the Monday two weeks
                // after that.
                Assert.Equal(new[] { utc(3, 18, 7), utc(3, 22, 7), utc(4, 1, 7) }, everyTwoWeeks.NextDates.Take(3));

                var secondToLastFriday = Schedule.CreateMonthlySchedule(utc(1, 1, 9), TimeZoneInfo.Utc, ScheduleConstants.OrderedListOfMonthOfYear,
                    new List<WeekdayOccurrence> { WeekdayOccurrence.SecondToLast }, new List<DayOfWeek> { DayOfWeek.Friday });
                // SecondToLast picks the Friday one week before each month's last Friday, at the
                // start's 09:00 UTC.
                Assert.Equal(new[] { utc(3, 22, 9), utc(4, 19, 9), utc(5, 24, 9) }, secondToLastFriday.NextDates.Take(3));
            }
            finally
            {
                TaskHelper.GetUtcNowOverride = null;
            }
        }
    }
}
