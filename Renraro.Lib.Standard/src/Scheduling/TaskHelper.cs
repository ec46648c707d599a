using Renraro.Scheduling;
using System;
using System.Collections.Generic;

namespace Renraro.Scheduling {
    /// <summary>
    /// Shared lock object for GetUtcNow, so a test that replaces GetUtcNowOverride is not read
    /// halfway by another thread.
    /// </summary>
    public class TaskHelper {
        public static object locker = new object();

        public delegate DateTime GetUtcNowOverrideDelegate();
        public static GetUtcNowOverrideDelegate GetUtcNowOverride;

        /// <summary>
        /// Returns current server date and time in UTC.
        /// </summary>
        public static DateTime GetUtcNow() {
            lock (locker) {
                // The override is called while the lock is held, so a slow override blocks every
                // other caller of GetUtcNow.
                var result = GetUtcNowOverride != null ? GetUtcNowOverride() : DateTime.UtcNow;
                return result;
            }
        }

        /// <summary>
        /// E.g. when current date and time is "Sat, 23 April 2016 16:14:09 GMT", then this method returns "Sat, 23 April 2016 17:00:00 GMT"
        /// </summary>
        public static DateTime GetFirstUpcomingHour() {
            var now = GetUtcNow();
            // Minutes and seconds are dropped before adding an hour, so exactly 16:00:00 also
            // gives 17:00:00, and 23:40 rolls over to 00:00 of the next day. The result's Kind is
            // Unspecified, not Utc.
            var result = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0).AddHours(1);
            return result;
        }

        /// <summary>
        /// E.g. when current date and time is "Sat, 23 April 2016 16:14:09 GMT", then this method returns 16
        /// </summary>
        public static int GetCurrentUtcHourOfDay() {
            var now = GetUtcNow();
            var result = now.Hour;
            return result;
        }

        /// <summary>
        /// Settings changes and pings are left out, so they do not count as task operations.
        /// </summary>
        private static List<OperationType> operationsRelatedToTask = new List<OperationType> { OperationType.Start, OperationType.Stop, OperationType.Created, OperationType.Edited, OperationType.Deleted };
        public static bool IsOperationTypeReleatedToTask(OperationType operationType) {
            return operationsRelatedToTask.Contains(operationType);
        }
    }
}
