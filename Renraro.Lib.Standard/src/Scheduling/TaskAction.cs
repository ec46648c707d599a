/*
 * Describes the one piece of work a scheduled task carries out: an action type plus the optional
 * settings that type needs, such as a days-old limit, fragmentation percentages or command
 * timeouts. Factory methods build an action for one type through the private init, which sets
 * every field at once and clears the rest. AsXElement writes only the settings of the current type
 * under a TaskAction element, and CreateFromXElement reads them back through initFromXElement,
 * filling missing optional timeouts from TaskActionDefaults. Validate checks the settings each
 * type requires, while Clone and the comparison methods walk the full field list regardless of
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using System.Text.Json;
using System.Xml.Linq;
using System.ComponentModel.DataAnnotations;
using Renraro.Localization;

namespace Renraro.Scheduling
{
    /// <summary>
    /// ICloneable.Clone returns object, so CloneTaskAction is there to hand callers a typed copy
    /// built from the same field list.
    /// </summary>
    public class TaskAction : ICloneable
    {
        #region PUBLIC FIELDS
        /// <summary>
        /// Selects which of the settings below matter. Validate, AsXElement and initFromXElement
        /// each switch on it, and all three ignore the settings that belong to other types.
        /// </summary>
        public TaskActionType ActionType { get; set; }
        /// <summary>
        /// Used only by ExecuteAction, where Validate requires a value of 1 or more and the reader
        /// treats a missing or non-numeric element as an error.
        /// </summary>
        public int? ActionId { get; set; }
        /// <summary>
        /// ExecuteAction only. It may be null, but a value must be at least 1, and a missing or
        /// non-numeric element reads back as null.
        /// </summary>
        public int? LogCommandForEveryXStep { get; set; }
        /// <summary>
        /// UpdateDashboardWidgetResultCache only. It is stored in the XML as compact JSON such as
        /// [3,7], and Validate requires at least one entry.
        /// </summary>
        public List<int> WidgetIds { get; set; }
        /// <summary>
        /// SynchronizeContentStores only. Validate does not require it, and it always reads back as
        /// a List&lt;Guid&gt; whatever collection type was stored before writing.
        /// </summary>
        public IEnumerable<Guid> ContentStoreIds { get; set; }
        /// <summary>
        /// Days-old limit of System_DeleteOldLogEntries, required both by Validate and by the
        /// reader.
        /// </summary>
        public int? DaysOld { get; set; }
        /// <summary>
        /// Validate never checks this timeout, so a null value passes for
        /// System_DeleteOldLogEntries when it is set in code.
        /// </summary>
        public int? DeleteLogEntriesCommandTimeout { get; set; }
        /// <summary>
        /// Used only by System_DeleteSystemLogEntries. Validate and the reader require it, but no
        /// range is checked.
        /// </summary>
        public int? SystemLogDaysOld { get; set; }
        /// <summary>
        /// System_UpdateDatabaseStatistics only. Validate requires a value but checks no range, so
        /// 0 or 150 both pass.
        /// </summary>
        public int? SamplePercentage { get; set; }
        /// <summary>
        /// Required together with SamplePercentage for the same type, again with no range check.
        /// </summary>
        public int? UpdateStatsCommandTimeout { get; set; }
        /// <summary>
        /// For System_RebuildDatabaseIndices this must not exceed RebuildFragmentationPercentage,
        /// and all four settings of that type are required.
        /// </summary>
        public int? ReorganizeFragmentationPercentage { get; set; }
        public int? RebuildFragmentationPercentage { get; set; }
        public int? LeastPageCount { get; set; }
        public int? ReworkIndexCommandTimeout { get; set; }
        /// <summary>
        /// System_DeleteBinaries only. Validate requires it, and a missing or empty element reads
        /// back as the default instead of null.
        /// </summary>
        public int? DeleteBinariesCommandTimeout { get; set; }
        /// <summary>
        /// Both settings of TestTask_LogsEveryXSecondsInYSeconds must be at least 1 for Validate to
        /// pass.
        /// </summary>
        public int? LogEveryXSeconds { get; set; }
        public int? StopAfterYSecs { get; set; }
        /// <summary>
        /// TestTask_FailsAfterXSec_OnlyFirstYAttempts requires this to be at least 1, while
        /// OnlyFailFirstYAttempts below is optional.
        /// </summary>
        public int? FailsAfterXSeconds { get; set; }
        public int? OnlyFailFirstYAttempts { get; set; }
        #endregion PUBLIC FIELDS



        #region GENERAL
        /// <summary>
        /// All factories and CreateFromXElement start from this empty instance and fill it
        /// afterwards, so nothing is set here.
        /// </summary>
        public TaskAction()
        {
            return;
        }

        /// <summary>
        /// Sets every field at once. Any argument left null clears that field, so the Init methods
        /// reset all settings that do not belong to the new type. The lists are stored as given,
        /// not copied.
        /// </summary>
        private void init(TaskActionType actionType, int? actionId, int? logLineForEveryXStep, int? daysOld, int? deleteLogEntriesCommandTimeout, int? systemLogDaysOld, int? samplePercentage,
             int? updateStatsCommandTimeout, int? reorganizeFragmentationPercentage, int? rebuildFragmentationPercentage, int? leastPageCount, int? reworkIndexCommandTimeout,
             int? logEveryXSeconds, int? stopAfterYSecs, int? failsAfterXSeconds, int? onlyFailFirstYAttempts, int? deleteBinariesCommandTimeout, List<int> widgetIds, IEnumerable<Guid> contentStoreIds)
        {
            this.ActionType = actionType;
            this.ActionId = actionId;

            this.LogCommandForEveryXStep = logLineForEveryXStep;

            this.WidgetIds = widgetIds;
            this.ContentStoreIds = contentStoreIds;

            this.DaysOld = daysOld;
            this.DeleteLogEntriesCommandTimeout = deleteLogEntriesCommandTimeout;
            this.SystemLogDaysOld = systemLogDaysOld;

            this.SamplePercentage = samplePercentage;
            this.UpdateStatsCommandTimeout = updateStatsCommandTimeout;

            this.ReorganizeFragmentationPercentage = reorganizeFragmentationPercentage;
            this.RebuildFragmentationPercentage = rebuildFragmentationPercentage;
            this.LeastPageCount = leastPageCount;
            this.ReworkIndexCommandTimeout = reworkIndexCommandTimeout;

            this.LogEveryXSeconds = logEveryXSeconds;
            this.StopAfterYSecs = stopAfterYSecs;
            this.FailsAfterXSeconds = failsAfterXSeconds;
            this.OnlyFailFirstYAttempts = onlyFailFirstYAttempts;

            this.DeleteBinariesCommandTimeout = deleteBinariesCommandTimeout;
        }

        /// <summary>
        /// Returns true for a valid action and otherwise throws TaskValidationException with a
        /// localized message. It never returns false, so callers must catch the exception rather
        /// than test the result. Each case checks only the settings its own type uses.
        /// </summary>
        public bool Validate()
        {
            switch (this.ActionType)
            {
                case TaskActionType.None:
                    // An action whose type was never chosen is always rejected.
                    throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskActionUndefinedError));

                case TaskActionType.ExecuteAction:
                    // Zero and negative IDs fail the same way null does; 1 is the smallest ID
                    // accepted.
                    if (ActionId == null || ActionId < 1) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskActionExecuteActionMustContainActionID));
                    // A null step count is allowed. A value of 0 or below is rejected.
                    if (LogCommandForEveryXStep.HasValue && LogCommandForEveryXStep.Value < 1) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskActionLogCommandForEveryXStepNotValid));
                    return true;

                case TaskActionType.UpdateDashboardWidgetResultCache:
                    // Only emptiness is checked, so a list holding duplicate or unknown widget IDs
                    // still passes.
                    if (WidgetIds == null || WidgetIds.Count == 0) throw new TaskValidationException(LOC.TEXT(LOC.ID.PerformanceOptionsWidgetIdsCannotBeEmpty));
                    return true;

                // These types need no settings at all; for content store synchronization the ID
                // list is optional.
                case TaskActionType.SynchronizeContentStores:
                case TaskActionType.System_UpdateLicense:
                case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
                case TaskActionType.TestTask_RunsIndefinitely:
                    return true;

                case TaskActionType.System_DeleteOldLogEntries:
                    // Only presence is checked, so a day count of 0 or below passes.
                    if (DaysOld == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksDaysOldCannotBeEmpty));
                    return true;

                case TaskActionType.System_DeleteSystemLogEntries:
                    if (SystemLogDaysOld == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksDaysOldCannotBeEmpty));
                    return true;

                case TaskActionType.System_UpdateDatabaseStatistics:
                    if (SamplePercentage == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksSampleCommentCannotBeEmpty));
                    if (UpdateStatsCommandTimeout == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksCommandTimeoutCannotBeEmpty));
                    return true;

                // The four null checks run in a fixed order, so the first missing setting decides
                // which message is shown.
                case TaskActionType.System_RebuildDatabaseIndices:
                    if (ReorganizeFragmentationPercentage == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksReorganizeCommentCannotBeEmpty));
                    if (RebuildFragmentationPercentage == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksRebuildCommentCannotBeEmpty));
                    if (LeastPageCount == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksLeastPageCountCannotBeEmpty));
                    if (ReworkIndexCommandTimeout == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksCommandTimeoutCannotBeEmpty));

                    // Both percentages are known to be non-null here because of the checks above.
                    // Equal values pass, for example 30 and 30, while 40 and 30 fail.
                    if (ReorganizeFragmentationPercentage.Value > RebuildFragmentationPercentage.Value) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksReorganizeCommentMustBeLessThanRebuildValue));
                    return true;

                case TaskActionType.System_DeleteBinaries:
                    // Only presence is checked; the reader has already replaced a missing value
                    // with the default.
                    if (DeleteBinariesCommandTimeout == null) throw new TaskValidationException(LOC.TEXT(LOC.ID.TasksCommandTimeoutCannotBeEmpty));
                    return true;

                case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                    // Null and values below 1 share one message, so 0 fails while 1 passes.
                    if (LogEveryXSeconds == null || LogEveryXSeconds < 1) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskLogEveryXSecondsInYSeconds_LogEveryXSecondsCannotBeEmpty));
                    if (StopAfterYSecs == null || StopAfterYSecs < 1) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskLogEveryXSecondsInYSeconds_StopAfterYSecondsCannotBeEmpty));
                    return true;

                case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                    if (FailsAfterXSeconds == null || FailsAfterXSeconds < 1) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskFailsAfterXSeconds_FailsAfterXSecondsCannotBeEmpty));
                    // A null attempt count is allowed, and so are values of 0 or below. Only
                    // values above 100 fail.
                    if (OnlyFailFirstYAttempts != null && OnlyFailFirstYAttempts > 100) throw new TaskValidationException(LOC.TEXT(LOC.ID.TaskFailsAfterXSeconds_OnlyFailFirstYAttemptsCannotBeAbove100));
                    return true;

                default:
                    // Any enum value without its own case, including a number cast to the type,
                    // lands here and fails.
                    throw new TaskValidationException(string.Format("Unknown {0} {1}", nameof(ActionType), ActionType));
            }
        }
        #endregion GENERAL
        
        #region INITIALIZERS        

        /// <summary>
        /// Public, so an existing action can be switched to ExecuteAction in place. Every setting
        /// of the other types, including both lists, is cleared.
        /// </summary>
        public void InitRunActionTaskAction(int? actionId, int? logLineForEveryXStep)
        {
            init(TaskActionType.ExecuteAction, actionId, logLineForEveryXStep, null, null, null, null, null,
                      null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Every setting and both lists start null, and ActionType keeps the enum's default value.
        /// </summary>
        public static TaskAction CreateNoneAction()
        {
            var taskAction = new TaskAction();
            return taskAction;
        }

        /// <summary>
        /// Arguments are not checked here; Validate is what rejects an ID below 1 or a step count
        /// below 1.
        /// </summary>
        public static TaskAction CreateRunActionAction(int? actionId, int? logLineForEveryXStep)
        {
            var taskAction = new TaskAction();
            taskAction.InitRunActionTaskAction(actionId, logLineForEveryXStep);
            return taskAction;
        }

        /// <summary>
        /// Passes only the two test settings and clears every other field.
        /// </summary>
        private void initRunTestLogEveryXSecondsInYSecondsTaskAction(int logEveryXSeconds, int stopAfterYSecs)
        {
            init(TaskActionType.TestTask_LogsEveryXSecondsInYSeconds, null, null, null, null, null, null, null,
                      null, null, null, null, logEveryXSeconds, stopAfterYSecs, null, null, null, null, null);
        }

        /// <summary>
        /// Takes plain ints, but values below 1 are still accepted here and rejected only by
        /// Validate.
        /// </summary>
        public static TaskAction CreateRunTestLogEveryXSecondsInYSecondsTaskAction(int logEveryXSeconds, int stopAfterYSecs)
        {
            var taskAction = new TaskAction();
            taskAction.initRunTestLogEveryXSecondsInYSecondsTaskAction(logEveryXSeconds, stopAfterYSecs);
            return taskAction;
        }

        /// <summary>
        /// Sets the failure delay and the optional attempt limit and clears every other field.
        /// </summary>
        private void initRunTestFailAfterXSecondsTaskAction(int failsAfterXSeconds, int? onlyFailFirstYAttempts)
        {
            init(TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts, null, null, null, null, null, null, null,
                      null, null, null, null, null, null, failsAfterXSeconds, onlyFailFirstYAttempts, null, null, null);
        }

        /// <summary>
        /// Only the attempt limit may be null here, and a null limit leaves the
        /// OnlyFailFirstYAttempts element out of the XML.
        /// </summary>
        public static TaskAction CreateRunTestFailAfterXSecondsAction(int failsAfterXSeconds, int? onlyFailFirstYAttempts)
        {
            var taskAction = new TaskAction();
            taskAction.initRunTestFailAfterXSecondsTaskAction(failsAfterXSeconds, onlyFailFirstYAttempts);
            return taskAction;
        }

        /// <summary>
        /// Clears every setting, because this type needs none.
        /// </summary>
        public void InitRunTestRunsIndefinitelyAction()
        {
            init(TaskActionType.TestTask_RunsIndefinitely, null, null, null, null, null, null, null,
                 null, null, null, null, null, null, null, null, null, null, null);
        }

        public static TaskAction CreateRunTestRunsIndefinitelyAction()
        {
            var taskAction = new TaskAction();
            taskAction.InitRunTestRunsIndefinitelyAction();
            return taskAction;
        }

        /// <summary>
        /// The command timeout may be null. AsXElement then writes an empty element, which reads
        /// back as the default timeout.
        /// </summary>
        public static TaskAction CreateSystemDeleteOldLogEntries(int daysOld, int? commandTimeout)
        {
            var taskAction = new TaskAction();
            taskAction.InitDeleteOldLogEntries(daysOld, commandTimeout);
            return taskAction;
        }
        private void InitDeleteOldLogEntries(int daysOld, int? commandTimeout)
        {
            init(TaskActionType.System_DeleteOldLogEntries, null, null, daysOld, commandTimeout, null, null, null,
                 null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Both values are required by Validate for this type, so plain ints are taken here.
        /// </summary>
        public static TaskAction CreateSystemUpdateStatistics(int samplePercentage, int commandTimeout)
        {
            var taskAction = new TaskAction();
            taskAction.InitUpdateStatistics(samplePercentage, commandTimeout);
            return taskAction;
        }
        private void InitUpdateStatistics(int samplePercentage, int commandTimeout)
        {
            init(TaskActionType.System_UpdateDatabaseStatistics, null, null, null, null, null, samplePercentage, commandTimeout,
                 null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Does not check that the reorganize value is at most the rebuild value; Validate does
        /// that.
        /// </summary>
        public static TaskAction CreateSystemRebuildIndices(int reorganizeFragmentationPercentage, int rebuildFragmentationPercentage, int leastPageCount, int commandTimeout)
        {
            var taskAction = new TaskAction();
            taskAction.InitRebuildIndices(reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount, commandTimeout);
            return taskAction;
        }
        private void InitRebuildIndices(int reorganizeFragmentationPercentage, int rebuildFragmentationPercentage, int leastPageCount, int commandTimeout)
        {
            init(TaskActionType.System_RebuildDatabaseIndices, null, null, null, null, null, null, null,
                 reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount, commandTimeout, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Uses an object initializer instead of init. On a fresh instance the result is the same,
        /// with every other setting and both lists null.
        /// </summary>
        public static TaskAction CreateSystemDeleteBinaries(int commandTimeout)
        {
            var taskAction = new TaskAction
            {
                ActionType = TaskActionType.System_DeleteBinaries,
                DeleteBinariesCommandTimeout = commandTimeout
            };
            return taskAction;
        }

        /// <summary>
        /// Builds an ExecuteAction filled with the ExecuteAction values held in TaskActionDefaults.
        /// </summary>
        public static TaskAction CreateTaskActionFromGUI()
        {
            var taskAction = TaskAction.CreateRunActionAction(TaskActionDefaults.ActionId, TaskActionDefaults.LogCommandForEveryXStep);
            return taskAction;
        }

        /// <summary>
        /// Fills every setting with its default regardless of the chosen type. The settings of
        /// other types are ignored by Validate and not written by AsXElement. Both lists stay null,
        /// so an UpdateDashboardWidgetResultCache action still fails Validate until WidgetIds is
        /// set.
        /// </summary>
        public static TaskAction CreateTaskActionWithDefaults(TaskActionType taskActionType)
        {
            var taskAction = new TaskAction();
            taskAction.init(taskActionType, TaskActionDefaults.ActionId, TaskActionDefaults.LogCommandForEveryXStep, TaskActionDefaults.PreviousValueLogDaysOld, TaskActionDefaults.DeleteLogEntriesCommandTimeout, TaskActionDefaults.SystemLogDaysOld,
                TaskActionDefaults.SamplePercentage, TaskActionDefaults.UpdateStatsCommandTimeout, TaskActionDefaults.ReorganizeFragmentationPercentage, TaskActionDefaults.RebuildFragmentationPercentage, TaskActionDefaults.LeastPageCount, TaskActionDefaults.ReworkIndexCommandTimeout,
                TaskActionDefaults.LogEveryXSeconds, TaskActionDefaults.StopAfterYSecs, TaskActionDefaults.FailsAfterXSeconds, TaskActionDefaults.OnlyFailFirstYAttempts,
                TaskActionDefaults.DeleteBinariesCommandTimeout, null, null);

            return taskAction;
        }

        /// <summary>
        /// Throws TaskSerializationException when the element is null or a required child is
        /// missing or unreadable.
        /// </summary>
        public static TaskAction CreateFromXElement(XElement xElement)
        {
            TaskAction taskAction = new TaskAction();
            taskAction.initFromXElement(xElement);
            return taskAction;
        }
        #endregion INITIALIZERS

        #region FEATURES         

        /// <summary>
        /// Writes a Type child plus only the settings of the current type. For example, an
        /// ExecuteAction with ID 5 and no step count gives
        /// &lt;TaskAction&gt;&lt;Type&gt;ExecuteAction&lt;/Type&gt;&lt;ActionId&gt;5&lt;/ActionId&gt;&lt;LogCommandForEveryXStep
        /// /&gt;&lt;/TaskAction&gt;, with the enum written by name.
        /// </summary>
        public XElement AsXElement()
        {
            List<XElement> actionSpecificElements = null;
            switch (ActionType)
            {
                // A null setting becomes an empty element. The reader treats it as null for
                // optional fields and as an error for required ones.
                case TaskActionType.ExecuteAction:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("ActionId", ActionId),
                        new XElement("LogCommandForEveryXStep", LogCommandForEveryXStep),
                    };
                    break;
                case TaskActionType.UpdateDashboardWidgetResultCache:
                    actionSpecificElements = new List<XElement>();                    

                    // A null list is written as "[]". It reads back as an empty list, which
                    // Validate then rejects for this type.
                    string widgetIds = System.Text.Json.JsonSerializer.Serialize<List<int>>(this.WidgetIds == null ? new List<int>() : this.WidgetIds, new JsonSerializerOptions()
                    {
                        WriteIndented = false
                    });
                    actionSpecificElements.Add(new XElement("WidgetIds", widgetIds));
                    break;
                case TaskActionType.SynchronizeContentStores:
                    actionSpecificElements = new List<XElement>();                    
                    // When the ids are null, no element is written, and reading treats the missing
                    // element as null through AllowNull.
                    if(this.ContentStoreIds != null)
                    {
                        string contentStoreIds = System.Text.Json.JsonSerializer.Serialize<IEnumerable<Guid>>(this.ContentStoreIds, new JsonSerializerOptions()
                        {
                            WriteIndented = false
                        });
                        actionSpecificElements.Add(new XElement("ContentStoreIds", contentStoreIds));
                    }
                    break;
                case TaskActionType.System_DeleteOldLogEntries:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("DaysOld", DaysOld),
                        new XElement("DeleteLogEntriesCommandTimeout", DeleteLogEntriesCommandTimeout),
                    };
                    break;
                case TaskActionType.System_DeleteSystemLogEntries:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("SystemLogDaysOld", SystemLogDaysOld),
                    };
                    break;
                case TaskActionType.System_UpdateDatabaseStatistics:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("SamplePercentage", SamplePercentage),
                        new XElement("UpdateStatsCommandTimeout", UpdateStatsCommandTimeout),
                    };
                    break;
                case TaskActionType.System_RebuildDatabaseIndices:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("ReorganizeFragmentationPercentage", ReorganizeFragmentationPercentage),
                        new XElement("RebuildFragmentationPercentage", RebuildFragmentationPercentage),
                        new XElement("LeastPageCount", LeastPageCount),
                        new XElement("ReworkIndexCommandTimeout", ReworkIndexCommandTimeout),
                    };
                    break;
                case TaskActionType.System_DeleteBinaries:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("DeleteBinariesCommandTimeout", DeleteBinariesCommandTimeout),
                    };
                    break;
                case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("LogEveryXSeconds", LogEveryXSeconds),
                        new XElement("StopAfterYSecs", StopAfterYSecs),
                    };
                    break;
                case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                    actionSpecificElements = new List<XElement>
                    {
                        new XElement("FailsAfterXSeconds", FailsAfterXSeconds),
                    };
                    // Left out when null so the reader's AllowNull path restores null.
                    if(OnlyFailFirstYAttempts != null)
                        actionSpecificElements.Add(new XElement("OnlyFailFirstYAttempts", OnlyFailFirstYAttempts));
                    break;
                // These types have no settings, so the list stays null.
                case TaskActionType.None:
                case TaskActionType.System_UpdateLicense:
                case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
                case TaskActionType.TestTask_RunsIndefinitely:
                    break;
                default:
                    // Every enum value needs a case here; any other value stops serialization with
                    // an exception rather than dropping its settings.
                    throw new Exception(string.Format("Error serializing {0}. Unknown {1} '{2}", nameof(ActionType), nameof(ActionType), ActionType));
            }

            // A null list passed as content adds no children, so types without extra settings
            // produce only <Type>.
            var result = new XElement("TaskAction",
                 new XElement("Type", ActionType),
                 actionSpecificElements
            );
            return result;
        }

        /// <summary>
        /// Reads into local variables first and assigns all fields through init at the end, so the
        /// settings of other types are cleared. It is public, so an existing instance can be
        /// reloaded in place.
        /// </summary>
        public void initFromXElement(XElement taskActionXElement)
        {            
            var actionType = TaskActionType.None;
            int? actionId = null;
            int? logCommandForEveryXStep = null;

            List<int> widgetIds = null;
            List<Guid> contentStoreIds = null;

            int? daysOld = null;
            int? deleteLogEntriesCommandTimeout = null;

            int? systemLogDaysOld = null;

            int? samplePercentage = null;
            int? updateStatsCommandTimeout = null;

            int? reorganizeFragmentationPercentage = null;
            int? rebuildFragmentationPercentage = null;
            int? leastPageCount = null;
            int? reworkIndexCommandTimeout = null;

            int? deleteBinariesCommandTimeout = null;

            int? logEveryXSeconds = null;
            int? stopAfterYSecs = null;
            int? failsAfterXSeconds = null;
            int? onlyFailFirstYAttempts = null;

            try
            {
                // Thrown directly so that the first catch below rethrows it without wrapping.
                if (taskActionXElement == null) throw new TaskSerializationException("Cannot deserialize Task Action from XElement that is null");
                // A missing Type element throws a NullReferenceException here, which the catch
                // below wraps as a TaskSerializationException.
                var stringVal = taskActionXElement.Element("Type").Value;
                // Enum.TryParse also accepts numeric text, so "1" maps to whatever member has that
                // value.
                if (Enum.TryParse(stringVal, out TaskActionType resultValue))
                {
                    actionType = resultValue;
                }
                else
                {
                    // The TryParse overload used is case-sensitive, so "executeaction" fails and
                    // ends here. The general catch then wraps it as a TaskSerializationException.
                    throw new Exception("Error finding Action Type!");
                }
                // Types without a case here, such as System_UpdateLicense, read no further
                // children and keep only their type.
                switch (actionType)
                {
                    case TaskActionType.ExecuteAction:
                        // ActionId is required and the step count is optional; a step count that
                        // cannot be parsed reads as null instead of failing.
                        getIntegerFromElement(taskActionXElement, "ActionId", NullHandling.DoNotAllowNull, out actionId);
                        getIntegerFromElement(taskActionXElement, "LogCommandForEveryXStep", NullHandling.AllowNull, out logCommandForEveryXStep);
                        break;
                    case TaskActionType.UpdateDashboardWidgetResultCache:
                        // The widget list is required, while the content store IDs below are
                        // optional.
                        getFromJsonElement<List<int>>(taskActionXElement, "WidgetIds", NullHandling.DoNotAllowNull, out widgetIds);
                        break;
                    case TaskActionType.SynchronizeContentStores:
                        getFromJsonElement<List<Guid>>(taskActionXElement, "ContentStoreIds", NullHandling.AllowNull, out contentStoreIds);
                        break;
                    case TaskActionType.System_DeleteOldLogEntries:
                        getIntegerFromElement(taskActionXElement, "DaysOld", NullHandling.DoNotAllowNull, out daysOld);
                        getIntegerFromElement(taskActionXElement, "DeleteLogEntriesCommandTimeout", NullHandling.AllowNull, out deleteLogEntriesCommandTimeout);
                        // Elements written before this timeout existed, or written empty, fall
                        // back to the default instead of failing.
                        if (!deleteLogEntriesCommandTimeout.HasValue)
                            deleteLogEntriesCommandTimeout = TaskActionDefaults.DeleteLogEntriesCommandTimeout;
                        break;
                    case TaskActionType.System_DeleteSystemLogEntries:
                        getIntegerFromElement(taskActionXElement, "SystemLogDaysOld", NullHandling.DoNotAllowNull, out systemLogDaysOld);
                        break;
                    case TaskActionType.System_UpdateDatabaseStatistics:
                        getIntegerFromElement(taskActionXElement, "SamplePercentage", NullHandling.DoNotAllowNull, out samplePercentage);
                        getIntegerFromElement(taskActionXElement, "UpdateStatsCommandTimeout", NullHandling.DoNotAllowNull, out updateStatsCommandTimeout);
                        break;
                    case TaskActionType.System_RebuildDatabaseIndices:
                        getIntegerFromElement(taskActionXElement, "ReorganizeFragmentationPercentage", NullHandling.DoNotAllowNull, out reorganizeFragmentationPercentage);
                        getIntegerFromElement(taskActionXElement, "RebuildFragmentationPercentage", NullHandling.DoNotAllowNull, out rebuildFragmentationPercentage);
                        getIntegerFromElement(taskActionXElement, "LeastPageCount", NullHandling.DoNotAllowNull, out leastPageCount);
                        getIntegerFromElement(taskActionXElement, "ReworkIndexCommandTimeout", NullHandling.DoNotAllowNull, out reworkIndexCommandTimeout);
                        break;
                    case TaskActionType.System_DeleteBinaries:
                        getIntegerFromElement(taskActionXElement, "DeleteBinariesCommandTimeout", NullHandling.AllowNull, out deleteBinariesCommandTimeout);
                        // A missing or empty timeout takes the default, so this type never loads
                        // with a null timeout.
                        if (!deleteBinariesCommandTimeout.HasValue)
                            deleteBinariesCommandTimeout = TaskActionDefaults.DeleteBinariesCommandTimeout;
                        break;
                    case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                        getIntegerFromElement(taskActionXElement, "LogEveryXSeconds", NullHandling.DoNotAllowNull, out logEveryXSeconds);
                        getIntegerFromElement(taskActionXElement, "StopAfterYSecs", NullHandling.DoNotAllowNull, out stopAfterYSecs);
                        break;
                    case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                        getIntegerFromElement(taskActionXElement, "FailsAfterXSeconds", NullHandling.DoNotAllowNull, out failsAfterXSeconds);
                        getIntegerFromElement(taskActionXElement, "OnlyFailFirstYAttempts", NullHandling.AllowNull, out onlyFailFirstYAttempts);
                        break;
                    // There are no settings to read; types without any case pass through the
                    // switch the same way.
                    case TaskActionType.None:
                    case TaskActionType.TestTask_RunsIndefinitely:
                        break;
                } 
                // This runs only after every child has been read, so a failed read leaves the
                // current fields unchanged.
                init(actionType, actionId, logCommandForEveryXStep, daysOld, deleteLogEntriesCommandTimeout, systemLogDaysOld,
                    samplePercentage, updateStatsCommandTimeout, reorganizeFragmentationPercentage, rebuildFragmentationPercentage, leastPageCount,
                    reworkIndexCommandTimeout, logEveryXSeconds, stopAfterYSecs, failsAfterXSeconds, onlyFailFirstYAttempts, deleteBinariesCommandTimeout, widgetIds, contentStoreIds);
            }
            catch(TaskSerializationException)
            {
                // Rethrown unchanged so that its message is not wrapped a second time.
                throw;
            }
            catch(Exception ex)
            {
                // Other failures, such as the plain exceptions from the read helpers, are wrapped
                // with the original kept as the inner exception.
                throw new TaskSerializationException("Error deserializing TaskAction. Exception thrown was '" + ex.Message + "'", ex);
            }
        }
        #endregion FEATURES

        #region ENGLISH DESCRIPTION
        /// <summary>
        /// Builds a localized text for each type. Only ExecuteAction and the two test types pass
        /// settings into the text, and an unknown type gives the localized unknown text instead of
        /// throwing.
        /// </summary>
        public string ToEnglishDescription()
        {
            string returnValue;
            switch (this.ActionType)
            {
                case TaskActionType.None:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeNone);
                    break;
                case TaskActionType.ExecuteAction:
                    // The ActionId goes in as the format argument, even when it is null.
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeExecuteAction, this.ActionId);
                    break;
                case TaskActionType.UpdateDashboardWidgetResultCache:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeUpdateDashboardWidgetResultCache);
                    break;
                case TaskActionType.System_SyncInactiveActiveDirectoryUsers:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSyncInactiveAdUsers);
                    break;
                case TaskActionType.SynchronizeContentStores:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSynchronizeContentStores);
                    break;
                case TaskActionType.System_DeleteOldLogEntries:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_DeleteOldLogEntries);
                    break;
                case TaskActionType.System_DeleteSystemLogEntries:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_DeleteSystemLogEntries);
                    break;
                case TaskActionType.System_UpdateDatabaseStatistics:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_UpdateDatabaseStatistics);
                    break;
                case TaskActionType.System_RebuildDatabaseIndices:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_RebuildDatabaseIndices);
                    break;
                case TaskActionType.System_UpdateLicense:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_UpdateLicense);
                    break;
                case TaskActionType.System_DeleteBinaries:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeSystem_DeleteBinaries);
                    break;
                case TaskActionType.TestTask_LogsEveryXSecondsInYSeconds:
                    // For a one-second interval the text reads "second" without a number, for
                    // example "every second". A value of 5 gives "5 seconds".
                    string logEveryXSecondStr = (this.LogEveryXSeconds == 1) ? "second" : this.LogEveryXSeconds + " seconds";
                    string stopAfterYSecondStr = (this.StopAfterYSecs == 1) ? "1 second" : this.StopAfterYSecs + " seconds";
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeTestTask_LogsEveryXSecondsInYSeconds, logEveryXSecondStr, stopAfterYSecondStr);
                    break;
                case TaskActionType.TestTask_FailsAfterXSec_OnlyFirstYAttempts:
                    string failsAfterXSecsStr = (this.FailsAfterXSeconds == 1) ? "1 second" : this.FailsAfterXSeconds + " seconds";
                    // Follows the interval wording, so 1 gives "attempt" and 3 gives "3 attempts".
                    string onlyFirstYAttemptsStr = (this.OnlyFailFirstYAttempts == 1) ? "attempt" : this.OnlyFailFirstYAttempts + " attempts";
                    // When the attempt count is null, the attempts clause is replaced with an
                    // empty string.
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeTestTask_FailsAfterXSec_OnlyFirstYAttempts, failsAfterXSecsStr, this.OnlyFailFirstYAttempts == null ? "" : LOC.TEXT(LOC.ID.TaskActionTypeTestTask_FailsAfterXSec_OnlyFirstYAttempts_OnlyFirstYAttempts, onlyFirstYAttemptsStr));
                    break;
                case TaskActionType.TestTask_RunsIndefinitely:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeTestTask_RunsIndefinitely);
                    break;
                default:
                    returnValue = LOC.TEXT(LOC.ID.TaskActionTypeUnknown);
                    break;
            }
            return returnValue;
        }
        #endregion ENGLISH DESCRIPTION

        #region COMPARISONS
        /// <summary>
        /// Turns the throwing comparison into a boolean. Only TaskComparisonException is caught, so
        /// a null other still throws when its properties are read.
        /// </summary>
        public bool IsSameTaskAction(TaskAction other)
        {
            try
            {
                this.ThrowExceptionIfNotSameTaskAction(other);
                return true;
            }
            catch(TaskComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Compares every setting regardless of type, so two ExecuteAction actions with the same ID
        /// still differ if one of them holds a DaysOld value. The checks run in the order listed,
        /// and the first differing setting decides the exception.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskAction(TaskAction other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ActionType, other.ActionType);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.ActionId, other.ActionId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.LogCommandForEveryXStep, other.LogCommandForEveryXStep);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.DaysOld, other.DaysOld);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.DeleteLogEntriesCommandTimeout, other.DeleteLogEntriesCommandTimeout);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.SystemLogDaysOld, other.SystemLogDaysOld);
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
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(this.WidgetIds, other.WidgetIds);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(this.ContentStoreIds, other.ContentStoreIds);
        }
        #endregion COMPARISONS
        #region SERIALIZATION HELPERS    
        /// <summary>
        /// Chooses whether a missing or unreadable child is an error or becomes null.
        /// </summary>
        private enum NullHandling { DoNotAllowNull, AllowNull }
        /// <summary>
        /// For example, &lt;DaysOld&gt;30&lt;/DaysOld&gt; gives 30. A missing element gives null
        /// with AllowNull and throws with DoNotAllowNull, and text such as "abc" behaves the same
        /// way.
        /// </summary>
        static private void getIntegerFromElement(XElement taskActionElement, string childElementName, NullHandling nullHandling, out int? result)
        {
            var childElement = taskActionElement.Element(childElementName);
            
            if (childElement == null)
            {
                if (nullHandling == NullHandling.DoNotAllowNull)
                {
                    // Plain exceptions thrown here are wrapped by initFromXElement as
                    // TaskSerializationException.
                    throw new Exception("There is no child element named '" + childElementName + "' in Task Action element!");
                }
                else
                {
                    result = null;
                    return;
                }
            }
            
            int i;
            // An empty element makes int.TryParse fail on "", which is how a null value written by
            // AsXElement comes back as null here.
            if (int.TryParse(taskActionElement.Element(childElementName).Value, out i))
            {
                result = i;
                return;
            }
            else
            {
                if (nullHandling == NullHandling.DoNotAllowNull)
                {
                    throw new Exception("Error reading " + childElementName + " as an integer. Element value was " + (taskActionElement.Element(childElementName)?.Value != null ? taskActionElement.Element(childElementName).Value : "(null)"));
                }
                else
                {
                    result = null;
                }
            }
        }

        /// <summary>
        /// Reads the child's text as JSON. Parse errors are swallowed and, like the JSON literal
        /// null, become null, which counts as an error only with DoNotAllowNull.
        /// </summary>
        static private void getFromJsonElement<TElement>(XElement taskActionElement, string childElementName, NullHandling nullHandling, out TElement result) where TElement : class
        {
            var childElement = taskActionElement.Element(childElementName);

            if (childElement == null)
            {
                if (nullHandling == NullHandling.DoNotAllowNull)
                {
                    throw new Exception("There is no child element named '" + childElementName + "' in Task Action element!");
                }
                else
                {
                    result = null;
                    return;
                }
            }

            try
            {
                // Passing null options uses the System.Text.Json defaults.
                var deserializableValue = System.Text.Json.JsonSerializer.Deserialize<TElement>(childElement.Value, (JsonSerializerOptions)null);
                if (deserializableValue != null)
                {
                    result = deserializableValue;
                    return;
                }                
            }
            catch (Exception)
            { }
            if (nullHandling == NullHandling.DoNotAllowNull)
            {
                throw new Exception("Error deserializing " + childElementName + ". Element value was " + (childElement?.Value != null ? childElement.Value : "(null)"));
            }
            result = null;
            return;
        }
        #endregion SERIALIZATION HELPERS
        #region CLONE
        /// <summary>
        /// Goes through init, so the clone carries every field of this instance, including settings
        /// of other types. Its WidgetIds and ContentStoreIds are the same list objects as this
        /// instance's, so adding to one list shows in both.
        /// </summary>
        public object Clone()
        {
            TaskAction clonedTaskAction = new TaskAction();

            clonedTaskAction.init(this.ActionType, this.ActionId,
                                  this.LogCommandForEveryXStep,
                                  this.DaysOld,
                                  this.DeleteLogEntriesCommandTimeout,
                                  this.SystemLogDaysOld,
                                  this.SamplePercentage, this.UpdateStatsCommandTimeout,
                                  this.ReorganizeFragmentationPercentage, this.RebuildFragmentationPercentage,
                                  this.LeastPageCount, this.ReworkIndexCommandTimeout,
                                  this.LogEveryXSeconds, this.StopAfterYSecs,
                                  this.FailsAfterXSeconds, this.OnlyFailFirstYAttempts,
                                  this.DeleteBinariesCommandTimeout,
                                  this.WidgetIds, this.ContentStoreIds);
            return clonedTaskAction;
        }

        public TaskAction CloneTaskAction()
        {
            // Clone always returns a TaskAction, so this cast does not yield null.
            return this.Clone() as TaskAction;
        }
        #endregion CLONE
        #region SYSTEM VS DEBUG

        /// <summary>
        /// Both checks only look up ActionType in sets held by ScheduleConstants; no other setting
        /// affects the answer.
        /// </summary>
        public bool IsDebugModeNeeded()
        {
            var isDebugModeNeeded = ScheduleConstants.DebugTaskActionTypes.Contains(this.ActionType);
            return isDebugModeNeeded;
        }

        public bool IsSystemTask()
        {
            var isSystemTask = ScheduleConstants.SystemTaskActionTypes.Contains(this.ActionType);
            return isSystemTask;
        }
        #endregion SYSTEM VS DEBUG
        /// <summary>
        /// Wraps this action as the single entry of a new TaskActionList.
        /// </summary>
        public TaskActionList ToOneElementList()
        {
            var taskActionList = TaskActionList.CreateTaskActionListWithOneTask(this);
            return taskActionList;
        }
    }
}
