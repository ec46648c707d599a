using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Newtonsoft.Json;
using Renraro.Localization;
using Text = System.Text;
using Json = System.Text.Json;

namespace Renraro.Scheduling {
	/// <summary>
	/// Represents an action that should be executed by a Task.
	/// </summary>
	public class TaskAction : ICloneable {
		/// <summary>
		/// The main type of TaskAction.
		/// </summary>
		public TaskActionType ActionType { get; set; }

		/// <summary>
		/// The Action ID we need to run the task. Only applies to RunActionTaskAction.
		/// </summary>
		/// <remarks>
		/// Set when ActionType is ExecuteAction.
		/// </remarks>
		public Int32? ActionId { get; set; }

		/// <summary>
		/// Only applies to RunActionTaskAction.
		/// </summary>
		public Int32? LogCommandForEveryXStep { get; set; }

		/// <summary>
		/// Against what widgetId should the dashboard widget be updated. Only applies to WidgetUpdateTaskAction.
		/// </summary>
		public Int32? WidgetId { get; set; }

		/// <summary>
		/// The content stores to synchronize. Used by SynchronizeContentStores.
		/// </summary>
		public IEnumerable<Guid> ContentStoreIds { get; set; }

		/// <summary>
		/// How many days old entries should be deleted. Used by Delete old log entries.
		/// </summary>
		public Int32? DaysOld { get; set; }

		/// <summary>
		/// How long the deleting of old log entries should be allowed to run. Used by Delete old log entries.
		/// </summary>
		public Int32? DeleteLogEntriesCommandTimeout { get; set; }

		/// <summary>
		/// What percentage of the table should be sampled. Used by Update stats.
		/// </summary>
		public Int32? SamplePercentage { get; set; }

		/// <summary>
		/// How long the statistic update should be allowed to run. Used by Update stats.
		/// </summary>
		public Int32? UpdateStatsCommandTimeout { get; set; }

		/// <summary>
		/// When to reorganize indices based on fragmentation percentage. Used by Rebuild indices.
		/// </summary>
		public Int32? ReorganizeFragmentationPercentage { get; set; }

		/// <summary>
		/// When to rebuild index based on fragmentation percentage. Used by Rebuild indices.
		/// </summary>
		public Int32? RebuildFragmentationPercentage { get; set; }

		/// <summary>
		/// The last page level. Used by Rebuild indices.
		/// </summary>
		public Int32? LeastPageCount { get; set; }

		/// <summary>
		/// How long the Re-organize indices should be allowed to run. Used by Rebuild indices.
		/// </summary>
		public Int32? ReworkIndexCommandTimeout { get; set; }

		/// <summary>
		/// How long the Delete Binaries should be allowed to run.
		/// </summary>
		public Int32? DeleteBinariesCommandTimeout { get; set; }

		/// <summary>
		/// Every X seconds log a line. Used by LogEveryXSecondsInYSeconds.
		/// </summary>
		public Int32? LogEveryXSeconds { get; set; }

		/// <summary>
		/// After Y seconds report done. Used by LogEveryXSecondsInYSeconds.
		/// </summary>
		public Int32? StopAfterYSecs { get; set; }

		/// <summary>
		/// The fail sometime between the start and this much seconds. Used by FailAfterXSeconds.
		/// </summary>
		public Int32? FailsAfterXSeconds { get; set; }

		/// <summary>
		/// Only first y runs should fail, after that it succeeds. Used by FailAfterXSeconds.
		/// </summary>
		public Int32? OnlyFailFirstYAttempts { get; set; }


		#region Constructors

		/// <summary>
		/// Only to be used by the create functions. Use create functions to create valid TaskActions.
		/// </summary>
		private TaskAction() {
		}


		//Full private initializer
		private void init(TaskActionType actionType, Int32? actionId, Int32? logLineForEveryXStep, Int32? daysOld, Int32? deleteLogEntriesCommandTimeout,
							Int32? samplePercentage, Int32? updateStatsCommandTimeout,
							Int32? reorganizeFragmentationPercentage, Int32? rebuildFragmentationPercentage, Int32? leastPageCount, Int32? reworkIndexCommandTimeout,
							Int32? logEveryXSeconds, Int32? stopAfterYSecs,
							Int32? failsAfterXSeconds, Int32? onlyFailFirstYAttempts,
							Int32? deleteBinariesCommandTimeout,
							Int32? widgetId, IEnumerable<Guid> contentStoreIds) {

			// All eighteen arguments are passed by position, and their order differs from the
			// property order: deleteBinariesCommandTimeout comes after onlyFailFirstYAttempts, and
			// widgetId and contentStoreIds come last. Adding a parameter means updating every
			// caller. Every property is overwritten, so settings for other action types are reset
			// to whatever the caller passes, usually null.
			ActionType = actionType;
			ActionId = actionId;
			LogCommandForEveryXStep = logLineForEveryXStep;
			WidgetId = widgetId;
			ContentStoreIds = contentStoreIds;
			DaysOld = daysOld;
			DeleteLogEntriesCommandTimeout = deleteLogEntriesCommandTimeout;
			SamplePercentage = samplePercentage;
			UpdateStatsCommandTimeout = updateStatsCommandTimeout;
			ReorganizeFragmentationPercentage = reorganizeFragmentationPercentage;
			RebuildFragmentationPercentage = rebuildFragmentationPercentage;
			LeastPageCount = leastPageCount;
			ReworkIndexCommandTimeout = reworkIndexCommandTimeout;
			LogEveryXSeconds = logEveryXSeconds;
			StopAfterYSecs = stopAfterYSecs;
			FailsAfterXSeconds = failsAfterXSeconds;
			OnlyFailFirstYAttempts = onlyFailFirstYAttempts;
			DeleteBinariesCommandTimeout = deleteBinariesCommandTimeout;
		}

		/// <summary>
		/// Throws TaskValidationException if something is wrong with the TaskAction.
		/// </summary>
		/// <returns>True if the TaskAction is valid.</returns>
		public Boolean Validate() {
			// Validate either returns true or throws; it never returns false. Each type checks
			// only its own settings and ignores values that belong to other types.
			switch (ActionType) {
				case TaskActionType.None:
					throw new TaskValidationException(MSG.TaskAction_ActionMusthaveItsTypeSet());
				case TaskActionType.TestTask_RunsIndefinitely:
				case TaskActionType.System_UpdateLicense:
				case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
				// SynchronizeContentStores passes even when ContentStoreIds is null or empty.
				case TaskActionType.SynchronizeContentStores:
					// Valid type always.
					break;
				case TaskActionType.ExecuteAction:
					// The HasValue test is needed because a lifted comparison with null is false,
					// so ActionId < 1 alone would let a null ActionId pass. Zero and negative ids
					// are rejected. LogCommandForEveryXStep may stay null, but when set it must be
					// at least 1.
					if ((!ActionId.HasValue) || (ActionId < 1)) {
						throw new TaskValidationException(MSG.TaskAction_WhenUsingExecuteActionAnActionMustBeSelected());
					}
					if ((LogCommandForEveryXStep.HasValue) && (LogCommandForEveryXStep.Value < 1)) {
						throw new TaskValidationException(MSG.TaskAction_IfEnablingLogCommandForEveryXSecondsItMustBeSetToAValueGreaterThan0());
					}
					break;
				case TaskActionType.UpdateDashboardWidgetResultCache:
					// Only presence is checked, so any WidgetId passes, including zero or a
					// negative value.
					if (!WidgetId.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.SCHTaskActionWidgetIdAlertMessage));
					}
					break;
				case TaskActionType.System_DeleteOldLogEntries:
					// Only DaysOld is required, and no range is checked on it. A null
					// DeleteLogEntriesCommandTimeout passes.
					if (!DaysOld.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_DELETE_LOG_TASK_DAYS_OLD_VALIDATION_FAILED));
					}
					break;
				case TaskActionType.System_UpdateDatabaseStatistics:
					if (!SamplePercentage.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_UPDATE_STATS_TASK_SAMPLE_PCT_VALIDATION_FAILED));
					}
					if (!UpdateStatsCommandTimeout.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_TASK_COMMAND_TIMEOUT_VALIDATION_FAILED));
					}
					break;
				case TaskActionType.System_RebuildDatabaseIndices:
					if (!ReorganizeFragmentationPercentage.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_REBUILD_INDEX_TASK_REORGANIZE_FRAGMENTATION_PCT_VALIDATION_FAILED));
					}
					if (!RebuildFragmentationPercentage.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_REBUILD_INDEX_TASK_REBUILD_FRAGMENTATION_PCT_VALIDATION_FAILED));
					}
					if (!LeastPageCount.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_REBUILD_INDEX_TASK_LEAST_PAGE_COUNT_VALIDATION_FAILED));
					}
					if (!ReworkIndexCommandTimeout.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_TASK_COMMAND_TIMEOUT_VALIDATION_FAILED));
					}
					// The checks above guarantee both values are set. Equal values pass:
					// reorganize 10 with rebuild 30 passes, 30 with 10 throws, and 20 with 20
					// passes. No range is checked, so values outside 0 to 100 are accepted.
					if (ReorganizeFragmentationPercentage.Value > RebuildFragmentationPercentage.Value) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_REBUILD_INDEX_TASK_REORGANIZE_MUST_BE_SMALLER_THAN_REBUILD_VALIDATION_FAILED));
					}
					break;
				case TaskActionType.System_DeleteBinaries:
					if (!DeleteBinariesCommandTimeout.HasValue) {
						throw new TaskValidationException(LOC.TEXT(LOC.ID.WEB2CFG_TASK_COMMAND_TIMEOUT_VALIDATION_FAILED));
					}
					break;
				case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
					// Both values must be at least 1, and no relation between them is checked, so
					// LogEveryXSeconds 10 with StopAfterYSecs 5 passes.
					if ((!LogEveryXSeconds.HasValue) || (LogEveryXSeconds < 1)) {
						throw new TaskValidationException(MSG.TaskAction_WhenUsingTheTestLogEveryXSecondsTheLogEveryXSecondsItMustBeSetToAtLeast1());
					}
					if ((!StopAfterYSecs.HasValue) || (StopAfterYSecs < 1)) {
						throw new TaskValidationException(MSG.TaskAction_WhenUsingTheTestLogEveryXSecondsTheStopAfterSecondsMustBeSetToAtLeast1());
					}
					break;
				case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
					if ((!FailsAfterXSeconds.HasValue) || (FailsAfterXSeconds < 1)) {
						throw new TaskValidationException(MSG.TaskAction_WhenUsingTheTetFailAfterXSecondsTheFailsAfterSecondsMustBeSetToAtLeast1());
					}
					// Null is allowed, and only values above 100 are rejected: 100 passes and 101
					// throws. Zero and negative values pass.
					if ((OnlyFailFirstYAttempts.HasValue) && (OnlyFailFirstYAttempts.Value > 100)) {
						throw new TaskValidationException(MSG.TaskAction_WhenUsingTheTestFailAfterXSecondsTheOnlyFailFirstYAttempsMustBeSetToSomethingLessThanOrEqualTo100());
					}
					break;
				default:
					// Reached for values with no case here, for example a number cast to
					// TaskActionType. ToEnglishDescription returns an Unknown text for the same
					// input instead of throwing.
					throw new TaskValidationException(String.Format("Unknown {0} {1}", nameof(ActionType), ActionType));
			}

			return true;
		}


		/// <summary>
		/// Initializes this TaskAction specifically for running an action.
		/// </summary>
		/// <param name="actionId">The action you want to run.</param>
		/// <param name="logLineForEveryXStep">Every X steps a debug log line should be written while the action is running. Set to null if it should not log steps.</param>
		public void InitRunActionTaskAction(Int32? actionId, Int32? logLineForEveryXStep) {
			// This method is public and can be called on an existing instance. Every other
			// setting, including WidgetId and ContentStoreIds, is then reset to null.
			init(TaskActionType.ExecuteAction, actionId, logLineForEveryXStep, null,
					null,
					null, null,
					null, null, null, null,
					null, null,
					null, null,
					null, null, null);
		}

		public static TaskAction CreateNoneAction() {
			return new TaskAction();
		}
		//Full constructor using static methods so that we can keep the variable names.
		public static TaskAction CreateRunActionAction(Int32? actionId, Int32? logLineForEveryXStep) {
			var taskAction = new TaskAction();
			taskAction.InitRunActionTaskAction(actionId, logLineForEveryXStep);
			return taskAction;
		}

		/// <summary>
		/// Private constructor that creates a TaskAction specifically for running a test logins a line every x seconds for y seconds.
		/// </summary>
		private void initRunTestLogEveryXSecondsInYSecondsTaskAction(Int32 logEveryXSeconds, Int32 stopAfterYSecs) {
			init(TaskActionType.TestTask_LogsEveryXSecondsInYSeconds, null, null, null,
				null,
				null, null,
				null, null, null, null,
				logEveryXSeconds, stopAfterYSecs,
				null, null,
				null, null, null);
		}
		public static TaskAction CreateRunTestLogEveryXSecondsInYSecondsTaskAction(Int32 logEveryXSeconds, Int32 stopAfterYSecs) {
			var taskAction = new TaskAction();
			taskAction.initRunTestLogEveryXSecondsInYSecondsTaskAction(logEveryXSeconds, stopAfterYSecs);
			return taskAction;
		}

		/// <summary>
		/// Private constructor that creates a TaskAction specifically for running a test that will fail after a random seconds duration a couple of times.
		/// </summary>
		/// <param name="failsAfterXSeconds">The fail sometime between the start and this much seconds.</param>
		/// <param name="onlyFailFirstYAttempts">Only first y runs should fail, after that it succeeds.</param>
		private void initRunTestFailAfterXSecondsTaskAction(Int32 failsAfterXSeconds, Int32? onlyFailFirstYAttempts) {
			init(TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts, null, null, null,
				null,
				null, null,
				null, null, null, null,
				null, null,
				failsAfterXSeconds, onlyFailFirstYAttempts,
				null, null, null);
		}
		public static TaskAction CreateRunTestFailAfterXSecondsAction(Int32 failsAfterXSeconds, Int32? onlyFailFirstYAttempts) {
			var taskAction = new TaskAction();
			taskAction.initRunTestFailAfterXSecondsTaskAction(failsAfterXSeconds, onlyFailFirstYAttempts);
			return taskAction;
		}
		/// <summary>
		/// Initializes this TaskAction specifically for running a test that runs indefinitely.
		/// </summary>
		public void InitRunTestRunsIndefinitelyAction() {
			init(TaskActionType.TestTask_RunsIndefinitely, null, null, null,
				null,
				null, null,
				null, null, null, null,
				null, null,
				null, null,
				null, null, null);
		}
		public static TaskAction CreateRunTestRunsIndefinitelyAction() {
			var taskAction = new TaskAction();
			taskAction.InitRunTestRunsIndefinitelyAction();
			return taskAction;
		}

		/// <summary>
		/// Creates a TaskAction specifically for deleting log entries from content store databases.
		/// </summary>
		/// <param name="daysOld">How many days old entries should be deleted.</param>
		/// <param name="commandTimeout">How long the deleting should be allowed to run.</param>
		public static TaskAction CreateSystemDeleteOldLogEntries(Int32 daysOld, Int32? commandTimeout) {
			// A null commandTimeout is stored as null. Only reading from XML substitutes
			// TaskActionDefaults.DeleteLogEntriesCommandTimeout.
			var taskAction = new TaskAction();
			taskAction.InitDeleteOldLogEntries(daysOld, commandTimeout);
			return taskAction;
		}
		private void InitDeleteOldLogEntries(Int32 daysOld, Int32? commandTimeout) {
			init(TaskActionType.System_DeleteOldLogEntries, null, null, daysOld,
				commandTimeout,
				null, null,
				null, null, null, null,
				null, null,
				null, null,
				null, null, null
				);
		}
		/// <summary>
		/// Creates a TaskAction specifically for updating statistics in all content store databases.
		/// </summary>
		/// <param name="samplePercentage">What percentage of the table should be sampled.</param>
		/// <param name="commandTimeout">How long the statistic update should be allowed to run.</param>
		public static TaskAction CreateSystemUpdateStatistics(Int32 samplePercentage, Int32 commandTimeout) {
			var taskAction = new TaskAction();
			taskAction.InitUpdateStatistics(samplePercentage, commandTimeout);
			return taskAction;
		}
		private void InitUpdateStatistics(Int32 samplePercentage, Int32 commandTimeout) {
			init(TaskActionType.System_UpdateDatabaseStatistics, null, null, null,
				null,
				samplePercentage, commandTimeout,
				null, null, null, null,
				null, null,
				null, null,
				null, null, null
				);
		}

		/// <summary>
		/// Creates a TaskAction specifically for rebuilding/reorganizing indices in all content store databases.
		/// </summary>
		/// <param name="reorganizeFragmentationPercentage">When to reorganize indices instead of rebuild.</param>
		/// <param name="rebuildFragmentationPercentage">When to rebuild index.</param>
		/// <param name="leastPageCount">The last page level.</param>
		/// <param name="commandTimeout">How long the task should run.</param>
		public static TaskAction CreateSystemRebuildIndices(Int32 reorganizeFragmentationPercentage, Int32 rebuildFragmentationPercentage, Int32 leastPageCount, Int32 commandTimeout) {
			var taskAction = new TaskAction();
			taskAction.InitRebuildIndices(reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount, commandTimeout);
			return taskAction;
		}
		private void InitRebuildIndices(Int32 reorganizeFragmentationPercentage, Int32 rebuildFragmentationPercentage, Int32 leastPageCount, Int32 commandTimeout) {
			init(TaskActionType.System_RebuildDatabaseIndices, null, null, null,
				null,
				null, null,
				reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount, commandTimeout,
				null, null,
				null, null,
				null, null, null
				);
		}
		/// <summary>
		/// Creates a TaskAction specifically for deleting binaries in all content store databases.
		/// </summary>
		public static TaskAction CreateSystemDeleteBinaries(Int32 commandTimeout) {
			// Built with an object initializer instead of init. Every other property keeps its
			// default of null, which matches what init would set.
			return new TaskAction {
				ActionType = TaskActionType.System_DeleteBinaries,
				DeleteBinariesCommandTimeout = commandTimeout
			};
		}

		public static TaskAction CreateTaskActionFromGUI() {
			return CreateRunActionAction(TaskActionDefaults.ActionId, TaskActionDefaults.LogCommandForEveryXStep);
		}

		public static TaskAction CreateTaskActionWithDefaults(TaskActionType taskActionType) {
			var taskAction = new TaskAction();
			// Every setting gets its default regardless of taskActionType, while WidgetId and
			// ContentStoreIds stay null. An UpdateDashboardWidgetResultCache action made here
			// therefore fails Validate until WidgetId is set.
			taskAction.init(taskActionType, TaskActionDefaults.ActionId,
				TaskActionDefaults.LogCommandForEveryXStep,
				TaskActionDefaults.DaysOld,
				TaskActionDefaults.DeleteLogEntriesCommandTimeout,
				TaskActionDefaults.SamplePercentage,
				TaskActionDefaults.UpdateStatsCommandTimeout,
				TaskActionDefaults.ReorganizeFragmentationPercentage,
				TaskActionDefaults.RebuildFragmentationPercentage,
				TaskActionDefaults.LeastPageCount,
				TaskActionDefaults.ReworkIndexCommandTimeout,
				TaskActionDefaults.LogEveryXSeconds,
				TaskActionDefaults.StopAfterYSecs,
				TaskActionDefaults.FailsAfterXSeconds,
				TaskActionDefaults.OnlyFailFirstYAttempts,
				TaskActionDefaults.DeleteBinariesCommandTimeout,
				null, null);
			return taskAction;
		}
		#endregion Constructors


		/// <summary>
		/// Helper function to create a TaskAction from XElement, that can be put into a Task when that is created.
		/// </summary>
		public static TaskAction CreateFromXElement(XElement xElement) {
			var taskAction = new TaskAction();
			taskAction.initFromXElement(xElement);
			return taskAction;
		}

		/// <summary>
		/// Serializes this TaskAction into an XElement suited for later deserialization.
		/// </summary>
		/// <returns>XElement with serialized version of TaskAction.</returns>
		public XElement AsXElement() {
			List<XElement> childElements = null;
			switch (ActionType) {
				case TaskActionType.None:
				case TaskActionType.TestTask_RunsIndefinitely:
				case TaskActionType.System_UpdateLicense:
				case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
					// No childElements needed.
					break;
				case TaskActionType.ExecuteAction:
					// A null Int32? produces an empty element here. initFromXElement reads an
					// empty optional element back as null, but an empty required element fails to
					// parse and throws, so a null ActionId does not survive a round trip.
					childElements = new List<XElement> {
						new XElement("ActionId", ActionId),
						new XElement("LogCommandForEveryXStep", LogCommandForEveryXStep)};
					break;
				case TaskActionType.UpdateDashboardWidgetResultCache:
					childElements = new List<XElement> {
						new XElement("WidgetId", WidgetId)};
					break;
				case TaskActionType.SynchronizeContentStores:
					childElements = new List<XElement>();
					// A null ContentStoreIds writes no ContentStoreIds element, and reading treats
					// a missing element as null. An empty collection is written as an empty JSON
					// array and reads back as an empty list.
					if (ContentStoreIds != null){
						var options = new Json.JsonSerializerOptions{
							WriteIndented = false
						};

						// The Guids become a single JSON array of Guid strings, stored as the
						// element text.
						var serializedGuids = Json.JsonSerializer.Serialize(ContentStoreIds, options);
						childElements.Add(new XElement("ContentStoreIds", serializedGuids));
					}

					break;
				case TaskActionType.System_DeleteOldLogEntries:
					childElements = new List<XElement> {
						new XElement("DaysOld", DaysOld),
						new XElement("DeleteLogEntriesCommandTimeout", DeleteLogEntriesCommandTimeout)};
					break;
				case TaskActionType.System_UpdateDatabaseStatistics:
					childElements = new List<XElement> {
						new XElement("SamplePercentage", SamplePercentage),
						new XElement("UpdateStatsCommandTimeout", UpdateStatsCommandTimeout)};
					break;
				case TaskActionType.System_RebuildDatabaseIndices:
					childElements = new List<XElement> {
						new XElement("ReorganizeFragmentationPercentage", ReorganizeFragmentationPercentage),
						new XElement("RebuildFragmentationPercentage", RebuildFragmentationPercentage),
						new XElement("LeastPageCount", LeastPageCount),
						new XElement("ReworkIndexCommandTimeout", ReworkIndexCommandTimeout)};
					break;
				case TaskActionType.System_DeleteBinaries:
					childElements = new List<XElement> {
						new XElement("DeleteBinariesCommandTimeout", DeleteBinariesCommandTimeout)};
					break;
				case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
					childElements = new List<XElement> {
						new XElement("LogEveryXSeconds", LogEveryXSeconds),
						new XElement("StopAfterYSecs", StopAfterYSecs)};
					break;
				case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
					childElements = new List<XElement> {
						new XElement("FailsAfterXSeconds", FailsAfterXSeconds)};
					// OnlyFailFirstYAttempts is written only when set, so reading treats its
					// absence as null.
					if (OnlyFailFirstYAttempts != null) childElements.Add(new XElement("OnlyFailFirstYAttempts", OnlyFailFirstYAttempts));
					break;
				default:
					// A type without a case here cannot be serialized and throws a plain
					// Exception.
					throw new Exception(String.Format("Error serializing {0}. Unknown {1} '{2}", nameof(ActionType), nameof(ActionType), ActionType));
			}

			// childElements stays null for types without settings. LINQ to XML ignores null
			// content, so only the Type element is written. Type holds the enum member name, which
			// Enum.TryParse reads back.
			return new XElement("TaskAction",
				new XElement("Type", ActionType),
				childElements
			);
		}


		/// <summary>
		/// Deserializes and creates this TaskAction from an XElement.
		/// </summary>
		/// <param name="taskActionXElement">The XElement you want to deserialize.</param>
		public void initFromXElement(XElement taskActionXElement) {
			// Values are collected in locals and applied by one init call at the end, so a failure
			// while reading leaves this instance unchanged.
			var actionType = TaskActionType.None;
			var actionId = (Int32?)null;
			var logCommandForEveryXStep = (Int32?)null;
			var widgetId = (Int32?)null;
			var contentStoreIds = (List<Guid>)null;
			var daysOld = (Int32?)null;
			var deleteLogEntriesCommandTimeout = (Int32?)null;
			var samplePercentage = (Int32?)null;
			var updateStatsCommandTimeout = (Int32?)null;
			var reorganizeFragmentationPercentage = (Int32?)null;
			var rebuildFragmentationPercentage = (Int32?)null;
			var leastPageCount = (Int32?)null;
			var reworkIndexCommandTimeout = (Int32?)null;
			var deleteBinariesCommandTimeout = (Int32?)null;
			var logEveryXSeconds = (Int32?)null;
			var stopAfterYSecs = (Int32?)null;
			var failsAfterXSeconds = (Int32?)null;
			var onlyFailFirstYAttempts = (Int32?)null;

			try {
				if (taskActionXElement == null) {
					throw new TaskSerializationException("Cannot deserialize Task Action from XElement that is null");
				}

				// A missing Type element makes Element return null, and .Value then throws a
				// NullReferenceException. The catch below wraps it in TaskSerializationException,
				// as it does the TryParse failure. The name match is case-sensitive.
				if (Enum.TryParse(taskActionXElement.Element("Type").Value, out TaskActionType foundActionType)) {
					actionType = foundActionType;
				} else {
					throw new Exception("Error finding Action Type!");
				}

				// Types not listed here, such as System_UpdateLicense and
				// System_SyncInactiveActiveDirectoryUsers, read no child elements and end up with
				// every setting null.
				switch (actionType) {
					// ActionId must be present and numeric, but 0 or a negative value still
					// parses. Only Validate rejects it, and reading does not call Validate.
					case TaskActionType.ExecuteAction:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "ActionId", NullHandling.DoNotAllowNull, out actionId);

						// Optional elements.
						getIntegerFromElement(taskActionXElement, "LogCommandForEveryXStep", NullHandling.AllowNull, out logCommandForEveryXStep);
						break;
					case TaskActionType.UpdateDashboardWidgetResultCache:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "WidgetId", NullHandling.DoNotAllowNull, out widgetId);
						break;
					case TaskActionType.System_DeleteOldLogEntries:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "DaysOld", NullHandling.DoNotAllowNull, out daysOld);

						// Optional elements.
						getIntegerFromElement(taskActionXElement, "DeleteLogEntriesCommandTimeout", NullHandling.AllowNull, out deleteLogEntriesCommandTimeout);
						// Missing, empty and non-numeric timeouts all become the default. A
						// timeout that was null when saved therefore reads back as the default,
						// and the copy then differs from the original under IsSameTaskAction.
						if (deleteLogEntriesCommandTimeout == null) deleteLogEntriesCommandTimeout = TaskActionDefaults.DeleteLogEntriesCommandTimeout;
						break;
					case TaskActionType.System_UpdateDatabaseStatistics:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "SamplePercentage", NullHandling.DoNotAllowNull, out samplePercentage);
						getIntegerFromElement(taskActionXElement, "UpdateStatsCommandTimeout", NullHandling.DoNotAllowNull, out updateStatsCommandTimeout);
						break;
					case TaskActionType.System_RebuildDatabaseIndices:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "ReorganizeFragmentationPercentage", NullHandling.DoNotAllowNull, out reorganizeFragmentationPercentage);
						getIntegerFromElement(taskActionXElement, "RebuildFragmentationPercentage", NullHandling.DoNotAllowNull, out rebuildFragmentationPercentage);
						getIntegerFromElement(taskActionXElement, "LeastPageCount", NullHandling.DoNotAllowNull, out leastPageCount);
						getIntegerFromElement(taskActionXElement, "ReworkIndexCommandTimeout", NullHandling.DoNotAllowNull, out reworkIndexCommandTimeout);
						break;
					case TaskActionType.System_DeleteBinaries:
						// Optional elements.
						getIntegerFromElement(taskActionXElement, "DeleteBinariesCommandTimeout", NullHandling.AllowNull, out deleteBinariesCommandTimeout);
						// A missing or unparseable timeout becomes
						// TaskActionDefaults.DeleteBinariesCommandTimeout, so a timeout that was
						// null when saved does not read back as null.
						if (deleteBinariesCommandTimeout == null) deleteBinariesCommandTimeout = TaskActionDefaults.DeleteBinariesCommandTimeout;
						break;
					case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "LogEveryXSeconds", NullHandling.DoNotAllowNull, out logEveryXSeconds);
						getIntegerFromElement(taskActionXElement, "StopAfterYSecs", NullHandling.DoNotAllowNull, out stopAfterYSecs);
						break;
					case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
						// Mandatory elements.
						getIntegerFromElement(taskActionXElement, "FailsAfterXSeconds", NullHandling.DoNotAllowNull, out failsAfterXSeconds);
						// Optional elements.
						getIntegerFromElement(taskActionXElement, "OnlyFailFirstYAttempts", NullHandling.AllowNull, out onlyFailFirstYAttempts);
						break;
					case TaskActionType.None:
					case TaskActionType.TestTask_RunsIndefinitely:
						// No other elements necessary.
						break;
					case TaskActionType.SynchronizeContentStores:
						// Because of AllowNull, invalid or null JSON gives a null ContentStoreIds
						// here instead of throwing.
						getFromJsonElement(taskActionXElement,"ContentStoreIds", NullHandling.AllowNull, out contentStoreIds);
						break;
				}

				// Init TaskAction from parameters.
				init(actionType, actionId, logCommandForEveryXStep, daysOld, deleteLogEntriesCommandTimeout,
					samplePercentage, updateStatsCommandTimeout,
					reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount, reworkIndexCommandTimeout,
					logEveryXSeconds, stopAfterYSecs,
					failsAfterXSeconds, onlyFailFirstYAttempts,
					deleteBinariesCommandTimeout,
					widgetId, contentStoreIds);
			} catch (TaskSerializationException) {
				throw;
			} catch (Exception e) {
				throw new TaskSerializationException("Error deserializing TaskAction. Exception thrown was '" + e.Message + "'", e);
			}
		}

		/// <summary>
		/// Returns a string describing this Task.
		/// </summary>
		public String ToEnglishDescription() {
			String stepString;
			switch (ActionType) {
				case TaskActionType.None:
					stepString = MSG.TaskAction_None();
					break;
				case TaskActionType.ExecuteAction:
					stepString = MSG.TaskAction_ExecuteActionWithIdX(ActionId);
					break;
				case TaskActionType.UpdateDashboardWidgetResultCache:
					stepString = LOC.TEXT(LOC.ID.SCHTaskActionUpdateDashboardWidget);
					break;
				case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
					stepString = LOC.TEXT(LOC.ID.SCHTaskActionSyncInactive);
					break;
				case TaskActionType.SynchronizeContentStores:
					stepString = LOC.TEXT(LOC.ID.SCHTaskActionSyncContentStores);
					break;
				case TaskActionType.System_DeleteOldLogEntries:
					stepString = LOC.TEXT(LOC.ID.WEB2CFG_DELETE_LOG_TASK_DESCRIPTION);
					break;
				case TaskActionType.System_UpdateDatabaseStatistics:
					stepString = LOC.TEXT(LOC.ID.WEB2CFG_UPDATE_STATISTICS_TASK_DESCRIPTION);
					break;
				case TaskActionType.System_RebuildDatabaseIndices:
					stepString = LOC.TEXT(LOC.ID.WEB2CFG_REBUILD_INDICES_TASK_DESCRIPTION);
					break;
				case TaskActionType.System_UpdateLicense:
					stepString = LOC.TEXT(LOC.ID.WEB2CFG_TASK_UPDATE_LICENSE);
					break;
				case TaskActionType.System_DeleteBinaries:
					stepString = LOC.TEXT(LOC.ID.WEB2CFG_TASK_DELETE_BINARIES);
					break;
				case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
					// A value of 1 gives "second", read as every second, and 5 gives "5 seconds".
					// The duration keeps its number, so 1 gives "1 second".
					var loggingFrequency = (LogEveryXSeconds == 1) ? "second" : $"{LogEveryXSeconds} seconds";
					var duration = (StopAfterYSecs == 1) ? "1 second" : $"{StopAfterYSecs} seconds";
					stepString = MSG.TaskAction_LogEveryXAndStopAfterX(loggingFrequency, duration);
					break;
				case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
					var timeToFailure = (FailsAfterXSeconds == 1) ? "1 second" : $"{FailsAfterXSeconds} seconds";
					// A value of 1 gives "attempt" and 3 gives "3 attempts". When
					// OnlyFailFirstYAttempts is null, the attempts part is left out and an empty
					// string is passed instead.
					var attempts = (OnlyFailFirstYAttempts == 1) ? "attempt" : $"{OnlyFailFirstYAttempts} attempts";
					stepString = MSG.TaskAction_LogEverySecondUntilFailsAfterXX(timeToFailure, OnlyFailFirstYAttempts.HasValue ? MSG.TaskAction_FailsFirstX(attempts) : "");
					break;
				case TaskActionType.TestTask_RunsIndefinitely:
					stepString = MSG.TaskAction_RunIndefinitely();
					break;
				// Unknown types get a text instead of an exception, unlike Validate and
				// AsXElement.
				default:
					stepString = MSG.TaskAction_Unknown();
					break;
			}

			return stepString;
		}


		/// <summary>
		/// Determines if the task actions are identical.
		/// </summary>
		public bool IsSameTaskAction(TaskAction other) {
			try {
				ThrowExceptionIfNotSameTaskAction(other);
				return true;
			} catch (TaskComparisonException) {
				return false;
			}
		}

		/// <summary>
		/// Throws an exception if the task actions are different
		/// </summary>
		public void ThrowExceptionIfNotSameTaskAction(TaskAction other) {
			// Values are checked in this order and the first difference throws, so later fields
			// are not compared.
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ActionType, other.ActionType);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ActionId, other.ActionId);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.LogCommandForEveryXStep, other.LogCommandForEveryXStep);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.WidgetId, other.WidgetId);
			TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(this.ContentStoreIds, other.ContentStoreIds);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.DaysOld, other.DaysOld);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.DeleteLogEntriesCommandTimeout, other.DeleteLogEntriesCommandTimeout);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.SamplePercentage, other.SamplePercentage);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.UpdateStatsCommandTimeout, other.UpdateStatsCommandTimeout);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ReorganizeFragmentationPercentage, other.ReorganizeFragmentationPercentage);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.RebuildFragmentationPercentage, other.RebuildFragmentationPercentage);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.LeastPageCount, other.LeastPageCount);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ReworkIndexCommandTimeout, other.ReworkIndexCommandTimeout);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.DeleteBinariesCommandTimeout, other.DeleteBinariesCommandTimeout);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.LogEveryXSeconds, other.LogEveryXSeconds);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.StopAfterYSecs, other.StopAfterYSecs);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.FailsAfterXSeconds, other.FailsAfterXSeconds);
			TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.OnlyFailFirstYAttempts, other.OnlyFailFirstYAttempts);
		}

		/// <summary>
		/// Helper method to parse element with specific childElementName from XML. Mostly convenient so you dont have to code for IF EXISTS parsing every time.
		/// </summary>
		/// <param name="taskActionElement">The current xml element.</param>
		/// <param name="childElementName">The name of the child element you want to parse.</param>
		/// <param name="nullHandling">Whether there is allowed to be null values or not. Depending on nullHandling, if you try parsing a xml element and there are no values, it will either throw or return null.</param>
		/// <param name="result">Output. The result of the parsing. Also used as the return value.</param>
		private static void getIntegerFromElement(XElement taskActionElement, string childElementName, TaskAction.NullHandling nullHandling, out Int32? result) {
			int tempResult;
			if (taskActionElement.Element(childElementName) == null) {
				if (nullHandling == NullHandling.DoNotAllowNull) {
					throw new Exception("There is no child element named '" + childElementName + "' in Task Action element!");
				}
				result = null;
				return;
			}
			// A missing element, an empty element and text that is not a valid Int32 are treated
			// alike: null under AllowNull and an exception under DoNotAllowNull. Int32.TryParse
			// uses the current culture and rejects values outside the Int32 range, so 2147483648
			// counts as unparseable.
			if (Int32.TryParse(taskActionElement.Element(childElementName).Value, out tempResult)) {
				result = tempResult;
				return;
			}
			if (nullHandling == NullHandling.DoNotAllowNull) {
				throw new Exception("Error reading " + childElementName + " as an integer. Element value was " +
									((taskActionElement.Element(childElementName)?.Value != null) ? taskActionElement.Element(childElementName).Value : "(null)"));
			}
			result = null;
			return;
		}

		/// <summary>
		/// Helper method to parse element with specific childElementName from XML. Mostly convenient so you dont have to code for IF EXISTS parsing every time.
		/// </summary>
		/// <typeparam name="TElement">What type to try to convert the matching Element value to.</typeparam>
		/// <param name="taskActionElement">The current xml element.</param>
		/// <param name="childElementName">The name of the child element you want to parse.</param>
		/// <param name="nullHandling">Whether there is allowed to be null values or not. Depending on nullHandling, if you try parsing a xml element and there are no values, it will either throw or return null.</param>
		/// <param name="result">Output. The result of the parsing. Also used as the return value.</param>
		private static void getFromJsonElement<TElement>(XElement taskActionElement, string childElementName, TaskAction.NullHandling nullHandling, out TElement result) where TElement : class {
			var element = taskActionElement.Element(childElementName);
			if (element == null) {
				if (nullHandling == NullHandling.DoNotAllowNull) {
					throw new Exception("There is no child element named '" + childElementName + "' in Task Action element!");
				}
				result = null;
				return;
			}
			// Any deserialization error is swallowed and handled like a missing element. The JSON
			// text null also yields null and takes the same path.
			try {
				var res = Json.JsonSerializer.Deserialize<TElement>(element.Value);
				if (res != null) {
					result = res;
					return;
				}
			} catch (Exception){
				// Resort to the null handling just below.
			}
			
			if (nullHandling == NullHandling.DoNotAllowNull) {
				throw new Exception("Error deserializing " + childElementName + ". Element value was " + ((element?.Value != null) ? element.Value : "(null)"));
			}
			result = null;
			return;
		}

		private enum NullHandling {
			DoNotAllowNull,
			AllowNull
		}


		/// <summary>
		/// Makes a new copy of this TaskAction.
		/// </summary>
		public object Clone() {
			var taskAction = new TaskAction();
			// ContentStoreIds is passed by reference, so the copy and the original share one
			// collection instance. The Int32? values are copied.
			taskAction.init(this.ActionType, this.ActionId, this.LogCommandForEveryXStep, this.DaysOld, this.DeleteLogEntriesCommandTimeout, this.SamplePercentage, this.UpdateStatsCommandTimeout, this.ReorganizeFragmentationPercentage, this.RebuildFragmentationPercentage, this.LeastPageCount, this.ReworkIndexCommandTimeout, this.LogEveryXSeconds, this.StopAfterYSecs, this.FailsAfterXSeconds, this.OnlyFailFirstYAttempts, this.DeleteBinariesCommandTimeout, this.WidgetId, this.ContentStoreIds);
			return taskAction;
		}
		/// <summary>
		/// Makes a new copy of this TaskAction with correct datatype.
		/// </summary>
		public TaskAction CloneTaskAction() {
			// Clone always returns a TaskAction, so the as cast never yields null.
			return this.Clone() as TaskAction;
		}

		/// <summary>
		/// Returns true if the TaskActionType type needs extra debugging during command execution.
		/// </summary>
		public Boolean IsDebugModeNeeded() {
			return ScheduleConstants.DebugTaskActionTypes.Contains(this.ActionType);
		}

		public Boolean IsSystemTask() {
			return ScheduleConstants.SystemTaskActionTypes.Contains(this.ActionType);
		}

		/// <summary>
		/// Makes a TaskActionList containing just this TaskAction.
		/// </summary>
		public TaskActionList ToOneElementList() {
			return TaskActionList.CreateTaskActionListWithOneTask(this);
		}
	}
}
