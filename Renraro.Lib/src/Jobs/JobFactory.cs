/*
 * Builds ready-to-run Job objects for each kind of work the system offers. Each method asks
 * JobActionFactory for one or more actions, usually wrapping a single action with
 * ToOneElementList. It then hands the actions to Job.CreateJobToRun together with the user id and
 * localized texts for the job's name and, in most cases, its description. Only the asset download
 * method validates its arguments. The rerun method clones an existing job's actions and settings,
 * derives a numbered name that does not clash with the user's other jobs, and sets the new job to
 * Pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Renraro.Localization;
using Renraro.Model;
using Renraro.Model.ImporterStandardItems;
using Renraro.Model.ImporterSupplierItems;
using Renraro.Model.SupplierPortal;
using Renraro.Pdf;
using Renraro.Queries.Xml;
using Renraro.Utils;


namespace Renraro.Jobs {



	/// <summary>Factory for creating common Job types</summary>
	public static class JobFactory {

		#region Test-type jobs
		
		/// <summary>
		/// A single ping action; the name and the description come from two separate text ids.
		/// </summary>
		public static Job CreatePingJob(string userId) {
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreatePing().ToOneElementList(), LOC.TEXT(LOC.ID._855_JobFactory_PingJobName), LOC.TEXT(LOC.ID._1206_JobFactory_Ping));
			return result;
		}

		public static Job CreateTestLogLineJob(string userId, int seconds) {
			// The action logs at a fixed 1-second interval for the given number of seconds, and is
			// told to handle cancellation.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateTestLogEveryXSecondsInYSeconds(1, seconds, CancellationHandling.Handle).ToOneElementList(), LOC.TEXT(LOC.ID._853_JobFactory_LogEvery3SecondsInXSeconds, seconds), LOC.TEXT(LOC.ID._839_JobFactory_LogEverySecondInXSeconds, seconds));
			return result;
		}

		public static Job CreateTestFailsAfterXSec(string userId, int seconds) {
			// The same text id, with the same seconds argument, supplies both the name and the
			// description.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateTestFailsAfterXSec(seconds, 2).ToOneElementList(), LOC.TEXT(LOC.ID._854_JobFactory_FailsAfterXSeconds, seconds), LOC.TEXT(LOC.ID._854_JobFactory_FailsAfterXSeconds, seconds));
			return result;
		}
		#endregion


		/// <summary>
		/// Argument checks happen before any action is built. A blank or whitespace-only userId is
		/// reported as ArgumentNullException just like a null one, while an empty assetIds sequence
		/// is accepted.
		/// </summary>
		public static Job CreateAssetDownloadJob(string userId, IEnumerable<Guid> assetIds, AssetDownloadParameters parameters) {
			if (String.IsNullOrWhiteSpace(userId)) throw new ArgumentNullException("userId");
			if (assetIds == null) throw new ArgumentNullException("assetIds");
			if (parameters == null) throw new ArgumentNullException("parameters");

			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateAssetDownload(assetIds, parameters).ToOneElementList(), LOC.TEXT(LOC.ID._760_JobFactory_AssetDownload), LOC.TEXT(LOC.ID._760_JobFactory_AssetDownload));
			return result;
		}

		public static Job CreateByteArrayJob(string userId, int sizeOfByteArray) {
			// The requested size is passed to the action and is also formatted into the
			// description text.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateTestByteArray(sizeOfByteArray).ToOneElementList(), LOC.TEXT(LOC.ID._1202_JobFactory_ByteArray), LOC.TEXT(LOC.ID._1203_JobFactory_AllocatingBytes, sizeOfByteArray));
			return result;
		}
		
		public static Job CreateTestCountNoOfBytes(string userId, Stream stream, string filename, int? uselessParameter) {
			// The stream, file name and uselessParameter are passed to the action unchanged; this
			// method does not read the stream.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateTestCountNoOfBytes(stream, filename, uselessParameter).ToOneElementList(), LOC.TEXT(LOC.ID._1201_JobFactory_CountFromInputStream), LOC.TEXT(LOC.ID._1221_JobFactory_CountNoOfBytesIn));
			return result;
		}
		
		public static Job CreateTestJobDoingMultipleActions(
				string userId,
				Stream stream1, string filename1, int? uselessParameter1, int seconds1, int sizeOfByteArray1, 
				Stream stream2, string filename2, int? uselessParameter2, int seconds2, int sizeOfByteArray2
		) {
			// Six actions are listed in this order: count bytes, log, allocate, and then the same
			// three again for the second set of inputs.
			var jobActionList = JobActionList.CreateFromListOfJobActions(new List<JobAction_Base>
				{
					JobActionFactory.CreateTestCountNoOfBytes(stream1, filename1, uselessParameter1),
					JobActionFactory.CreateTestLogEveryXSecondsInYSeconds(1, seconds1, CancellationHandling.Handle),
					JobActionFactory.CreateTestByteArray(sizeOfByteArray1),
					JobActionFactory.CreateTestCountNoOfBytes(stream2, filename2, uselessParameter2),
					JobActionFactory.CreateTestLogEveryXSecondsInYSeconds(1, seconds2, CancellationHandling.Handle),
					JobActionFactory.CreateTestByteArray(sizeOfByteArray2)
				});
			// One shared text id serves as both the name and the description of the combined job.
			Job result = Job.CreateJobToRun(userId, jobActionList, LOC.TEXT(LOC.ID._849_JobFactory_MultipleActions), LOC.TEXT(LOC.ID._849_JobFactory_MultipleActions));

			return result;
		}
		
		public static Job CreateRenraroQueryJob(string userId, string query) {
			string nameAndToolTip = LOC.TEXT(LOC.ID._848_JobFactory_RenraroQuery);
			// The name comes from one text id and the description from another; the query string
			// goes only to the action.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateRenraroQuery(query).ToOneElementList(), nameAndToolTip, LOC.TEXT(LOC.ID._1210_JobFactory_RenraroQueryInSeparateJob));
			return result;
		}

		public static Job CreateRenraroImportJob(string userId, string context, string importType, Dictionary<string, string> parameters, Stream importFile, string filename) {
			// Description lines: the file, the import tool type, the context, and a header line
			// announcing the parameters.
			var strings = new List<string> {
				LOC.TEXT(LOC.ID._841_JobFactory_ImporterForFile, filename),
				LOC.TEXT(LOC.ID._1212_JobFactory_AsImportToolType, importType),
				LOC.TEXT(LOC.ID._852_JobFactory_AsContext, context),
				LOC.TEXT(LOC.ID._1229_JobFactory_WithParameters)
			};
			// Each parameter becomes an indented line of the form key, colon, value; for example
			// {"sheet":"A"} yields "  sheet: A". A null parameters dictionary makes Select throw.
			strings.AddRange(parameters.Select(kvp => "  " + kvp.Key + ": " + kvp.Value));
			// The lines are joined with CRLF into the description, while the name repeats only the
			// file line.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateImport(context, importType, parameters, importFile, filename).ToOneElementList(), LOC.TEXT(LOC.ID._841_JobFactory_ImporterForFile, filename), String.Join("\r\n", strings) ?? "");
			return result;
		}
		
		/// <summary>
		/// Same as the stream overload, except that the import file is referred to by a stored id
		/// instead of being passed as a stream.
		/// </summary>
		public static Job CreateRenraroImportJob(string userId, string context, string importType, Dictionary<string, string> parameters, Guid importFileId, string filename) {
			var strings = new List<string> {
				LOC.TEXT(LOC.ID._841_JobFactory_ImporterForFile, filename),
				LOC.TEXT(LOC.ID._1212_JobFactory_AsImportToolType, importType),
				LOC.TEXT(LOC.ID._852_JobFactory_AsContext, context),
				LOC.TEXT(LOC.ID._1229_JobFactory_WithParameters)
			};
			strings.AddRange(parameters.Select(kvp => "  " + kvp.Key + ": " + kvp.Value));
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateImport(context, importType, parameters, importFileId, filename).ToOneElementList(), LOC.TEXT(LOC.ID._841_JobFactory_ImporterForFile, filename), String.Join("\r\n", strings) ?? "");
			return result;
		}

		public static Job CreateRenraroExportActionsJob(string userId, ExportActionParams parameters) {
			// parameters must not be null, since its Filename is read for both the name and the
			// description.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateExportActions(parameters).ToOneElementList(), LOC.TEXT(LOC.ID._1215_JobFactory_Excel, parameters.Filename), LOC.TEXT(LOC.ID._1215_JobFactory_Excel, parameters.Filename));
			return result;
		}
		public static Job CreateRenraroSupplierItemsImportJob(
				string userId,
				Stream excelFileStream, string excelFileName,
				Stream assetFileStream, string assetFileName,
				int beseFeatureId, SupplierItemStatus wantedNewItemStatus, MandatoryValuesHandling mandatoryValuesHandling, LockedItemHandling lockedItemHandling, string culture
		) {
			// Uses the CreateJobToRun call that takes only a name and no description.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateSupplierItemsImport(excelFileStream, excelFileName, assetFileStream, assetFileName, beseFeatureId, wantedNewItemStatus, mandatoryValuesHandling, lockedItemHandling, culture).ToOneElementList(), LOC.TEXT(LOC.ID._781_JobFactory_SupplierItemsImport));
			return result;
		}

		public static Job CreateRenraroStandardItemsImportJob(
				string userId,
				Stream excelFileStream, string excelFileName,
				Stream assetFileStream, string assetFileName,
				IImportStandardItemsSettings settings
		) {
			// Excel and asset files are passed in as streams, together with the settings object.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateStandardItemsImport(excelFileStream, excelFileName, assetFileStream, assetFileName, settings).ToOneElementList(), LOC.TEXT(LOC.ID._826_JobFactory_StandardItemsImport));
			return result;
		}

		public static Job CreateRenraroStandardItemsImportJob(
				string userId,
				string excelFileName, Guid excelBinaryId,
				Guid? assetBinaryId,
				IImportStandardItemsSettings settings
		) {
			// Variant that refers to the stored Excel binary by id; the asset binary id is
			// nullable, so an import without an asset file is expressible.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateStandardItemsImport(excelFileName, excelBinaryId, assetBinaryId, settings).ToOneElementList(), LOC.TEXT(LOC.ID._826_JobFactory_StandardItemsImport));
			return result;
		}
		public static Job CreateRenraroSupplierItemsExportJob(string userId, string query, string culture, string fileName, ExportKind exportKind) {
			// Only a name is given; the query, culture, file name and export kind go straight to
			// the action.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateSupplierItemsExport(query, culture, fileName, exportKind).ToOneElementList(), LOC.TEXT(LOC.ID._782_JobFactory_SupplierItemsExport));
			return result;
		}
		public static Job CreateRenraroActionJob(string userId, int actionId, string actionName, int? logLineForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId) {
			// The name combines actionName with actionId, while the description uses only the id.
			// Items can be supplied either as explicit ids or as query XML, and both are
			// forwarded.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateExecuteAction(actionId, logLineForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId).ToOneElementList(), LOC.TEXT(LOC.ID._845_JobFactory_RenraroAction, actionName, actionId), LOC.TEXT(LOC.ID._1205_JobFactory_RenraroActionInSeparateJob, actionId));
			return result;
		}

		public static Job CreateRenraroAiTemplateJob(string userId, int featureId, int templateId, string templateName, string language, int? logLineForEveryXStep, IEnumerable<int> inputItemIds, XDocument inputItemIdsFromQuery, string executingOrderedByUserId) {
			// The templateName is used only in the name and description texts; the action itself
			// receives the feature and template ids.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateExecuteAiTemplate(featureId, templateId, language, logLineForEveryXStep, inputItemIds, inputItemIdsFromQuery, executingOrderedByUserId).ToOneElementList(), LOC.TEXT(LOC.ID._840_JobFactory_RenraroAiTemplate, templateName), LOC.TEXT(LOC.ID._1207_JobFactory_RenraroAiTemplateInSeparateJob, templateName));
			return result;
		}

		public static Job CreateSendOrganizationUserEmailJob(string userId, MailTemplateKind mailTemplateKind, OrganizationUser organizationUser) {
			string nameAndToolTip;
			string description;
			// The template kind decides both texts; both variants embed the user's name,
			// organization name and user id. Any other kind throws, so organizationUser must be
			// non-null for the supported kinds.
			switch (mailTemplateKind) {
				case MailTemplateKind.ResetPassword:
					nameAndToolTip = LOC.TEXT(LOC.ID._1475_JobFactory_ResetPasswordEMail);
					description = LOC.TEXT(LOC.ID._1477_JobFactory_ForUser_LongDescr, organizationUser.Name, organizationUser.OrganizationName, organizationUser.UserId);
					break;
				case MailTemplateKind.RegisterUser:
					nameAndToolTip = LOC.TEXT(LOC.ID._1471_JobFactory_RegisterUserEMail);
					description = LOC.TEXT(LOC.ID._1473_JobFactory_RegisterUserForUser_LongDescr, organizationUser.Name, organizationUser.OrganizationName, organizationUser.UserId);
					break;
				default:
					throw new Exception(String.Format("Unknown {0} '{1}'", nameof(MailTemplateKind), mailTemplateKind));
			}
			// The action receives only the template kind and the user's id value, so that id must
			// be set.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateSendOrganizationUserEmail(mailTemplateKind, organizationUser.Id.Value).ToOneElementList(), nameAndToolTip, description);
			return result;
		}

		public static Job CreateSendTestEmail(string userId, MailTemplateKind mailTemplateKind, Guid smtpServerId, string subjectTemplate, string bodyTemplate, bool isHtml, string language, string sendToEmail) {
			// Only a name is given; every template and server detail is handed to the action.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateSendTestEmail(mailTemplateKind, smtpServerId, subjectTemplate, bodyTemplate, isHtml, language, sendToEmail).ToOneElementList(), LOC.TEXT(LOC.ID._1472_JobFactory_TestEMail));
			return result;
		}

		public static Job CreateRenraroReportJob(string userId, List<string> languages, IEnumerable<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId, string reportName, PdfImageQuality? imageQuality, float? customDPI, ExportStreamingFormat streamFormat, XDocument parameters) {
			// reportName is forwarded to the action and also appears in the name and description
			// texts.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateReport(languages, contextItemIDs, leftFeatureId, rightFeatureId, reportId, reportName, imageQuality, customDPI, streamFormat, parameters).ToOneElementList(), LOC.TEXT(LOC.ID._1217_JobFactory_Report, reportName), LOC.TEXT(LOC.ID._1213_JobFactory_ReportInSeparateJob, reportName));
			return result;
		}

		public static Job CreateRenraroExportReportDataJob(string userId, List<string> languages, List<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId, string reportName, PdfImageQuality? imageQuality, float? customDPI, ExportStreamingFormat streamFormat, XDocument parameters, ExportReportDataOutputParams exportReportDataOutputParams) {
			// Like the report job, but it also forwards the output parameters for the data export.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateExportReportData(languages, contextItemIDs, leftFeatureId, rightFeatureId, reportId, reportName, imageQuality, customDPI, streamFormat, parameters, exportReportDataOutputParams).ToOneElementList(), LOC.TEXT(LOC.ID._786_JobFactory_ReportDataExport, reportName), LOC.TEXT(LOC.ID._792_JobFactory_ReportDataExportInSeparateJob, reportName));
			return result;
		}

		public static Job CreateRenraroReportNativeJob(string userId, IEnumerable<int> contextItemIDs, int? leftFeatureId, int? rightFeatureId, int reportId, string reportName, XDocument parameters) {
			// reportName is used only for the texts; the native report action receives no name.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreateReportNative(contextItemIDs, leftFeatureId, rightFeatureId, reportId, parameters).ToOneElementList(), LOC.TEXT(LOC.ID._1489_JobFactory_ReportNative, reportName), LOC.TEXT(LOC.ID._1299_JobFactory_ReportNativeInSeparateJob, reportName));
			return result;
		}

		public static Job CreateRenraroPublicationJob(string userId, int? publicationId, int? catalogItemId, int? catalogBaseTypeId, int? dataBaseTypeId, string publicationName, PXmlPublication settings) {
			// The ids are nullable and are passed through as given; publicationName appears in
			// both texts.
			Job result = Job.CreateJobToRun(userId, JobActionFactory.CreatePublication(publicationId, catalogItemId, catalogBaseTypeId, dataBaseTypeId, publicationName, settings).ToOneElementList(), LOC.TEXT(LOC.ID._1218_JobFactory_Publication, publicationName), LOC.TEXT(LOC.ID._1214_JobFactory_PublicationInSeparateJob, publicationName));
			return result;
		}

		/// <summary>
		/// Creates a new job based on the provided job that can be rerun.
		/// </summary>
		/// <param name="userId">The id of the user creating the rerun job.</param>
		/// <param name="jobToRerun">The original job to create a rerun for.</param>
		/// <param name="allNamesForUserJobs">Optional list of all job names for the user to avoid name conflicts.</param>
		/// <returns>A new Job object configured as a rerun of the original job.</returns>
		public static Job CreateRerunJob(string userId, Job jobToRerun, List<string> allNamesForUserJobs = null) {
			// The action list and the settings are cloned so that the rerun does not share them
			// with the original job. The null-conditional calls pass null through when either one
			// is missing. The description is copied over unchanged.
			var job = Job.CreateJobToRun(userId, jobToRerun.ActionList?.CloneJobActionList(), getRerunName(jobToRerun.Name, allNamesForUserJobs), jobToRerun.Description, jobToRerun.Settings?.CloneJobSettings());
			// The status is set explicitly after creation, so the rerun starts as Pending whatever
			// CreateJobToRun assigned.
			job.SetStatus(JobStatus.Pending);
			return job;
		}

		private static string getRerunName(string currentName, List<string> names) {
			// If the name ends in a parenthesized number, the base is everything before it, spaces
			// included. Otherwise the base is the whole name plus one space. Because .* is greedy,
			// "A(1)(2)" gives the base "A(1)".
			var reg = new Regex(@"(?<base>.*)\(\d+\)$");
			var m = reg.Match(currentName);
			string baseName = m.Success ? m.Groups["base"].Value : currentName + " ";
			// When names is null, only the current name is examined.
			var allNames = names != null ? names.ToDistinctList() : new DistinctList<string>();
			// Adding the current name ensures that its own number counts toward the maximum.
			allNames.Add(currentName);
			// Starting at 1 means the first rerun of an unnumbered job is numbered 2.
			int largestNo = 1;
			// The pattern is anchored only at the end, so any name that ends in the base followed
			// by a number in parentheses counts; for example "X Import (9)" counts for the base
			// "Import ".
			reg = new Regex(Regex.Escape(baseName) + @"\((?<no>\d+)\)$");
			foreach (string name in allNames) {
				m = reg.Match(name);
				if (m.Success) {
					// A digit run too large for int makes Convert.ToInt32 throw OverflowException.
					var no = Convert.ToInt32(m.Groups["no"].Value);
					if (no > largestNo) {
						largestNo = no;
					}
				}
			}
			// Example: "Import" with no other names gives the base "Import " and returns "Import
			// (2)". "Import (2)" with "Import (5)" among the names returns "Import (6)".
			var result = String.Format("{0}({1})", baseName, ++largestNo);
			return result;
		}
	}
} // Renraro.Jobs
