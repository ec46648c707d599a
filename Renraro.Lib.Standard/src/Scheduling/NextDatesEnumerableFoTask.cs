using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Scheduling
{
    /// <summary>
    /// The upcoming run times (UTC) of a task: the ascending merge, without repeats, of the run
    /// times of its enabled OnASchedule triggers. A disabled task has none.
    /// </summary>
    public class NextDatesEnumerableFoTask : IEnumerable<DateTime>
    {
        private readonly Task _task;

        public NextDatesEnumerableFoTask(Task task)
        {
            _task = task;
        }

        public IEnumerator<DateTime> GetEnumerator()
        {
            if (!_task.Enabled || _task.Triggers == null)
                yield break;

            var pending = _task.Triggers
                .Where(t => t.Enabled && t.TriggerType == TriggerType.OnASchedule && t.Schedule != null)
                .Select(t => t.Schedule.NextDates.GetEnumerator())
                .Where(e => e.MoveNext())
                .ToList();

            DateTime? last = null;
            while (pending.Count > 0)
            {
                var earliest = pending.OrderBy(e => e.Current).First();
                if (last != earliest.Current)
                {
                    last = earliest.Current;
                    yield return earliest.Current;
                }
                if (!earliest.MoveNext())
                    pending.Remove(earliest);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
