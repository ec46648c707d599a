using System;
using System.Collections;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    /// <summary>
    /// The upcoming run times (UTC) of one schedule, in ascending order, until the schedule yields
    /// no further time.
    /// </summary>
    public class NextDatesEnumerableForSchedule : IEnumerable<DateTime>
    {
        private readonly Schedule _schedule;

        public NextDatesEnumerableForSchedule(Schedule schedule)
        {
            _schedule = schedule;
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            var calculator = new ScheduleCalculator(_schedule);
            DateTime? next = calculator.CalculateNextRunTime(null);
            while (next.HasValue)
            {
                yield return next.Value;
                next = calculator.CalculateNextRunTime(next);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
