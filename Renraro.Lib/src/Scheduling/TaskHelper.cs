/*
 * Supplies the scheduler's current UTC time, which every caller receives from GetUtcNowOverride
 * when that delegate is assigned. Also provides hour helpers built on that time and a check for
 * which operation types concern a single task.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Scheduling
{
    public class TaskHelper
    {
        public delegate DateTime GetUtcNowOverrideDelegate();

        static List<OperationType> operationsRelatedToTask = new List<OperationType> { OperationType.Start, OperationType.Stop, OperationType.Created, OperationType.Edited, OperationType.Deleted };

        public static object locker = new object();

        public static GetUtcNowOverrideDelegate GetUtcNowOverride;

        public static DateTime GetUtcNow()
        {
            lock (locker)
            {
                return GetUtcNowOverride != null ? GetUtcNowOverride() : DateTime.UtcNow;
            }
        }

        public static DateTime GetFirstUpcomingHour()
        {
            DateTime utcNow = GetUtcNow();
            // Truncates to the hour and then adds one: 14:37 becomes 15:00, an exact 14:00 also
            // becomes 15:00, and 23:xx rolls over to 00:00 the next day. The result's Kind is
            // Unspecified.
            DateTime result = new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, utcNow.Hour, 0, 0).AddHours(1);
            return result;
        }

        public static int GetCurrentUtcHourOfDay()
        {
            return TaskHelper.GetUtcNow().Hour;
        }

        public static bool IsOperationTypeReleatedToTask(OperationType operationType)
        {
            return operationsRelatedToTask.Contains(operationType);
        }
    }
}
