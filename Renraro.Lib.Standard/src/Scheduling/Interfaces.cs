/*
 * Defines the shared vocabulary of a task scheduler as ten enums and no logic: calendar months,
 * recurrence frequency, the monthly scheduling mode, log severity, numbered log message codes, the
 * component that logged, run mode, comparison strictness, and the outcome and progress of
 * operations. Seven of the enums put None at zero, so a default or unset value reads as None. In
 * OperationMode, CompareKind and OperationCompleteKind a real member takes zero instead.
 */
namespace Renraro.Scheduling
{
    /// <summary>
    /// None is zero, so January = 1 lines up with DateTime.Month.
    /// </summary>
    public enum MonthOfYear
    {
        /// <summary>
        /// Because None takes zero with no offset, a cast such as (MonthOfYear)3 gives March.
        /// </summary>
        None,
        January,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        /// <summary>
        /// December is 12. A cast from an int outside 0 to 12 still succeeds in C# and yields an
        /// unnamed value.
        /// </summary>
        December
    }

    /// <summary>
    /// Values are positional, so members must only be added at the end.
    /// </summary>
    public enum Frequency
    {
        /// <summary>
        /// Position gives the values, so Once is 1 and Monthly is 7.
        /// </summary>
        None,
        Once,
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }

    /// <summary>
    /// No values are given, so None is 0, MonthlyDay 1 and MonthlyWeekday 2. Inserting a member
    /// would shift every later value.
    /// </summary>
    public enum MonthlySchedulingKind
    {
        None,
        MonthlyDay,
        MonthlyWeekday
    }

    /// <summary>
    /// Spaced by ten so that a level can be put between existing ones; higher means more severe.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Since severity rises with the number, a test such as level &gt;= Warning selects Warning
        /// (30) and Error (40).
        /// </summary>
        None = 0,
        Debug = 10,
        Info = 20,
        Warning = 30,
        Error = 40,
    }

    /// <summary>
    /// Grouped by hundreds per area; within a group the last digit 9 usually marks an exception.
    /// Values are stored, so do not renumber.
    /// </summary>
    public enum LogMessageKind
    {
        /// <summary>
        /// Undefined (1) is kept apart from None (0), so an unset default stays distinguishable
        /// from a deliberately unknown kind.
        /// </summary>
        None = 0,
        Undefined = 1,
        Started = 100,
        Ended = 110,
        EndedWithException = 120,
        /// <summary>
        /// Ping takes 199, the top of the 100 group, apart from the start and end codes.
        /// </summary>
        Ping = 199,

        UpdateOfTasksNeeded = 200,
        NoUpdateOfTasksNeeded = 210,
        ExceptionHappenedInGetScheduledTaskCallback = 220,

        UpdateOfTaskGlobalSettingsNeeded = 230,
        NoUpdateOfGlobalTaskSettingsNeeded = 231,
        ExceptionHappenedInGetTaskGlobalSettingsCallback = 239,

        /// <summary>
        /// These three are numbered in the 320s beside TaskOperationSetCompleted (320) and
        /// FailedToSetTaskOperationCompleted (321), not by where they are listed.
        /// </summary>
        TaskOperationEnqueued = 322,
        EnqueuedXTaskOperations = 325,
        FailedToEnqueueTaskOperation = 327,

        /// <summary>
        /// Numbered below TaskOperationEnqueued even though it is listed after it, so order by
        /// value is not order of declaration.
        /// </summary>
        ReadPendingOperations = 240,
        FoundXTaskOperations = 241,
        ExceptionHappenedInGetPendingTaskOperationsCallback = 249,

        FlushLogInitiated = 250,
        FlushLogNeedToWriteXEntries = 252,
        FlushLogCompletedSuccesfully = 255,
        FlushLogFailedWithException = 259,

        CleanupOldLogEntriesInitiated = 260,
        CleanupOldLogEntriesInitiatedCompletedSuccesfully = 265,
        CleanupOldLogEntriesFailedWithException = 269,

        CleanupComplatedTaskOperations = 270,
        CleanupComplatedTaskOperationsCompletedSuccesfully = 275,
        CleanupComplatedTaskOperationsFailedWithException = 279,

        /// <summary>
        /// The 300 group holds results of the refresh step: tasks found, new global settings and
        /// completed operations.
        /// </summary>
        FoundXTasks = 300,
        FoundNewTaskGlobalSettings = 310,

        TaskOperationSetCompleted = 320,
        FailedToSetTaskOperationCompleted = 321,

        /// <summary>
        /// The 400 group covers a single task run. It covers start, outcomes, failure email,
        /// retries, worker hand-offs and per-action progress.
        /// </summary>
        TaskStarted = 400,
        TaskCompletedSuccesfully = 410,
        TaskCompletedWithWarnings = 411,
        TaskCancelled = 415,
        TaskEndedWithException = 420,
        EmailOnFailure_NotEnabled = 430,
        EmailOnFailure_NoRecipients = 431,
        EmailOnFailure_EmailSentToXRecipients = 432,
        EmailOnFailure_ErrorSendingEmails = 434,
        TaskExceptedRetrying = 450,
        TaskWaitingBeforeRetrying = 460,
        TaskRetryingAttemptNo = 470,
        TaskSetStartedByWorker = 480,
        FailedToSetTaskStartedByWorker = 483,
        TaskSetCompletedByWorker = 485,
        FailedToSetTaskCompletedByWorker = 489,
        TaskStartedActionXOfY = 495,
        TaskEndedActionXOfY = 497,

        /// <summary>
        /// The 500 group covers the scheduler loop itself: waiting for first data, time slots,
        /// single-task fetches and time resets.
        /// </summary>
        AwaitsFirstTimeFetchOfTasks = 500,
        AwaitsFirstTimeFetchOfTaskGlobalSettings = 501,
        HandlesTimeSlot = 510,
        FetchesTaskInfoForSingleTask = 520,
        FailedToFetchTaskWithId = 530,
        SucceededToFetchTaskWithId = 540,

        SchedulerResetsTime = 560,
        SchedulerOutputTimeDetails = 565,

        /// <summary>
        /// Each applied operation kind takes its own step of ten, and any failure to apply shares
        /// 690.
        /// </summary>
        AppliedStartOperation = 600,
        AppliedStopOperation = 610,
        AppliedDisableOperation = 620,
        AppliedEnableOperation = 630,
        AppliedCreateOperation = 640,
        AppliedEditOperation = 650,
        AppliedDeleteOperation = 660,
        AppliedSettingsChangedOperation = 670,
        AppliedPingOperation = 680,
        FailedToApplyOperation = 690,

        /// <summary>
        /// The 800 group covers start and stop decisions, including refusals when the task or one
        /// with the same sync id is already running.
        /// </summary>
        StartingTask = 800,
        SkippedStartingTask = 810,
        FailedToCalculateScheduleForTask = 815,
        FailedToStartTaskSinceAlreadyRunning = 820,
        FailedToStartTaskSinceTaskWithSameSyncIdAlreadyRunning = 830,
        FailedToStopTaskSinceNotRunning = 850,

        /// <summary>
        /// Action steps go up in twos from 910 to 922. The final two codes end in 5 and 9.
        /// </summary>
        TestLoggedLine = 900,
        Action_GettingConnectionString = 910,
        Action_ConnectingToDatabase = 912,
        Action_CreatingAPI = 914,
        Action_CreatingActionInteractor = 916,
        Action_GettingActionsFromDatabase = 918,
        Action_InstantiatingEnumerator = 920,
        Action_ExecutingSteps = 922,
        Action_ExecutedCommandStepX = 925,
        Action_DoneExecutingAfterXSteps = 929,

        /// <summary>
        /// From 1000 on, each maintenance job gets its own block of ten, with a small step number
        /// inside the block.
        /// </summary>
        UpdateStatistics = 1000,
        RebuildIndices = 1010,
        DeleteSystemLogEntries = 1020,

        DeleteOldLogEntries_GettingConnectionString = 1030,
        DeleteOldLogEntries_ConnectingToDatabase = 1031,
        DeleteOldLogEntries_DeletingEntriesMoreThanXDaysOld = 1033,
        DeleteOldLogEntries_Progress = 1035,
        DeleteOldLogEntries_SuccessfullyDeletedXEntriesFromLogTables = 1039,

        UpdateWidgetResultCache_GettingConnectionString = 1040,
        UpdateWidgetResultCache_ConnectingToDatabase = 1041,
        UpdateWidgetResultCache_DeletingEntriesMoreThanXDaysOld = 1042,
        UpdateWidgetResultCache_GetWidgetInfo = 1043,
        UpdateWidgetResultCache_UpdateTheResultCache = 1044,

        SyncActiveDirectory_GettingConnectionString = 1050,
        SyncActiveDirectory_ConnectingToDatabase = 1051,
        SyncActiveDirectory_Synchronizing = 1052,

        SynchronizeContentStore = 1055,
        UpdateLicense_ConnectingToDatabase = 1060,
        UpdateLicense_GettingLicense = 1061,
        UpdateLicense_SavingUpdatedLicense = 1062,
        UpdateLicense_LicenseIsEqualToExisting = 1063,
        UpdateLicense_ErrorGettingLicense = 1064,
        UpdateLicense_InvalidLicenseNameOrKey = 1065,
        UpdateLicense_LicenseNotValid = 1066,
        UpdateLicense_ErrorUpdatingLicense = 1067,
        DeleteBinaries_GettingConnectionString = 1070,
        DeleteBinaries_ConnectingToDatabase = 1071,
        DeleteBinaries_DeletingEntries = 1072,
        DeleteBinaries_Progress = 1073,
        /// <summary>
        /// The highest value in the enum is 1074.
        /// </summary>
        DeleteBinaries_Success = 1074
    }

    /// <summary>
    /// Names the component that wrote a log entry.
    /// </summary>
    public enum LogSource
    {
        /// <summary>
        /// Like LogLevel, the sources are spaced by ten.
        /// </summary>
        None = 0,
        Scheduler = 10,
        RefreshTask = 20,
        LogFlushTask = 30,
        Worker = 40
    }

    public enum OperationMode
    {
        /// <summary>
        /// Normal is zero, so an unset mode runs as Normal rather than Debug.
        /// </summary>
        Normal = 0,
        Debug = 1
    }

    public enum CompareKind
    {
        /// <summary>
        /// Accurate is zero, so the strict comparison is the default.
        /// </summary>
        Accurate = 0,
        AllowDifferencesDueToDifferentRuns = 1
    }

    public enum OperationCompleteKind
    {
        /// <summary>
        /// Failed is zero, so an unset OperationCompleteKind reads as a failure.
        /// </summary>
        Failed = 0,
        Succeeded = 1,
    }

    /// <summary>
    /// Ordered by progress; Failed and Succeeded are final states.
    /// </summary>
    public enum OperationStatus
    {
        /// <summary>
        /// The two final states hold the highest values, so status &gt;= Failed (40) marks an
        /// operation as finished. For example, Started (30) is not finished, while Succeeded (50)
        /// is.
        /// </summary>
        None = 0,
        Pending = 10,
        Enqueued = 20,
        Started = 30,
        Failed = 40,
        Succeeded = 50,
    }
}
