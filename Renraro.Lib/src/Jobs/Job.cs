/*
 * Models a background job and the ordered list of polymorphic actions it runs, along with its
 * status, timestamps, settings, result and exception. Jobs are built only through static
 * factories. initJob clones the action list, settings, result and exception, so a Job never holds
 * the caller's instances of those objects. JobActionList converts to and from XML: AsXDocument
 * writes a JobActions root with one JobAction element per action carrying a type attribute.
 * initFromXDocument reads each child back through JobActionFactory.CreateFromXElement, which
 * switches on that attribute to pick the concrete class. Comparison methods throw on the first
 * difference found, and the IsSame wrappers turn that exception into a bool.
 */
#nullable enable

using Renraro.Data;
using Renraro.Localization;
using Renraro.Model;
using Renraro.Queries.Xml;
using Renraro.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    /// <summary>
    /// Every property has a private setter; after construction, only SetId, SetStatus and
    /// SetCompleted change a Job, and they do no validation.
    /// </summary>
    public class Job : ICloneable
    {
        /// <summary>
        /// CreateJobToRun leaves this null; a value is assigned later through SetId or passed to
        /// CreateJob.
        /// </summary>
        public int? Id { get; private set; }
        public string CreatedBy { get; private set; }
        public string? Name { get; private set; }
        public string? Description { get; private set; }
        public JobStatus Status { get; private set; }
        public JobSeen Seen { get; private set; }
        public byte? Progress { get; private set; }

        public JobActionList? ActionList { get; private set; }
        public JobSettings? Settings { get; private set; }
        public JobResult? Result { get; private set; }
        /// <summary>
        /// HasResult relies on this value being non-null, not on Result, to decide whether the job
        /// produced output.
        /// </summary>
        public long? ResultSize { get; private set; }
        public JobException? Exception { get; private set; }

        public DateTime Created { get; private set; }
        public DateTime? Completed { get; private set; }
        public TimeSpan? Duration { get; private set; }

        /// <summary>
        /// Private so callers must go through the static factories; it runs initDisabledJob so
        /// every property has a defined value even when no initJob call follows, as in
        /// CreateJobUninitialized.
        /// </summary>
        private Job()
        {
            initDisabledJob();
        }

        /// <summary>
        /// Defaults for an uninitialized job: no id, a placeholder creator, status
        /// WaitingToUploadFiles, every optional part null, and Created stamped from DateTimeUtil's
        /// current UTC time.
        /// </summary>
        private void initDisabledJob()
        {
            Id = null;
            CreatedBy = "(Unknown)";
            Name = null;
            Description = null;
            Status = JobStatus.WaitingToUploadFiles;
            Seen = JobSeen.NotSeen;
            Progress = null;
            ActionList = null;
            Settings = null;
            Result = null;
            ResultSize = null;
            Exception = null;
            Created = Renraro.Data.DateTimeUtil.NowInUtcTime;
            Completed = null;
            Duration = null;
        }

        /// <summary>
        /// Scalar values are stored as given; the four reference-type parts go through their own
        /// clone helpers, and a null argument stays null because of the ?. operator.
        /// </summary>
        private void initJob(int? id, string createdBy, string? name, string? description,
            JobStatus status, JobSeen seen, byte? progress,
            JobActionList? actionList, JobSettings? settings, JobResult? result, long? resultSize, JobException? exception, DateTime created, DateTime? completed, TimeSpan? duration)
        {
            Id = id;
            CreatedBy = createdBy;
            Name = name;
            Description = description;
            Status = status;
            Seen = seen;
            Progress = progress;

            // Cloning here means later edits to the caller's action list, settings, result or
            // exception do not reach this job; Clone() depends on this to produce an independent
            // copy.
            ActionList = actionList?.CloneJobActionList();
            Settings = settings?.CloneJobSettings();
            Result = result?.CloneJobResult();
            ResultSize = resultSize;
            Exception = exception?.CloneJobException();
            Created = created;
            Completed = completed;
            Duration = duration;
        }

        #region Static Create-methods

        /// <summary>
        /// Returns a job holding only the defaults from initDisabledJob, with no id and no action
        /// list.
        /// </summary>
        public static Job CreateJobUninitialized()
        {
            return new Job();
        }

        /// <summary>
        /// General-purpose factory that stores every value as given; it does not check that status,
        /// Completed and Duration agree with each other.
        /// </summary>
        public static Job CreateJob(int? id, string createdBy, string? name, string? description,
            JobStatus status, JobSeen seen, byte? progress,
            JobActionList? actionList, JobSettings? settings, JobResult? result, long? resultSize, JobException? exception, DateTime created, DateTime? completed, TimeSpan? duration)
        {
            var job = new Job();
            job.initJob(id, createdBy, name, description, status, seen, progress, actionList, settings, result, resultSize, exception, created, completed, duration);
            return job;
        }

        public static Job CreateJobToRun(string createdBy, JobActionList actionList, string? name,
            string? description = null, JobSettings? settings = null)
        {
            // Picks the starting status: if at least one action needs an upload, the job waits for
            // files, otherwise it is ready to run. An empty list gives ReadyToExecute because Any
            // returns false. actionList must not be null, since Any would throw on it.
            var status = actionList.Any(ja => ja.DoesNeedUpload()) ? JobStatus.WaitingToUploadFiles : JobStatus.ReadyToExecute;
            // A new runnable job has no id, no progress, no result or exception, and no completion
            // time; Created is the current UTC time.
            var job = CreateJob(id: null, createdBy, name, description, status, JobSeen.NotSeen, null,
                actionList, settings, null, null, null, DateTime.UtcNow, null, null);
            return job;
        }

        public static Job CreateFailedJob(int? id, string createdBy, string name, JobException exception,
            DateTime created, DateTime? completed, TimeSpan? duration)
        {
            // A failed job gets an empty but non-null action list, so DoesProduceResult and
            // DoesNeedUpload return false and GetJobActionBinaryInfoList returns an empty list.
            // The exception is cloned by initJob.
            var job = CreateJob(id: id, createdBy, name, null, JobStatus.Failed, JobSeen.NotSeen, null,
                JobActionList.CreateEmptyJobActionList(), null, null, null,
                exception, created, completed, duration);
            return job;
        }

        #endregion Static Create-methods

        /// <summary>
        /// Produces a deep copy by feeding every current value back through initJob, which clones
        /// the action list, settings, result and exception.
        /// </summary>
        public object Clone()
        {
            var job = new Job();
            job.initJob(Id, CreatedBy, Name, Description, Status, Seen, Progress, ActionList, Settings, Result, ResultSize, Exception, Created, Completed, Duration);
            return job;
        }

        /// <summary>
        /// Typed wrapper over Clone; the as-cast always succeeds because Clone builds a Job, but
        /// the return type stays nullable.
        /// </summary>
        public Job? CloneJob()
        {
            var clonedJob = Clone() as Job;

            return clonedJob;
        }

        public override string ToString()
        {
            return "Job: " + ToDisplayNameWithId();
        }

        /// <summary>
        /// A null or empty Name falls back to the localized "name not specified" text, so the
        /// result is never empty because of a missing name.
        /// </summary>
        public string ToDisplayName()
        {
            if (string.IsNullOrEmpty(Name))
                return LOC.TEXT(LOC.ID.JOB_NAME_NOT_SPECIFIED);
            return Name;
        }

        public string ToDisplayNameWithId()
        {
            var displayName = ToDisplayName();
            // Example: Name "Nightly" with Id 42 gives "Nightly (id: 42)"; the same job with no id
            // gives "Nightly (id: -)".
            var idString = Id.HasValue ? Id.Value.ToString() : "-";

            return $"{displayName} (id: {idString})";
        }

        /// <summary>
        /// Formatting of a missing id is left to JobHelper.NullableIdToDisplay, unlike
        /// ToDisplayNameWithId, which writes "-" itself.
        /// </summary>
        public string IdToDisplay()
        {
            var idString = JobHelper.NullableIdToDisplay(Id);
            return idString;
        }

        /// <summary>
        ///  Tells if the Job produces a result (yet) - whether it has been executed or not
        /// </summary>
        public bool DoesProduceResult()
        {
            // False when there is no action list. Otherwise true as soon as one action reports
            // that it produces a result; the job's status is not consulted.
            var produceResult = ActionList != null && ActionList.Any(ja => ja.DoesProduceResult());

            return produceResult;
        }

        /// <summary>
        ///  Tells if the Job needs to upload files - whether it has been executed or not
        /// </summary>
        public bool DoesNeedUpload()
        {
            var needsUpload = ActionList != null && ActionList.Any(ja => ja.DoesNeedUpload());
            return needsUpload;
        }

        /// <summary>
        ///  Tells if the Job has produced a result, e.g. if the job has been executed successfully
        /// </summary>
        public bool HasResult()
        {
            // Needs both the Completed status and a recorded ResultSize. A completed job with a
            // null ResultSize counts as having no result, whatever Result contains.
            var hasResult = Status == JobStatus.Completed && ResultSize != null;
            return hasResult;
        }

        /// <summary>
        /// Tells if the job has a message-output (as a result)
        /// </summary>
        public bool HasMessage()
        {
            // Scans the result outputs for at least one JobOutput_Message; a job that is not in
            // Completed status always returns false.
            var hasMessage = Status == JobStatus.Completed && Result != null && Result.Any(jo => jo is JobOutput_Message);
            return hasMessage;
        }

        public void SetId(int? id)
        {
            Id = id;
        }

        public void SetStatus(JobStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Only the completion time changes here; Status and Duration are left for the caller to
        /// keep consistent.
        /// </summary>
        public void SetCompleted(DateTime? completed)
        {
            Completed = completed;
        }

        /// <summary>
        /// Only JobComparisonException is turned into false; ThrowExceptionIfNotSame wraps
        /// CompareException into that type. The instance method reads other.Id directly, so the
        /// static overload is the one that performs a null check on the pair.
        /// </summary>
        public bool IsSameJob(Job other)
        {
            try
            {
                ThrowExceptionIfNotSame(other);
                return true;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (JobComparisonException)
            {
                return false;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Fields are compared in declaration order and the first mismatch stops the check. The
        /// resulting message names that field through the wrapped CompareException.
        /// </summary>
        public void ThrowExceptionIfNotSame(Job other)
        {
            try
            {
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Id), this.Id, other.Id);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(CreatedBy), this.CreatedBy, other.CreatedBy);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Name), this.Name, other.Name);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Description), this.Description, other.Description);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Status), this.Status, other.Status);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Seen), this.Seen, other.Seen);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Progress), this.Progress, other.Progress);

                // Nested parts are compared by their own static helpers, which treat two nulls as
                // equal. Actions are compared without their binary payloads.
                JobActionList.ThrowExceptionIfNotSame(this.ActionList, other.ActionList);
                JobSettings.ThrowExceptionIfNotSame(this.Settings, other.Settings);
                JobResult.ThrowExceptionIfNotSameJobResult(this.Result, other.Result);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(ResultSize), this.ResultSize, other.ResultSize);
                JobException.ThrowExceptionIfNotSame(this.Exception, other.Exception);

                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Created), Created, other.Created);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Completed), Completed, other.Completed);
                CompareHelper.ThrowIfValuesAreNotEqual(nameof(Duration), Duration, other.Duration);
            }
            catch (CompareException ex)
            {
                throw new JobComparisonException("Jobs are not equal. First error was: '" + ex.Message + "'");
            }
        }

        /// <summary>
        /// CompareHelper's null check runs on the pair before the instance comparison dereferences
        /// y.
        /// </summary>
        public static void ThrowExceptionIfNotSame(Job x, Job y)
        {
            CompareHelper.ThrowIfNullCheckFails(x, y);
            x.ThrowExceptionIfNotSame(y);
        }

        /// <summary>
        /// Flattens the binary info of every action in list order. For example, actions reporting 1
        /// and 2 entries give 3 entries, those of the first action first. An empty list is returned
        /// when there is no action list.
        /// </summary>
        public List<JobBinaryInfo> GetJobActionBinaryInfoList()
        {
            List<JobBinaryInfo> list;
            if (ActionList != null)
                list = ActionList.SelectMany(ja => ja.GetJobActionBinaryInfoList()).ToList();
            else
                list = [];
            return list;
        }

        /// <summary>
        /// Same flattening over the result outputs, returning an empty list when Result is null.
        /// </summary>
        public List<JobBinaryInfo> GetJobOutputBinaryInfoList()
        {
            List<JobBinaryInfo> list;
            if (Result != null)
                list = Result.SelectMany(jo => jo.GetJobOutputBinaryInfoList()).ToList();
            else
                list = [];
            return list;
        }
    }

    /// <summary>
    /// Rebuilds concrete actions from their XML element by their type attribute, and offers thin
    /// typed helpers that create each action kind directly.
    /// </summary>
    public static class JobActionFactory
    {
        public static JobAction_Base CreateFromXElement(XElement jobActionXElement)
        {
            try
            {
                if (jobActionXElement == null)
                    throw new JobSerializationException("Cannot deserialize Job Action from XElement that is null.");

                // A missing type attribute makes Attribute return null, and the Value access
                // throws a NullReferenceException. The general catch below wraps it into a
                // JobSerializationException.
                var jobActionTypeString = jobActionXElement.Attribute("type").Value;
                // Enum.TryParse here is case-sensitive and also accepts numeric strings. A number
                // that matches no defined member still parses and ends up in the default branch.
                if (!Enum.TryParse<JobActionType>(jobActionTypeString, out var actionType))
                    throw new JobSerializationException("Error finding Job Action Type named '" + jobActionTypeString + "'.");

                JobAction_Base jobAction;
                // Each case hands the whole element to the concrete constructor, which reads its
                // own child content. The type attribute only selects the class.
                switch (actionType)
                {
                    case JobActionType.Ping:
                        jobAction = new JobAction_Ping(jobActionXElement);
                        break;
                    case JobActionType.ExecuteAction:
                        jobAction = new JobAction_ExecuteAction(jobActionXElement);
                        break;
                    case JobActionType.ExecuteAiTemplate:
                        jobAction = new JobAction_ExecuteAiTemplate(jobActionXElement);
                        break;
                    case JobActionType.RenraroQuery:
                        jobAction = new JobAction_RenraroQuery(jobActionXElement);
                        break;
                    case JobActionType.Import:
                        jobAction = new JobAction_Import(jobActionXElement);
                        break;
                    case JobActionType.SupplierItemsImport:
                        jobAction = new JobAction_SupplierItemsImport(jobActionXElement);
                        break;
                    case JobActionType.StandardItemsImport:
                        jobAction = new JobAction_StandardItemsImport(jobActionXElement);
                        break;
                    case JobActionType.SupplierItemsExport:
                        jobAction = new JobAction_SupplierItemsExport(jobActionXElement);
                        break;
                    case JobActionType.ExportActions:
                        jobAction = new JobAction_ExportActions(jobActionXElement);
                        break;
                    case JobActionType.ExportReportData:
                        jobAction = new JobAction_ExportReportData(jobActionXElement);
                        break;
                    case JobActionType.Report:
                        jobAction = new JobAction_Report(jobActionXElement);
                        break;
                    case JobActionType.ReportNative:
                        jobAction = new JobAction_Report_Native(jobActionXElement);
                        break;
                    case JobActionType.Publication:
                        jobAction = new JobAction_Publication(jobActionXElement);
                        break;
                    case JobActionType.SendOrganizationUserEmail:
                        jobAction = new JobAction_SendOrganizationUserEmail(jobActionXElement);
                        break;
                    case JobActionType.SendTestEmail:
                        jobAction = new JobAction_SendTestEmail(jobActionXElement);
                        break;

                    // The XML type name and the class name differ for this entry and for the
                    // FailsAfterXSec test action. The mapping lives only in this switch.
                    case JobActionType.DownloadAssets:
                        jobAction = new AssetDownloadJobAction(jobActionXElement);
                        break;
                    case JobActionType.TestJob_LogsEveryXSecondsInYSeconds:
                        jobAction = new JobAction_TestJob_LogsEveryXSecondsInYSeconds(jobActionXElement);
                        break;
                    case JobActionType.TestJob_FailsAfterXSec_OnlyFirstYAttempts:
                        jobAction = new JobAction_TestJob_FailsAfterXSec(jobActionXElement);
                        break;
                    case JobActionType.TestJob_ByteArray:
                        jobAction = new JobAction_TestJob_ByteArray(jobActionXElement);
                        break;
                    case JobActionType.TestJob_CountNoOfBytes:
                        jobAction = new JobAction_TestJob_CountNoOfBytes(jobActionXElement);
                        break;
                    // Reached for any enum value that has no case above, including parsed numeric
                    // values.
                    default:
                        throw new JobSerializationException(string.Format("Cannot instantiate a JobAction for JobActionType {0}", actionType));
                }

                return jobAction;
            }
            catch (JobSerializationException)
            {
                throw;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception exception)
            {
                throw new JobSerializationException("Error deserializing JobAction_Base. Exception thrown was '" + exception.Message + "'", exception);
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public static JobAction_Ping CreatePing()
        {
            var jobAction = new JobAction_Ping();
            return jobAction;
        }

        /// <summary>
        /// Input items can come from explicit ids, from a query document, or be left null; the
        /// constructor decides how these combine.
        /// </summary>
        public static JobAction_ExecuteAction CreateExecuteAction(int actionId, int? logLineForEveryXStep,
            IEnumerable<int> inputItemIds = null, XDocument? inputItemIdsFromQuery = null, string? executingOrderedByUserId = null)
        {
            var jobAction = new JobAction_ExecuteAction(actionId: actionId, logLineForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId);
            return jobAction;
        }

        public static JobAction_ExecuteAiTemplate CreateExecuteAiTemplate(int featureId, int templateId, string? language, int? logLineForEveryXStep,
            IEnumerable<int>? inputItemIds = null, XDocument? inputItemIdsFromQuery = null, string? executingOrderedByUserId = null)
        {
            var jobAction = new JobAction_ExecuteAiTemplate(featureId: featureId, templateId: templateId, language: language, logLineForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId);
            return jobAction;
        }

        public static JobAction_SendOrganizationUserEmail CreateSendOrganizationUserEmail(MailTemplateKind mailTemplateKind, int organizationUserId)
        {
            var jobAction = new JobAction_SendOrganizationUserEmail(mailTemplateKind, organizationUserId);
            return jobAction;
        }

        public static JobAction_SendTestEmail CreateSendTestEmail(MailTemplateKind mailTemplateKind, Guid smtpServerId, string? subjectTemplate, string? bodyTemplate, bool isHtml, string language, string sendToEmail)
        {
            var jobAction = new JobAction_SendTestEmail(mailTemplateKind, smtpServerId, subjectTemplate, bodyTemplate, isHtml, language, sendToEmail);
            return jobAction;
        }

        public static JobAction_RenraroQuery CreateRenraroQuery(string? query)
        {
            var jobAction = new JobAction_RenraroQuery(query);
            return jobAction;
        }

        public static JobAction_Import CreateImport(string context, string importType, Dictionary<string, string> parameters,
            Stream importFile, string filename)
        {
            var jobAction = new JobAction_Import(context, importType, parameters, importFile, filename);
            return jobAction;
        }

        /// <summary>
        /// Variant for a file that is already stored: no stream is passed, the binary is referenced
        /// by importFileId, and the storage kind is ReadFile.
        /// </summary>
        public static JobAction_Import CreateImport(string context, string importType, Dictionary<string, string> parameters,
            Guid importFileId, string? filename)
        {
            var jobAction = new JobAction_Import(context, importType, parameters, importFile: null, binaryId: importFileId, filename: filename, false, BinaryStorageKind.ReadFile);
            return jobAction;
        }

        public static JobAction_ExportActions CreateExportActions(ExportActionParams parameters)
        {
            var jobAction = new JobAction_ExportActions(parameters);
            return jobAction;
        }

        /// <summary>
        /// Delegates to the action's own static factory rather than a constructor, which takes the
        /// Excel stream and an optional asset zip stream.
        /// </summary>
        public static JobAction_SupplierItemsImport CreateSupplierItemsImport(Stream excelFile, string excelFilename, Stream? assetZipFile, string? assetFileName, int beseFeatureId,
            Model.SupplierPortal.SupplierItemStatus wantedNewItemStatus,
            Model.ImporterSupplierItems.MandatoryValuesHandling mandatoryValuesHandling, Model.ImporterSupplierItems.LockedItemHandling lockedItemHandling, string? culture)
        {
            var jobAction = JobAction_SupplierItemsImport.CreateJobAction_SupplierItemsImport(excelFile, excelFilename, assetZipFile, assetFileName, beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture);
            return jobAction;
        }

        public static JobAction_SupplierItemsExport CreateSupplierItemsExport(string? query, string? culture, string? fileName, ExportKind exportKind)
        {
            var jobAction = new JobAction_SupplierItemsExport(query, culture, fileName, exportKind);
            return jobAction;
        }

        public static JobAction_StandardItemsImport CreateStandardItemsImport(Stream excelFile, string excelFilename, Stream? assetZipFile,
            string? assetFileName, Model.ImporterStandardItems.IImportStandardItemsSettings settings)
        {
            var jobAction = JobAction_StandardItemsImport.CreateJobAction_StandardItemsImport(excelFile, excelFilename, assetZipFile, assetFileName, settings);
            return jobAction;
        }

        /// <summary>
        /// Stored-binary variant: the Excel file and the optional assets are referenced by binary
        /// id instead of streams.
        /// </summary>
        public static JobAction_StandardItemsImport CreateStandardItemsImport(string excelFileName, Guid excelBinaryId, Guid? assetsBinaryId,
            Model.ImporterStandardItems.IImportStandardItemsSettings settings)
        {
            var jobAction = JobAction_StandardItemsImport.CreateJobAction_StandardItemsImport(excelFileName, excelBinaryId, assetsBinaryId, settings);
            return jobAction;
        }

        public static JobAction_Report CreateReport(IEnumerable<string> languages, IEnumerable<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId, string? reportName,
            Pdf.PdfImageQuality? imageQuality, float? customDPI, ExportStreamingFormat streamFormat, XDocument parameters)
        {
            var jobAction = new JobAction_Report(languages, contextItemIDs, leftFeatureId, rightFeatureId, reportId, reportName, imageQuality, customDPI, streamFormat: streamFormat, parameters);
            return jobAction;
        }

        public static JobAction_ExportReportData CreateExportReportData(List<string> languages, List<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId,
            string? reportName, Pdf.PdfImageQuality? imageQuality, float? customDPI, ExportStreamingFormat streamFormat, XDocument? parameters, ExportReportDataOutputParams exportReportDataOutputParams)
        {
            var jobAction = new JobAction_ExportReportData(languages, contextItemIDs, leftFeatureId, rightFeatureId, reportId, reportName, imageQuality, customDPI, streamFormat: streamFormat, parameters: parameters, exportReportDataOutputParams: exportReportDataOutputParams);
            return jobAction;
        }

        public static JobAction_Report_Native CreateReportNative(IEnumerable<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId, XDocument parameters)
        {
            var jobAction = new JobAction_Report_Native(contextItemIDs, leftFeatureId, rightFeatureId, reportId, parameters);
            return jobAction;
        }

        public static JobAction_Publication CreatePublication(int? publicationId, int? catalogItemId, int? catalogBaseTypeId, int? dataBaseTypeId, string? publicationName, PXmlPublication settings)
        {
            var jobAction = new JobAction_Publication(publicationId, catalogItemId, catalogBaseTypeId, dataBaseTypeId, publicationName, settings);
            return jobAction;
        }

        /// <summary>
        /// Test action; cancellation requests are handled unless the caller passes a different
        /// CancellationHandling value.
        /// </summary>
        public static JobAction_Base CreateTestLogEveryXSecondsInYSeconds(int logEveryXSeconds, int stopAfterYSecs, CancellationHandling cancellationRequests = CancellationHandling.Handle)
        {
            var jobAction = new JobAction_TestJob_LogsEveryXSecondsInYSeconds(logEveryXSeconds, stopAfterYSecs, cancellationRequests);
            return jobAction;
        }

        public static JobAction_Base CreateTestFailsAfterXSec(int failsAfterXSeconds, int? onlyFirstYAttempts)
        {
            var jobAction = new JobAction_TestJob_FailsAfterXSec(failsAfterXSeconds, onlyFirstYAttempts);
            return jobAction;
        }

        public static JobAction_Base CreateAssetDownload(IEnumerable<Guid> assetIds, AssetDownloadParameters parameters)
        {
            var jobAction = new AssetDownloadJobAction(assetIds, parameters);
            return jobAction;
        }

        public static JobAction_Base CreateTestByteArray(int sizeOfByteArray)
        {
            var jobAction = new JobAction_TestJob_ByteArray(sizeOfByteArray);
            return jobAction;
        }

        /// <summary>
        /// The stream is handed to the action as-is; uselessParameter is only forwarded.
        /// </summary>
        public static JobAction_Base CreateTestCountNoOfBytes(Stream stream, string filename, int? uselessParameter)
        {
            var jobAction = new JobAction_TestJob_CountNoOfBytes(stream, filename, uselessParameter);
            return jobAction;
        }
    }

    /// <summary>
    /// Ordered, enumerable wrapper around the job's actions. It adds the Count property and an
    /// indexer, validation, XML conversion and position-by-position comparison.
    /// </summary>
    public class JobActionList : ICloneable, IEnumerable<JobAction_Base>
    {
        /// <summary>
        /// Set to an empty list by every constructor path shown; init replaces it with a copy on
        /// Clone.
        /// </summary>
        private CloneableList<JobAction_Base> jobActionList;

        private void initEmptyList()
        {
            jobActionList = [];
        }

        private void init(CloneableList<JobAction_Base> jobActionList)
        {
            // Stores the copy made by CloneableList.Clone, not the list passed in, so the source
            // and the clone can change independently.
            this.jobActionList = jobActionList == null ? null : jobActionList.Clone();
        }

        private JobActionList()
        {
            initEmptyList();
        }

        public static JobActionList CreateEmptyJobActionList()
        {
            var initialiserList = new JobActionList();
            return initialiserList;
        }

        public static JobActionList CreateJobActionListWithOneJob(JobAction_Base jobAction)
        {
            // The given action is cloned here and again inside CreateFromListOfJobActions; the
            // list never holds the caller's instance.
            var list = CreateFromListOfJobActions([jobAction.CloneJobAction()]);
            return list;
        }

        public static JobActionList CreateFromListOfJobActions(List<JobAction_Base> jobActionList)
        {
            var list = new JobActionList();

            // Each action is added as a clone in input order; a null entry in the input list would
            // throw on the CloneJobAction call.
            foreach (var jobAction in jobActionList)
                list.Add(jobAction.CloneJobAction());
            return list;
        }

        public static JobActionList CreateFromXmlString(string? jobActionListAsXmlString)
        {
            var list = new JobActionList();
            list.initFromXmlString(jobActionListAsXmlString);
            return list;
        }

        public static JobActionList CreateFromXDocument(XDocument jobActionListAsXDocument)
        {
            var list = new JobActionList();
            list.initFromXDocument(jobActionListAsXDocument);
            return list;
        }

        /// <summary>
        /// Runs each action's Validate in list order; the base implementation accepts everything,
        /// and the first action that throws stops the loop.
        /// </summary>
        public void Validate()
        {
            foreach (var jobAction in jobActionList)
                jobAction.Validate();
        }

        public void Clear()
        {
            jobActionList.Clear();
        }

        public int Count { get { return jobActionList.Count; } }

        public void Add(JobAction_Base jobAction)
        {
            jobActionList.Add(jobAction);
        }

        public void Remove(JobAction_Base jobAction)
        {
            jobActionList.Remove(jobAction);
        }

        public JobAction_Base this[int i]
        {
            get { return jobActionList[i]; }
        }

        /// <summary>
        /// Produces a document with a JobActions root holding one JobAction element per action, in
        /// list order; initFromXDocument reads this same shape back.
        /// </summary>
        public XDocument AsXDocument()
        {
            var xdoc = XDocumentUtility.BuildEmptyDocument(new object[] { new XElement("JobActions", jobActionList.Select(e => e.AsXElement())) });

            return xdoc;
        }

        /// <summary>
        /// Clears the list first, so loading replaces any previous contents. Only the document root
        /// is checked for the JobActions name, and every child element is sent to the factory
        /// whatever its name. If one child fails, the actions read before it stay in the list and
        /// the exception propagates.
        /// </summary>
        public void initFromXDocument(XDocument? jobActionListXDocument)
        {
            jobActionList.Clear();
            var jobActionElement = jobActionListXDocument.Element("JobActions");
            if (jobActionElement == null)
                throw new JobSerializationException("Did not find any JobActions-element in Xml");
            foreach (var xElement in jobActionElement.Elements())
            {
                var jobAction = JobActionFactory.CreateFromXElement(xElement);
                jobActionList.Add(jobAction);
            }
        }

        public void initFromXmlString(string? jobActionListXmlString)
        {
            // XDocument.Parse throws on null or malformed text; that exception is not wrapped in
            // JobSerializationException.
            var parsedXDocument = XDocument.Parse(jobActionListXmlString);
            initFromXDocument(parsedXDocument);
        }

        /// <summary>
        /// The new list's constructor creates an empty list, which init then replaces with a copy
        /// of this one.
        /// </summary>
        public object Clone()
        {
            var list = new JobActionList();
            list.init(jobActionList);
            return list;
        }

        public JobActionList? CloneJobActionList()
        {
            var clonedList = Clone() as JobActionList;
            return clonedList;
        }

        public IEnumerator<JobAction_Base> GetEnumerator()
        {
            return jobActionList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return jobActionList.GetEnumerator();
        }

        /// <summary>
        /// Two nulls are equal and a single null throws CompareException. Lists of different length
        /// throw JobComparisonException with both counts. Otherwise actions are compared position
        /// by position with binaries skipped: for example, [Ping, Import] against [Ping, Report]
        /// fails at element 1.
        /// </summary>
        public static void ThrowExceptionIfNotSame(JobActionList? x, JobActionList? y)
        {
            if (x == null && y == null)
                return;
            if ((x == null && y != null) || (x != null && y == null))
                throw new CompareException("Action Lists compared are not the same. One is null while the other is not!");

            if (x.Count != y.Count)
                throw new JobComparisonException(string.Format(
                    "Job Action list does not contain the same number of Job Actions as the list compared to ({0} vs. {1}, respectively)", x.Count, y.Count));
            for (var i = 0; i < x.Count; i++)
            {
                try
                {
                    var actionThis = x[i];
                    var actionOther = y[i];
                    actionThis.ThrowExceptionIfNotSameJobAction(actionOther, BinaryCompareKind.DoNotCompareBinaries);
                }
                catch (JobComparisonException exception)
                {
                    throw new JobComparisonException(string.Format(
                            "Job Action lists differ on Job Action-element {0} in list. Difference was '{1}'.", i, exception.Message),
                        exception);
                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch (Exception exception)
                {
                    // Any other exception type is reported as a JobComparisonException carrying
                    // only its message; the original is not kept as the inner exception.
                    throw new JobComparisonException("Failed to compare the two Job Action lists. Error message was '" + exception.Message + "'.");
                }
#pragma warning restore CA1031 // Do not catch general exception types
            }
        }
    }

    /// <summary>
    /// Base for every action kind. Subclasses must supply ActionType and Clone, and may override
    /// validation, XML content, upload and result flags, binary info, comparison and display.
    /// </summary>
    public abstract class JobAction_Base : ICloneable
    {
        public abstract JobActionType ActionType { get; }

        #region Clone

        public abstract object Clone();
        #endregion Clone

        public virtual void Validate()
        {
            // do nothing
        }

        #region Serializing to and From Xml

        /// <summary>
        /// The default element carries only the type attribute; subclasses with data pass their
        /// child content through asXElement so the root shape stays the same.
        /// </summary>
        public virtual XElement AsXElement()
        {
            var element = asXElement();
            return element;
        }

        protected XElement asXElement(params object[] content)
        {
            var root = JobActionRootElement(ActionType, content);
            return root;
        }

        /// <summary>
        /// Writes the enum name as the type attribute text, which
        /// JobActionFactory.CreateFromXElement parses back with Enum.TryParse.
        /// </summary>
        internal static XElement JobActionRootElement(JobActionType actionType, params object[] content)
        {
            var rootElement = new XElement("JobAction", new XAttribute("type", actionType), content);
            return rootElement;
        }

        #endregion Serializing to and From Xml

        /// <summary>
        /// Defaults to false; CreateJobToRun and Job.DoesNeedUpload rely on overrides returning
        /// true for actions that need files first.
        /// </summary>
        public virtual bool DoesNeedUpload()
        {
            return false;
        }

        public virtual bool DoesProduceResult()
        {
            return false;
        }

        public virtual List<JobBinaryInfo> GetJobActionBinaryInfoList()
        {
            var list = new List<JobBinaryInfo>();
            return list;
        }

        /// <summary>
        /// Only JobComparisonException becomes false; any other exception from the comparison
        /// propagates to the caller.
        /// </summary>
        public bool IsSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            try
            {
                ThrowExceptionIfNotSameJobAction(other, binaryCompare);
                return true;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (JobComparisonException)
            {
                return false;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// The base check covers only the null pair and a matching ActionType; binaryCompare is not
        /// used at this level.
        /// </summary>
        public virtual void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            CompareHelper.ThrowIfNullCheckFails(this, other);
            if (this.ActionType != other.ActionType)
                throw new CompareException(
                    string.Format("This JobAction is of type {0} while the other is of type {1}.", this.ActionType, other.ActionType));
        }

        /// <summary>
        /// Static entry point that performs CompareHelper's null check before dispatching to the
        /// possibly overridden instance comparison.
        /// </summary>
        public static void ThrowExceptionIfNotSame(JobAction_Base x, JobAction_Base y, BinaryCompareKind binaryCompare)
        {
            CompareHelper.ThrowIfNullCheckFails(x, y);
            x.ThrowExceptionIfNotSameJobAction(y, binaryCompare);
        }

        /// <summary>
        /// The default display text is just the action type's enum name.
        /// </summary>
        public virtual string ToDisplay()
        {
            var display = string.Format("{0}", ActionType);
            return display;
        }

        public JobAction_Base? CloneJobAction()
        {
            return Clone() as JobAction_Base;
        }

        /// <summary>
        /// Returns a new list holding a clone of this action, not this instance.
        /// </summary>
        public JobActionList ToOneElementList()
        {
            var list = JobActionList.CreateJobActionListWithOneJob(this);
            return list;
        }
    }
}
