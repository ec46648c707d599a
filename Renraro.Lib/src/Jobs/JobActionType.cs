namespace Renraro.Jobs {

	/// <summary>
	/// Defines the different kinds of actions that can be performed
	/// via a job.
	/// </summary>
	public enum JobActionType {
		/// <summary>
		/// Dummy action that just waits for its ping property to be specified
		/// to add it to the log after which the job is then ended.
		/// </summary>
		Ping,


		/// <summary>
		/// Performs an action for a given set of items. This include things
		/// like data sheet export, item print outs and such.
		/// </summary>
		ExecuteAction,


		/// <summary>
		/// Performs a queries using the Renraro queries system resulting in
		/// (typically large) JSON results.
		/// </summary>
		RenraroQuery,


		/// <summary>
		/// Imports data via an existing import process.
		/// </summary>
		Import,


		/// <summary>
		/// Imports data for an existing supplier via an existing import process.
		/// </summary>
		SupplierItemsImport,

		/// <summary>
		/// Exports data for an existing supplier.
		/// </summary>
		SupplierItemsExport,

		/// <summary>
		/// Upload items by a existing standard.
		/// </summary>
		StandardItemsImport,

		/// <summary>
		/// Runs a report (this Job type produces a pdf file)
		/// </summary>
		Report,


		/// <summary>
		/// Creates an export action from a selection of action types
		/// </summary>
		ExportActions,


		/// <summary>
		/// Creates a JSON export of the tabular data of a given report.
		/// </summary>
		ExportReportData,


		/// <summary>
		/// Runs a native report expecting it to produce a single file result
		/// which is then returned as a binary.
		/// </summary>
		ReportNative,


		/// <summary>
		/// Runs an automatic email on behalf of an actual user in the system
		/// to send it to recipients outside the system.
		/// </summary>
		Publication,

		/// <summary>
		/// Performs handling of e-mail sending to organization users for the supplier portal.
		/// </summary>
		SendOrganizationUserEmail,

		/// <summary>
		/// Performs handling of e-mail sending as test
		/// </summary>
		SendTestEmail,


		/// <summary>
		/// Initiates the process of downloading assets for a given asset list and language.
		/// </summary>
		DownloadAssets,

		/// <summary>
		/// Members have no explicit values, so each takes its declaration position, starting with
		/// Ping at 0 and ending with TestJob_CountNoOfBytes at 19. New kinds belong at the end,
		/// because inserting one earlier renumbers every member after it.
		/// </summary>
		ExecuteAiTemplate,
		/// <summary>
		/// These test kinds log with the 9xx codes of LogMessageKind, whose names match:
		/// LogEveryXSecondsInYSeconds, ByteArray and CountNoOfBytes.
		/// </summary>
		TestJob_LogsEveryXSecondsInYSeconds,
		TestJob_FailsAfterXSec_OnlyFirstYAttempts,
		TestJob_ByteArray,
		TestJob_CountNoOfBytes,
	}

}
