/*
 * Holds the current running state of one task: enabled flag, status, last result, last run time
 * and duration.
 */
namespace Renraro.Scheduling
{
    public class TaskRunningStatus
    {
        /// <summary>
        /// Fixed at construction; every other property can be changed by callers.
        /// </summary>
        public int Id { get; private set; }

        public bool Enabled { get; set; }

        public TaskStatus Status { get; set; }

        public TaskLastRunResult LastResult { get; set; }

        /// <summary>
        /// Nullable, so a status can be built with no last run recorded.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> LastRunTime { get; set; }

        public System.Nullable<System.TimeSpan> LastRunDuration { get; set; }

        public TaskRunningStatus(int id, bool enabled, TaskStatus status, TaskLastRunResult lastResult, System.Nullable<System.DateTimeOffset> lastRunTime, System.Nullable<System.TimeSpan> lastRunDuration)
        {
            this.Id = id;
            this.Enabled = enabled;
            this.Status = status;
            this.LastResult = lastResult;
            this.LastRunTime = lastRunTime;
            this.LastRunDuration = lastRunDuration;
        }
    }
}
