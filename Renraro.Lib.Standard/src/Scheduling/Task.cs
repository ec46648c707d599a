/*
 * Models one scheduled task: its identity, folder, enabled flag, name and description, triggers,
 * actions, retry settings, last-run data and audit stamps. Instances come only from the static
 * factories. Each factory runs the private constructor's defaults and then initTask, which
 * overwrites every field and stores the trigger list, action list and settings as returned by
 * their own clone methods. While ErrorMessage or ErrorCallstack is set, the Name and Description
 * getters return them instead, so display, comparison, validation and cloning see the error text.
 * The remaining members turn the schedule and actions into localized text, test whether the task
 * can be scheduled, validate it before saving and expose upcoming run dates.
 */
using Renraro.Localization;
using Renraro.Scheduling;
using Renraro.Utils;
using System;
using System.Linq;

namespace Renraro.Scheduling
{
    public class Task : ICloneable
    {
        /// <summary>
        /// The setter is private, so SetId is the only way to assign it after construction. Null
        /// means the task has no id yet, and DisplayName and ToDisplay show it as "-".
        /// </summary>
        public int? Id { get; private set; }
        public int? FolderId { get; set; }
        public bool Enabled { get; set; }
        private string name;
        /// <summary>
        /// The getter returns ErrorMessage whenever that is non-null, so a task holding an error
        /// reports the error text as its name. The setter only stores the backing field, which
        /// shows again once ErrorMessage is cleared.
        /// </summary>
        public string Name
        {
            get 
            {
                if (ErrorMessage != null)
                {
                    return ErrorMessage;
                }
                return name;
            } 
            set 
            { 
                name = value; 
            }
        }
        private string description;
        /// <summary>
        /// Same pattern as Name: a non-null ErrorCallstack replaces the stored description on every
        /// read.
        /// </summary>
        public string Description
        {
            get 
            {
                if (ErrorCallstack != null)
                {
                    return ErrorCallstack;
                }
                return description;
            }
            set 
            { 
                description = value; 
            }
        }
        public TaskTriggerList Triggers { get; set; }
        public TaskStatus Status { get; set; }
        public string SyncId { get; set; }
        public TaskActionList ActionList { get; set; }
        public TaskSettings Settings { get; set; }
        public TaskLastRunResult LastResult { get; set; }
        public DateTime? LastRunTime { get; set; }
        public TimeSpan? LastRunDuration { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public string ModifiedBy { get; set; }
        /// <summary>
        /// Clone does not copy it and ThrowExceptionIfNotSameTask does not compare it directly; it
        /// affects both only through the Name getter.
        /// </summary>
        public string ErrorMessage { get; set; }
        public string ErrorCallstack { get; set; }

        private Task()
        {
            initDisabledTask();
        }

        /// <summary>
        /// Leaves the task disabled, with no id, empty trigger and action lists, default settings,
        /// and both audit stamps set to the current UTC time with "(Unknown)" as the user. Every
        /// factory except CreateTaskUninitialized replaces all of this through initTask.
        /// </summary>
        private void initDisabledTask()
        {
            Id = null;
            FolderId = null;
            Enabled = false;
            Name = null;
            Description = null;
            Triggers = new TaskTriggerList();
            SyncId = null;
            Status = TaskStatus.None;
            ActionList = new TaskActionList();
            Settings = new TaskSettings();
            LastResult = TaskLastRunResult.None;
            LastRunTime = null;
            LastRunDuration = null;
            // Read once so CreatedDate and ModifiedDate carry the identical timestamp.
            DateTime now = TaskHelper.GetUtcNow();
            CreatedDate = now;
            CreatedBy = "(Unknown)";
            ModifiedDate = now;
            ModifiedBy = "(Unknown)";
        }

        /// <summary>
        /// Assigns every field, nulls included. A null triggers, actionList or settings argument
        /// leaves that property null rather than keeping the empty default from initDisabledTask.
        /// Non-null ones are stored as the results of their clone methods, not as the arguments
        /// themselves.
        /// </summary>
        private void initTask(int? id, int? folderId, bool enabled, string name, string description, TaskTriggerList triggers, string syncId, TaskStatus status,
                              TaskActionList actionList, TaskSettings settings, TaskLastRunResult lastResult, DateTime? lastRunTime, TimeSpan? lastRunDuration,
                              DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            Id = id;
            FolderId = folderId;
            Enabled = enabled;
            Name = name;
            Description = description;
            Triggers = triggers?.CloneTaskTriggerList();
            SyncId = syncId;
            Status = status;
            ActionList = actionList?.CloneTaskActionList();
            Settings = settings?.CloneSettings();
            LastResult = lastResult;
            LastRunTime = lastRunTime;
            LastRunDuration = lastRunDuration;
            CreatedDate = createdDate;
            CreatedBy = createdBy;
            ModifiedDate = modifiedDate;
            ModifiedBy = modifiedBy;
        }

        #region Factory methods

        /// <summary>
        /// Used to create a new task with default values.
        /// </summary>
        public static Task CreateTaskUninitialized()
        {
            // The result keeps the initDisabledTask defaults, so unlike the other factories its
            // Triggers and ActionList are empty but non-null.
            return new Task();
        }

        /// <summary>
        /// Used to create a new enabled task with one default action.
        /// </summary>
        public static Task CreateTaskFromTaskGUI(int? folderId, string name, string userId)
        {
            Task task = new Task();

            DateTime now = TaskHelper.GetUtcNow();

            // No trigger list is passed, so Triggers ends up null rather than empty. The task
            // starts enabled, Ready and NeverRun, with one default GUI action and default
            // settings, and userId is recorded as both creator and modifier.
            task.initTask(null, folderId, true, name, null, null, null, TaskStatus.Ready, TaskAction.CreateTaskActionFromGUI().ToOneElementList(), TaskSettings.CreateDefaultSettings(), TaskLastRunResult.NeverRun, null, null, TaskHelper.GetUtcNow(), userId, now, userId);

            return task;
        }

        public static Task CreateTask(int? id, int? folderId, bool enabled, string name, string description, TaskTriggerList triggers, string syncId, TaskStatus status,
                                      TaskActionList actionList, TaskSettings settings,
                                      TaskLastRunResult lastResult, DateTime? lastRunTime, TimeSpan? lastRunDuration, 
                                      DateTime? createdDate, string createdBy, DateTime? modifiedDate, string modifiedBy)
        {
            Task task = new Task();
            task.initTask(id, folderId, enabled, name, description, triggers, syncId, status, actionList, settings, lastResult, lastRunTime, lastRunDuration, createdDate, createdBy, modifiedDate, modifiedBy);
            return task;
        }

        /// <summary>
        /// Fills in only what a run needs. The task is enabled, with an empty description and
        /// status None, while the folder, the last-run data and all audit fields are null,
        /// replacing the "(Unknown)" defaults.
        /// </summary>
        public static Task CreateTaskSupplyOnlyRunParameters(int? id, string name, TaskTriggerList triggers, string syncId, TaskActionList actionList, TaskSettings settings)
        {
            return CreateTask(id, null, true, name, "", triggers, syncId, TaskStatus.None, actionList, settings, 
                              TaskLastRunResult.None, null, null, null, null, null, null);
        }

        #endregion

        public object Clone()
        {
            Task clonedTask = new Task();
            // Name and Description are read through their getters. If ErrorMessage or
            // ErrorCallstack is set, the clone's stored name or description becomes the error
            // text, while the clone's own ErrorMessage and ErrorCallstack stay null.
            clonedTask.initTask(Id, FolderId, Enabled, Name, Description, Triggers, SyncId, Status, ActionList, Settings, LastResult, LastRunTime, LastRunDuration, CreatedDate, CreatedBy, ModifiedDate, ModifiedBy);
            return clonedTask;
        }

        public Task CloneTask()
        {
            return Clone() as Task;
        }

        public string DisplayName
        {
            get
            {
                // Example: Name "Backup" with Id 7 gives "Backup (id: 7)"; an empty name with a
                // null Id gives "(No name) (id: -)".
                string nameToUse = !string.IsNullOrEmpty(Name) ? Name : "(No name)";
                string idToUse = !Id.HasValue ? "-" : Id.Value.ToString();

                return $"{nameToUse} (id: {idToUse})";
            }
        }

        public void SetId(int? id)
        {
            Id = id;
        }

        /// <summary>
        /// Only TaskComparisonException is turned into false. Any other exception propagates, such
        /// as the NullReferenceException from reading other.Id when other is null.
        /// </summary>
        public bool IsSameTask(Task other)
        {
            try
            {
                ThrowExceptionIfNotSameTask(other);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks the properties in a fixed order and throws at the first one that differs, so the
        /// exception describes only that difference. Name and Description are compared through
        /// their getters, so error text takes part in the comparison.
        /// </summary>
        public void ThrowExceptionIfNotSameTask(Task other)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(FolderId, other.FolderId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Enabled, other.Enabled);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Name, other.Name);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Description, other.Description);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Triggers, other.Triggers);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Status, other.Status);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(SyncId, other.SyncId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(ActionList, other.ActionList);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(Settings, other.Settings);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LastResult, other.LastResult);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LastRunTime, other.LastRunTime);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LastRunDuration, other.LastRunDuration);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CreatedDate, other.CreatedDate);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(CreatedBy, other.CreatedBy);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(ModifiedDate, other.ModifiedDate);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(ModifiedBy, other.ModifiedBy);
        }

        public string ScheduleToEnglishDescription()
        {
            string result;

            // A disabled task reports Task_Disabled whatever its triggers are.
            if (Enabled)
            {
                if (Triggers != null && Triggers.Count > 0)
                {
                    // Only triggers that are both enabled and of type OnASchedule count. Example:
                    // three triggers of which two qualify give Task_XScheduledTriggers with 2;
                    // exactly one qualifying trigger gives that trigger's own schedule
                    // description; triggers present but none qualifying give
                    // Task_NoEnabledScheduledTriggers.
                    var scheduledTriggers = Triggers.Where(t => t.Enabled && t.TriggerType == TriggerType.OnASchedule).ToList();
                    int tsCount = scheduledTriggers.Count();

                    if (tsCount == 1)
                    {
                        result = scheduledTriggers.First().Schedule.ToEnglishDescription();
                    }
                    else if (tsCount > 1)
                    {
                        result = LOC.TEXT(LOC.ID.Task_XScheduledTriggers, tsCount);
                    }
                    else
                    {
                        result = LOC.TEXT(LOC.ID.Task_NoEnabledScheduledTriggers);
                    }
                }
                else
                {
                    // Reached for both a null and an empty trigger list.
                    result = LOC.TEXT(LOC.ID.Task_NoScheduledTriggersDefined);
                }
            }
            else
            {
                result = LOC.TEXT(LOC.ID.Task_Disabled);
            }
            return result;
        }

        public string ActionToEnglishDescription()
        {
            string result;
            if (ActionList != null && ActionList.Count > 0)
            {
                // A single action describes itself; two or more are summarised only by their
                // count.
                if (ActionList.Count == 1)
                {
                    result = ActionList.First().ToEnglishDescription();
                }
                else
                {
                    result = LOC.TEXT(LOC.ID.Task_XActionsDefined, ActionList.Count);
                }
            }
            else
            {
                result = LOC.TEXT(LOC.ID.Task_NoActionDefined);
            }
            return result;
        }

        public bool IsScheduleable()
        {
            // Uses the same filter as ScheduleToEnglishDescription, so it is true exactly when
            // that method finds at least one enabled scheduled trigger.
            if (Enabled && Triggers != null)
            {
                return Triggers.Any(t => t.Enabled && t.TriggerType == TriggerType.OnASchedule);
            }
            return false;
        }

        /// <summary>
        /// Never returns false: it either returns true or lets an exception escape. The name check
        /// runs first, then settings, triggers and actions, and the first failure stops the rest.
        /// Null settings, triggers or action lists are skipped rather than rejected, and a set
        /// ErrorMessage satisfies the name check because the getter returns it.
        /// </summary>
        public bool ValidateForSave()
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw new TaskValidationException(LOC.TEXT(LOC.ID.Task_NameMustBeSupplied));
            }

            Settings?.Validate();
            Triggers?.Validate();
            ActionList?.Validate();
            return true;
        }

        public NextDatesEnumerableFoTask NextDates
        {
            // Builds a new enumerable on every read, so each access starts its own enumeration.
            get { return new NextDatesEnumerableFoTask(this); }
        }

        public DateTime? NextRunTime
        {
            get 
            {
                try
                {
                    // Enumerates twice, once for Any and once for First. Any exception from
                    // computing the dates is caught and reported as null, the same result as
                    // having no upcoming date.
                    return NextDates.Any() ? NextDates.First() : (DateTime?)null;
                }
                catch(Exception)
                {
                    return null;
                }
            }
        }

        public bool IsDebugModeNeeded()
        {
            // More than one action always needs debug mode, before any single action or trigger is
            // consulted.
            if (ActionList != null && ActionList.Count > 1)
            {
                return true;
            }

            if (ActionList != null && ActionList.Any(a => a.IsDebugModeNeeded()))
            {
                return true;
            }

            if (Triggers != null)
            {
                return Triggers.Any(t => t.IsDebugModeNeeded());
            }

            return false;
        }

        public bool IsSystemTask
        {
            get 
            {
                // Read once into a local, so the null check and Any work on the same list.
                var actionList = this.ActionList;
                if (actionList == null)
                {
                    return false;
                }
                return actionList.Any(a => a.IsSystemTask());
            }
        }

        public string ToDisplay()
        {
            // Same format as DisplayName, but the placeholder name comes from LOC.
            string nameToUse = !string.IsNullOrEmpty(Name) ? Name : LOC.TEXT(LOC.ID.Task_Unknown);
            string idToUse = Id.HasValue ? Id.Value.ToString() : "-";

            return $"{nameToUse} (id: {idToUse})";
        }
    }
}
