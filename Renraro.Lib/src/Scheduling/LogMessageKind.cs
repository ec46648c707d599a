/*
 * Numeric identifiers for each kind of log message the scheduler, its background tasks and task
 * actions emit. Values are explicit and grouped in bands: the 100s and 200s for scheduler
 * lifecycle and housekeeping, the 300s for task operations, the 400s for task runs, the 500s for
 * the scheduler loop, the 600s for applied operations, the 800s for start and stop decisions, and
 * 900 upward for steps inside task actions. Because each member is numbered by hand, moving a
 * member keeps its value, but a new member needs an unused number, since an enum accepts duplicate
 * values.
 */
namespace Renraro.Scheduling
{

    public enum LogMessageKind
    {
        /// <summary>
        /// None is 0 and so the default of an unset field; Undefined is a separate value, 1.
        /// </summary>
        None = 0,
        Undefined = 1,
        Started = 100,
        Ended = 110,
        EndedWithException = 120,
        Ping = 199,

        UpdateOfTasksNeeded = 200,
        NoUpdateOfTasksNeeded = 210,
        ExceptionHappenedInGetScheduledTaskCallback = 220,

        UpdateOfTaskGlobalSettingsNeeded = 230,
        NoUpdateOfGlobalTaskSettingsNeeded = 231,
        ExceptionHappenedInGetTaskGlobalSettingsCallback = 239,

        /// <summary>
        /// These codes are declared here but numbered in the 320s, so numeric order and declaration
        /// order differ.
        /// </summary>
        TaskOperationEnqueued = 322,
        EnqueuedXTaskOperations = 325,
        FailedToEnqueueTaskOperation = 327,

        ReadPendingOperations = 240,
        FoundXTaskOperations = 241,
        ExceptionHappenedInGetPendingTaskOperationsCallback = 249,

        /// <summary>
        /// Within these housekeeping groups the last digit marks the outcome: 0 started, 5
        /// succeeded, 9 exception, e.g. 270, 275, 279.
        /// </summary>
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
        /// Values 300 to 321 sit just below the 322 to 327 enqueue codes declared earlier.
        /// </summary>
        FoundXTasks = 300,
        FoundNewTaskGlobalSettings = 310,     
        TaskOperationSetCompleted = 320, 
        FailedToSetTaskOperationCompleted = 321,

        /// <summary>
        /// Task-run codes: 400 to 420 for outcomes, 450 to 470 for the retry sequence, 480 to 489
        /// for the worker reporting start or completion (failures at 483 and 489), and 495 and 497
        /// for the start and end of action X of Y.
        /// </summary>
        TaskStarted = 400,
        TaskCompletedSuccesfully = 410,
        TaskCompletedWithWarnings = 411,
        TaskCancelled = 415,
        TaskEndedWithException = 420,
        TaskExceptedRetrying = 450,
        TaskWaitingBeforeRetrying = 460,
        TaskRetryingAttemptNo = 470,
        TaskSetStartedByWorker = 480,
        FailedToSetTaskStartedByWorker = 483,
        TaskSetCompletedByWorker = 485,
        FailedToSetTaskCompletedByWorker = 489,
        TaskStartedActionXOfY = 495,
        TaskEndedActionXOfY = 497,


        AwaitsFirstTimeFetchOfTasks = 500,
        AwaitsFirstTimeFetchOfTaskGlobalSettings = 501,
        HandlesTimeSlot = 510,
        FetchesTaskInfoForSingleTask = 520,
        FailedToFetchTaskWithId = 530,
        SucceededToFetchTaskWithId = 540,
        SchedulerResetsTime = 560,
        SchedulerOutputTimeDetails = 565,

        /// <summary>
        /// Each applied operation code is ten apart from the next, and 690 covers failure to apply
        /// any operation.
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

        StartingTask = 800,
        SkippedStartingTask = 810,
        FailedToCalculateScheduleForTask = 815,
        FailedToStartTaskSinceAlreadyRunning = 820,
        FailedToStartTaskSinceTaskWithSameSyncIdAlreadyRunning = 830,
        FailedToStopTaskSinceNotRunning = 850,
        TestLoggedLine = 900,

        /// <summary>
        /// From 910 on, each prefixed block belongs to one task action; inside a block the numbers
        /// rise with the steps, and in several blocks the code ending in 9 reports the totals.
        /// </summary>
        Action_GettingConnectionString = 910,
        Action_ConnectingToDatabase = 912,
        Action_CreatingAPI = 914,
        Action_CreatingActionInteractor = 916,
        Action_GettingActionsFromDatabase = 918,
        Action_InstantiatingEnumerator = 920,
        Action_ExecutingSteps = 922,
        Action_ExecutedCommandStepX = 925,
        Action_DoneExecutingAfterXSteps = 929,

        UpdateStatistics_GettingConnectionString = 1000,
        UpdateStatistics_ConnectingToDatabase = 1002,
        UpdateStatistics_GettingIndexInformationForTable = 1004,
        UpdateStatistics_CallingUpdateStatisticsForTable = 1006,
        UpdateStatistics_ErrorCallingUpdateStatisticsForTable = 1008,
        UpdateStatistics_DoneXWithSuccessYFailed = 1009,

        RebuildIndices_GettingConnectionString = 1010,
        RebuildIndices_ConnectingToDatabase = 1012,
        RebuildIndices_GettingIndexInformationForTable = 1013,
        RebuildIndices_OperationSelected = 1015,
        RebuildIndices_NoNeedToRebuildOrOrganizeIndex = 1016,
        RebuildIndices_CallingReorganizingIndex = 1018,
        RebuildIndices_CallingRebuildIndex = 1020,
        RebuildIndices_ErrorCallingReorganizeIndex = 1022,
        RebuildIndices_ErrorCallingRebuildIndex = 1024,
        RebuildIndices_SuccesfullyHandledXIndices = 1029,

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

        /// <summary>
        /// A single code with no step codes of its own.
        /// </summary>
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
        DeleteBinaries_Success = 1074
    }

}
