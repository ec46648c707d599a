/*
 * Holds default values for task actions in public static fields. None of the fields are readonly,
 * so any assignment changes the default for all code that reads it afterwards.
 */
namespace Renraro.Scheduling
{
    public static class TaskActionDefaults
    {
        /// <summary>
        /// This field is never assigned here, so it starts as default(TaskActionType), the enum
        /// value whose underlying number is zero.
        /// </summary>
        public static TaskActionType TaskActionType;

        /// <summary>
        /// Null means no action id is set by default.
        /// </summary>
        public static int? ActionId = null;
        public static int LogCommandForEveryXStep = 1;
        public static int PreviousValueLogDaysOld = 30;
        public static int DeleteLogEntriesCommandTimeout = 300;
        public static int SystemLogDaysOld = 30;
        public static int SystemLogChunkSize = 100;
        public static int SamplePercentage = 80;
        public static int UpdateStatsCommandTimeout = 3600;
        public static int ReorganizeFragmentationPercentage = 10;
        public static int RebuildFragmentationPercentage = 30;
        public static int LeastPageCount = 10;
        public static int ReworkIndexCommandTimeout = 3600;
        public static int DeleteBinariesCommandTimeout = 3600;
        public static int LogEveryXSeconds = 1;
        public static int StopAfterYSecs = 5;
        public static int FailsAfterXSeconds = 3;
        public static int OnlyFailFirstYAttempts = 2;
    }
}
