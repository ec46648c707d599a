/*
 * Assigns a fixed integer code to each kind of job log message, so an entry can be identified by
 * number as well as by name. Codes are grouped into numeric ranges by component: mostly 1xx for
 * the main loop, 2xx for the maintenance task, 3xx for workers, 4xx and 5xx for the individual job
 * action handlers, 9xx for test jobs and progress updates, and 10xx to 13xx for binary transfer,
 * client maintenance and notification messages. Members are not always declared in numeric order,
 * and a few take their value implicitly from the previous member. The value of any new member
 * therefore has to be checked against the whole list.
 */
namespace Renraro.Jobs ;

public enum LogMessageKind {
    /// <summary>
    /// Written as 000, but C# reads it as decimal zero, so None is also the default value of any
    /// LogMessageKind field or variable that is not otherwise assigned.
    /// </summary>
    None = 000,

    // Main messages
    Main_Started = 100,
    /// <summary>
    /// Within the main range, each step of handling a job operation has its own block of ten (110
    /// fetching, 120 handling, 130 completing, 140 retrieving, 150 starting, and so on), and that
    /// step's outcome codes are placed inside the block.
    /// </summary>
    Main_GettingPendingJobOperations = 110,
    Main_DidNotFindAnyPendingJobOperations = 112,
    Main_FoundXPendingJobOperations = 114,
    Main_ErrorGettingPendingJobOperations = 116,

    Main_StartHandlingJobOperation = 120,
    Main_JobOperationHasNoIdSet = 122,
    Main_UnknownJobOperationType = 123,
    Main_UnexpectedExceptionHandlingJobOperation = 128,
    Main_EndHandlingJobOperation = 129,

    Main_CompletingJobOperation = 130,
    Main_DoneCompletingJobOperation = 132,

    Main_RetrievingJobWithId = 140,
    Main_JobOperationHasNoJobIdSet = 142,
    Main_NoJobReturnedWhenGettingById = 143,
    Main_ErrorRetrievingJobForJobOperation = 144,
    Main_JobSuccesfullyRetrieved = 149,



    Main_StartingJob = 150,
    Main_FailedToStartJobSinceAlreadyRunning = 152,
    Main_FailedToStartJobSinceItItHasBeenRunAlready = 154,
    Main_DoneStartingJob = 159,

    Main_StopJob = 160,
    Main_DoneStoppingJob = 162,

    Main_RefreshingJobGlobalSetting = 170,
    Main_DoneRefreshingJobGlobalSetting = 171,
    Main_ErrorRefreshingJobGlobalSetting = 172,
    Main_RestartApplicationServerRequested = 173,

    Main_SetAliveMarker = 180,
    /// <summary>
    /// In the main and maintenance groups the success code of a block ends in 8 and the exception
    /// code in 9 (188/189 here, then 228/229, 238/239 and 248/249), so a new block should keep
    /// those slots free.
    /// </summary>
    Main_SetAliveMarkerCompletedSuccesfully = 188,
    Main_SetAliveMarkerFailedWithException = 189,

    Main_AddingJobToContainer = 190,
    Main_DoneAddingJobToContainer = 191,
    Main_ErrorAddingJobToContainer = 192,

    Main_WaitingForNextIteration = 195,

    Main_Ended = 198,
    Main_EndedWithException = 199,


    // Maintenance task messages
    MaintenanceTask_Started = 200,

    Maintenance_LogFlushInitiated = 220,
    Maintenance_LogFlushNeedToWriteXEntries = 221,
    Maintenance_LogFlushCompletedSuccesfully = 228,
    Maintenance_LogFlushFailedWithException = 229,

    Maintenance_CleanupOldJobsAndLogEntriesInitiated = 230,
    Maintenance_CleanupOldJobsAndLogEntriesInitiatedCompletedSuccesfully = 238,
    Maintenance_CleanupOldJobsAndLogEntriesFailedWithException = 239,

    Maintenance_CleanupCompletedJobOperations = 240,
    Maintenance_CleanupCompletedJobOperationsCompletedSuccesfully = 248,
    Maintenance_CleanupCompletedJobOperationsFailedWithException = 249,

    /// <summary>
    /// These two close the 2xx maintenance range at 208 and 209, but they are declared after the
    /// 240s, so declaration order is not numeric order. Enum.GetValues sorts by value and will list
    /// them before the log flush codes.
    /// </summary>
    MaintenanceTask_Ended = 208,
    MaintenanceTask_EndedWithException = 209,

    // Worker messages
    Worker_JobStarted = 300,
    Worker_OutputVersionNo = 301,
    

    /// <summary>
    /// Each worker callback step uses a triad of calling, done and failed codes spaced two apart
    /// (310, 312, 314), which leaves the odd numbers between them unused.
    /// </summary>
    Worker_CallingWorkerStarted = 310,
    Worker_DoneCallingWorkerStarted = 312,
    Worker_FailedCallingWorkerStarted = 314,

    Worker_CallingWorkerProgress = 320,
    Worker_DoneCallingWorkerProgress = 322,
    Worker_FailedCallingWorkerProgress = 324,


    /// <summary>
    /// The action start and end codes are 336 and 338, while the retry codes declared below are 330
    /// to 334, so in value order the retry codes come first.
    /// </summary>
    Worker_StartedActionXOfY = 336,

    Worker_EndedActionXOfY = 338,

    Worker_WaitingBeforeRetrying = 330,
    Worker_RetryingAttemptNo = 332,
    Worker_ExceptedRetrying = 334,


    Worker_PersistingBinaries = 340,
    Worker_PersistingBinaryXOutOfY = 342,
    Worker_DonePersistingBinaries = 344,

    Worker_CallingWorkerCompleted = 350,
    Worker_DoneCallingWorkerCompleted = 352,
    Worker_FailedCallingWorkerCompleted = 354,

    // Container messages
    Worker_RemovingJobFromContainer = 175,
    Worker_DoneRemovingJobFromContainer = 176,
    Worker_ErrorRemovingJobFromContainer = 177,

    // Job worker exit messages
    Worker_JobCompletedSuccesfully = 380,
    Worker_JobCancelled = 386,
    Worker_JobCancelledByStopOperation = 387,
    Worker_JobCancelledDueToApplicationServerShutDown = 388,
    Worker_JobEndedWithException = 389,

    // Ping messages
    Ping = 401,

    // Report handling
    Report_GettingConnectionString = 403,
    Report_ConnectingToDatabase = 404,
    Report_CreatingAPI = 405,
    Report_GettingReport = 406,
    Report_CreateReportBuilder = 407,
    Report_SetOptions = 408,
    Report_GenerateReport = 409,



    // Action handling
    Action_GettingConnectionString = 410,
    Action_ConnectingToDatabase = 411,
    Action_CreatingAPI = 412,
    Action_CreatingActionInteractor = 413,
    Action_GettingActionsFromDatabase = 414,
    Action_InstantiatingEnumerator = 415,
    Action_ExecutingSteps = 416, // X steps in total

    Action_ExecutedCommandStepX = 417,
    Action_DoneExecutingAfterXSteps = 418,
    Action_CreateItemToExecuteTable = 419,


    // Query handling
    RenraroQuery_GettingConnectionString = 420,
    RenraroQuery_ConnectingToDatabase = 421,
    RenraroQuery_CreatingAPI = 423,


    RenraroQuery_ExecutingQuery = 425,


    RenraroQuery_ZippingResult = 429,

    // Import handling
    Import_GettingConnectionString = 430,
    Import_ConnectingToDatabase = 431,
    Import_DownloadingBinariesFromDatabase = 432,

    Import_CreatingImporter = 434,
    Import_LoadingData = 435,
    /// <summary>
    /// This member and the next four have no initializer, so each is one more than the member
    /// before it: 436, 437, 438, 439 and 440. ExportActions starts explicitly at 441, so an
    /// implicit member inserted after Import_DoneImporting would also get 441. C# allows duplicate
    /// enum values, but converting that number back to a name could then return either name.
    /// </summary>
    Import_CallingImporter,
    Import_SettingParameters,
    Import_Log,
    Import_PerformingCleanup,
    Import_DoneImporting,

    // Export Action handling
    ExportActions_GettingConnectionString = 441,
    ExportActions_ConnectingToDatabase = 442,
    ExportActions_CreatingExporter = 443,
    ExportActions_SettingParameters = 444,
    ExportActions_CallingExporter = 445,
    ExportActions_DoneExporting = 446,

    ExportActions_GenerateExportAction = 447,

    // Publication handling
    Publication_GettingConnectionString = 450,
    Publication_ConnectingToDatabase = 451,
    Publication_GettingPublication = 452,
    Publication_CreateDependencyObjects = 453,
    /// <summary>
    /// The member after this one has no initializer and so takes 455. The publication group ends
    /// there, and the next group restarts at 460.
    /// </summary>
    PublicationGenerate = 454,
    // Waiting for other publication to complete
    Publication_WaitingOnOtherPublication,

    // Organization user e-mail
    SendOrganizationUserEmail_GettingConnectionString = 460,
    SendOrganizationUserEmail_ConnectingToDatabase = 462,
    SendOrganizationUserEmail_GettingData = 464,
    SendOrganizationUserEmail_OrganizationHasNoLanguageUsingDefault = 466,
    SendOrganizationUserEmail_SupplierPortalHasNoTemplateForMailKindAndLanguageUsingDefault = 468,
    SendOrganizationUserEmail_ThereIsNoDefaultForLanguagePickingDefaultLanguage = 470,
    SendOrganizationUserEmail_CreatingModel = 471,
    SendOrganizationUserEmail_RenderingMailTemplate = 472,

    SendOrganizationUserEmail_CreatingSmtpClient = 474, // Can also take place at any time during send
    SendOrganizationUserEmail_SendingEmail = 476,
    SendOrganizationUserEmail_UpdatingOrganizationUserStatus = 478,
    SendOrganizationUserEmail_DoneSendingEmail = 479,

    // Test E-mail
    SendTestEmail_GettingConnectionString = 480,
    SendTestEmail_CreatingSampleData = 482,
    SendTestEmail_RenderingMailTemplate = 484,
    SendTestEmail_CreatingSmtpClient = 486,
    SendTestEmail_SendingEmail = 488,
    SendTestEmail_DoneSendingEmail = 489,

    // Supplier Items Import (UI flow)
    SupplierItemsImport_GettingConnectionString = 490,
    SupplierItemsImport_ConnectingToDatabase = 491,
    SupplierItemsImport_ValidatingUser = 492,
    SupplierItemsImport_DownloadingZipFileFromDatabase = 494,
    SupplierItemsImport_UnzippingFiles = 496,
    SupplierItemsImport_Importing = 498,
    SupplierItemsImport_DoneImporting = 499,

    // Supplier Items Export
    SupplierItemsExport_GettingConnectionString = 500,
    SupplierItemsExport_ConnectingToDatabase = 501,
    SupplierItemsExport_ValidatingUser = 502,
    SupplierItemsExport_GettingCultureInfo = 505,
    SupplierItemsExport_ExecutingQuery = 506,
    SupplierItemsExport_DoingExport = 507,
    SupplierItemsExport_CreatingResult = 508,
    SupplierItemsExport_CreatíngJobResult = 509,


    // Multi-factor authentications
    MultiFactorAuthentication_Ended = 510,
    MultiFactorAuthentication_EndedWithException = 511,
    MultiFactorAuthentication_EMailSendSuccessful = 512,
    MultiFactorAuthentication_EMailSendUnsuccessful = 513,


    /// <summary>
    /// The bare MultiFactorAuthentication code, 514, is numbered after that group's ended,
    /// exception and e-mail result codes (510 to 513).
    /// </summary>
    MultiFactorAuthentication = 514,

    //Download Assets
    DownloadAssets_Started = 515,
    /// <summary>
    /// The DownloadAssets codes 515 to 519 follow directly on from the multi-factor range, and the
    /// next group starts at 540.
    /// </summary>
    DownloadAssets_Completed = 516,
	DownloadAssets_CompletedWithException = 517,
    DownloadAssets_ProcessingAsset = 518,
    DownloadAssets_CompressingAndUploadingResult = 519,

    // Standard Items Import (UI flow)
    StandardItemsImport_GettingConnectionString = 540,
    StandardItemsImport_ConnectingToDatabase = 541,
    StandardItemsImport_ValidatingUser = 542,
    StandardItemsImport_DownloadingZipFileFromDatabase = 544,
    StandardItemsImport_DownloadingExcelFileFromDatabase = 545,
    StandardItemsImport_DownloadingAssetFileFromDatabase = 546,
    StandardItemsImport_UnzippingFiles = 547,
    StandardItemsImport_Importing = 548,
    StandardItemsImport_DoneImporting = 549,

    //Test operations
    LogEveryXSecondsInYSeconds_Started = 901,
    LogEveryXSecondsInYSeconds_Completed = 902,

    /// <summary>
    /// The two ByteArray codes, 910 and 911, sit between the log-every test codes (901, 902) and
    /// the byte-counting test codes (920 to 926).
    /// </summary>
    ByteArray_InitializingByteArray = 910,
    ByteArray_FillingByteArrayWithRandomBytes = 911,

    CountNoOfBytes_GettingConnectionString = 920,
    CountNoOfBytes_ConnectingToDatabase = 922,
    CountNoOfBytes_GettingZippedBytesFromDatabase = 924,
    CountNoOfBytes_UnzippingFile = 926,

    TestLoggedLine = 990,

    // Progress messages
    ProgressSetCaption = 995,
    /// <summary>
    /// The progress codes 995 to 997 sit above the test range and below 1000, outside any job
    /// action block.
    /// </summary>
    ProgressSetDescription = 996,


    SetExtraWidthAndHeight = 997,



    // Binary management
    BinaryManager_Started = 1000,

    BinaryManager_GettingPendingDownloads = 1010,
    BinaryManager_DidNotFindAnyPendingDownloads = 1011,
    BinaryManager_FoundXPendingDownloads = 1012,
    BinaryManager_UnexpectedExceptionHandlingDownload = 1019,

    BinaryManager_StartingDownloadTask = 1020,
    BinaryManager_DoneStartingDownloadTask = 1021,
    BinaryManager_ErrorStartingDownloadTask = 1022,

    BinaryManager_GettingPendingUploads = 1030,
    BinaryManager_DidNotFindAnyPendingUploads = 1031,
    BinaryManager_FoundXPendingUploads = 1032,
    BinaryManager_UnexpectedExceptionHandlingUploads = 1039,

    BinaryManager_StartingUploadTask = 1040,
    BinaryManager_DoneStartingUploadTask = 1041,
    BinaryManager_ErrorStartingUploadTask = 1042,

    /// <summary>
    /// The binary manager flush does not follow the maintenance task layout (220, 221, 228, 229).
    /// Here the codes run consecutively, with failure at 1052 and success at 1053.
    /// </summary>
    BinaryManager_LogFlushInitiated = 1050,
    BinaryManager_LogFlushNeedToWriteXEntries = 1051,
    BinaryManager_LogFlushFailedWithException = 1052,
    BinaryManager_LogFlushCompletedSuccesfully = 1053,

    BinaryManager_WaitingForNextIteration = 1080,
    BinaryManager_Ended = 1090,
    BinaryManager_EndedWithException = 1099,

    // Download task
    DownloadTask_Started = 1100,
    /// <summary>
    /// Download and upload tasks each have two codes for specific cancellation causes (stop
    /// operation and client shutdown), separate from the generic Cancelled code at the end of their
    /// range (1199, 1299).
    /// </summary>
    DownloadTask_CancelledByStopOperation = 1102,
    DownloadTask_CancelledDueToClientShutDown = 1104,

    DownloadTask_PreparingForDownload = 1110,
    DownloadTask_DonePreparingForDownload = 1111,
    DownloadTask_ErrorPreparingForDownload = 1112,

    DownloadTask_DownloadingResult = 1120,
    DownloadTask_DoneDownloadingResult = 1121,
    DownloadTask_ErrorDownloadingResult = 1122,

    // Download task: Get JobResult
    DownloadTask_GettingBinaryFromDatabase = 1130,
    DownloadTask_DoneGettingBinaryFromDatabase = 1131,
    DownloadTask_ErrorGettingBinaryFromDatabase = 1132,

    // Download task: Store JobResult
    DownloadTask_StoringBinaryInFile = 1140,
    DownloadTask_DoneStoringBinaryInFile = 1141,
    DownloadTask_ErrorStoringBinaryInFile = 1142,

    // Download task : Complete download
    DownloadTask_CompletingDownload = 1170,
    DownloadTask_DoneCompletingDownload = 1171,
    DownloadTask_ErrorCompletingDownload = 1172,

    // Download task: End
    DownloadTask_RemovingJobFromContainer = 1180,
    DownloadTask_DoneRemovingJobFromContainer = 1182,
    DownloadTask_ErrorRemovingJobFromContainer = 1184,

    DownloadTask_EndedWithException = 1190,
    DownloadTask_CompletedSuccesfully = 1195,
    DownloadTask_Cancelled = 1199,

    // Upload task
    UploadTask_Started = 1200,
    /// <summary>
    /// Upload task cancellation codes are 1232 and 1233, whereas the download task uses 1102 and
    /// 1104, so the two task ranges are not laid out identically.
    /// </summary>
    UploadTask_CancelledByStopOperation = 1232,
    UploadTask_CancelledDueToClientShutDown = 1233,

    UploadTask_UploadingAllBinariesForJob = 1240,

    // Upload task: Get JobResult
    UploadTask_GettingBinaryFromJobAction = 1250,
    UploadTask_DoneGettingBinaryFromJobAction = 1251,
    UploadTask_ErrorGettingBinaryFromJobAction = 1252,

    // Upload task: Store JobResult
    UploadTask_StoringBinaryInDatabase = 1255,
    UploadTask_DoneStoringBinaryInDatabase = 1256,
    UploadTask_ErrorStoringBinaryInDatabase = 1257,

    // Upload task : Complete upload
    UploadTask_CompletingUpload = 1270,
    UploadTask_DoneCompletingUpload = 1271,
    UploadTask_ErrorCompletingUpload = 1272,

    // Upload task: End
    UploadTask_RemovingJobFromContainer = 1280,
    UploadTask_DoneRemovingJobFromContainer = 1282,
    UploadTask_ErrorRemovingJobFromContainer = 1284,

    UploadTask_EndedWithException = 1290,
    UploadTask_CompletedSuccesfully = 1295,
    UploadTask_Cancelled = 1299,

    /// <summary>
    /// Client maintenance uses 1300 to 1329. Its log flush codes end in 8 for failure and 9 for
    /// success, the reverse of the maintenance task's 228 success and 229 failure.
    /// </summary>
    ClientMaintenance_Started = 1300,
    ClientMaintenance_WaitingForNextIteration = 1301,
    ClientMaintenance_Ended = 1308,
    ClientMaintenance_EndedWithException = 1309,
    ClientMaintenance_LogFlushInitiated = 1320,
    ClientMaintenance_LogFlushNeedToWriteXEntries = 1321,
    ClientMaintenance_LogFlushFailedWithException = 1328,
    ClientMaintenance_LogFlushCompletedSuccesfully = 1329,

    // Notification Mention
    NotificationMention_Ended = 1330,
    NotificationMention_EndedWithException = 1331,
    NotificationMention_EMailSendUnsuccessful = 1332,
    NotificationMention_EMailSendSuccessful = 1333,
    NotificationMention_NotificationDoesNotExist = 1334,
    /// <summary>
    /// NotificationMention_Started is 1335, the highest value in its group, so the start code is
    /// numbered after the end and result codes.
    /// </summary>
    NotificationMention_Started = 1335,

    BinaryMigration_Entry = 1350,

    /// <summary>
    /// ExecuteAiTemplate directly follows BinaryMigration_Entry at 1351 and is the highest code in
    /// the enum.
    /// </summary>
    ExecuteAiTemplate = 1351,
}
