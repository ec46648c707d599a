/*
 * Makes sure the task store named by the database properties holds one licence-check task, one
 * statistics-update task and one index-rebuild maintenance task, each created on a weekly Sunday
 * schedule. CreateNecessaryTasks opens one Tasks instance and passes it to three creators in turn.
 * Each creator looks up the first task of its action type and inserts a new one through
 * createTaskInDatabase when none exists. Otherwise it brings the existing task in line with the
 * requested enabled flag. Start times come from getFirstComingSundayAtLocalHourInUTC at local
 * hours 1, 2 and 3, and the licence time also gets a random jitter. The licence task is the only
 * one created with retry settings, and the only existing task whose trigger and settings may be
 * rewritten.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Scheduling;

namespace Lorviro.DBInstaller;

/// <summary>
/// Ensures that one task exists per maintenance action type. An existing task is found by action
/// type, not by name, and only the first match is considered.
/// </summary>
public static class SystemTaskHelper
{
    public static void CreateNecessaryTasks(Action<string> updateProgress, DatabaseProperties dbProps)
    {
        if (dbProps == null)
            throw new ArgumentNullException(nameof(dbProps));
        // One Tasks instance serves every lookup and write in this call, and the tasks are handled
        // in a fixed order: statistics, then index rebuild, then licence.
        Tasks tasksDb = getTasksDb(dbProps);
        createUpdateStatisticsTask(updateProgress, tasksDb, dbProps.EnableUpdateDatabaseStatisticsTask);
        createRebuildDatabaseIndicesTask(updateProgress, tasksDb, dbProps.EnableRebuildDatabaseIndicesTask);
        createUpdateLicenseTask(updateProgress, tasksDb, dbProps.EnableUpdateLicenseTask);
    }

    /// <summary>
    /// Each lookup opens a new Tasks instance and returns null when no matching task exists.
    /// </summary>
    public static Task GetUpdateLicenseTask(DatabaseProperties dbProps) => SystemTaskHelper.getTaskWithTaskActionType(SystemTaskHelper.getTasksDb(dbProps), TaskActionType.System_UpdateLicense);

    public static Task GetUpdateStatisticsTask(DatabaseProperties dbProps) => SystemTaskHelper.getTaskWithTaskActionType(SystemTaskHelper.getTasksDb(dbProps), TaskActionType.System_UpdateDatabaseStatistics);

    public static Task GetRebuildIndexesTask(DatabaseProperties dbProps) => SystemTaskHelper.getTaskWithTaskActionType(SystemTaskHelper.getTasksDb(dbProps), TaskActionType.System_RebuildDatabaseIndices);

    /// <summary>
    /// A new Tasks object is built from the connection settings on every call, and nothing is
    /// cached between calls.
    /// </summary>
    private static Tasks getTasksDb(DatabaseProperties dbProps) => new Tasks(dbProps.ConnectionStringSettings);

    private static void createUpdateLicenseTask(Action<string> updateProgress, Tasks tasksDb, bool enable)
    {
        // This value is computed once and used both for a new task's trigger and for the
        // replacement trigger of an existing task. Each run draws a new random offset, so repeated
        // installs give different times.
        DateTime taskStartTimeWithJitter = SystemTaskHelper.getTaskStartTimeWithJitter(1);
        // The start time is stored in UTC with the local time zone.
        TaskTrigger taskTrigger = TaskTrigger.CreateOnAScheduleTrigger(enable, Schedule.CreateWeeklySchedule(new DateTime?(taskStartTimeWithJitter), TimeZoneInfo.Local, 1, new List<DayOfWeek>()
        {
            DayOfWeek.Sunday
        }));
        // The arguments 6 and 900 match the retry count and interval (in seconds) that the update
        // message reports.
        TaskSettings settings = TaskSettings.CreateSettings(6, 900, false, null, null);
        TaskActionType taskActionType = TaskActionType.System_UpdateLicense;
        TaskAction taskActionWithDefaults = TaskAction.CreateTaskActionWithDefaults(taskActionType);
        Task taskWithTaskActionType = SystemTaskHelper.getTaskWithTaskActionType(tasksDb, taskActionType);
        if (taskWithTaskActionType == null)
        {
            string str1 = string.Format("Check for updated license");
            string taskDescription = str1 + " (Auto-created by DB-Installer)";
            Action<string> action = updateProgress;
            string str2 = string.Format("Creating task '{0}' as {1}", str1, enable ? "enabled" : "disabled");
            action(str2);
            SystemTaskHelper.createTaskInDatabase(tasksDb, enable, str1, taskDescription, taskActionWithDefaults, taskTrigger, settings);
        }
        else
        {
            bool flag = false;
            // Only the first trigger is tested. When it matches, Clear removes every trigger,
            // including any extra ones, before the single new trigger is added.
            TaskTrigger taskTrigger1 = taskWithTaskActionType.Triggers.FirstOrDefault<TaskTrigger>();
            // The trigger is replaced only when it still has the 23:00 Sunday schedule, so a
            // schedule the user has customised is kept.
            if (SystemTaskHelper.isDefaultTriggerSchedule(taskTrigger1))
            {
                taskWithTaskActionType.Triggers.Clear();
                taskWithTaskActionType.Triggers.Add(taskTrigger);
                // TimeOfDay comes from the UTC-based jitter value, so the reported time is a UTC
                // clock time, not the local one.
                updateProgress($"Updating task '{taskWithTaskActionType.Name}' settings to run at {taskStartTimeWithJitter.TimeOfDay}");
                flag = true;
            }
            TaskSettings taskSettings = TaskSettings.CreateDefaultSettings();
            // Settings are replaced only while they still equal the defaults, so user-tuned retry
            // settings are kept.
            if (taskSettings.IsSameTaskSettings(taskWithTaskActionType.Settings))
            {
                taskWithTaskActionType.Settings = settings;
                updateProgress($"Updating task '{taskWithTaskActionType.Name}' settings to enable retry ({taskWithTaskActionType.Settings.RetryAttemptsIfFailed} attempts, {taskWithTaskActionType.Settings.RetryAfterXSeconds} interval)");
                flag = true;
            }
            // Only the task's own Enabled flag is set here. When the trigger was not replaced, the
            // existing trigger keeps whatever enabled state it already had.
            if (taskWithTaskActionType.Enabled != enable)
            {
                taskWithTaskActionType.Enabled = enable;
                updateProgress($"Updating task '{taskWithTaskActionType.Name}' as {(enable ? "enabled" : "disabled")}");
                flag = true;
            }
            // The database is written only when something actually changed.
            if (!flag)
                return;
            tasksDb.UpdateTask(taskWithTaskActionType);
        }
    }


    private static bool isDefaultTriggerSchedule(TaskTrigger trigger)
    {
        // A missing trigger, schedule or start time counts as non-default, so a task in that state
        // keeps its trigger.
        if (trigger == null || trigger.Schedule == null)
            return false;
        if (trigger.Schedule.StartTime.HasValue)
        {
            DateTime? startTime = trigger.Schedule.StartTime?.DateTime;
            // All three conditions must hold: the start time is exactly 23:00:00, exactly one day
            // is listed, and that day is Sunday. Example: 23:00 on Saturday and Sunday lists two
            // days and returns false, while 23:00 on Sunday alone returns true.
            if (startTime.Value.TimeOfDay == new TimeSpan(23, 0, 0) && trigger.Schedule.RunOnlyOnDaysOfWeek.Count == 1)
                return trigger.Schedule.RunOnlyOnDaysOfWeek[0] == DayOfWeek.Sunday;
        }
        return false;
    }

    /// <summary>
    /// Spreads the runs over ±10 to ±50 minutes in 10-minute steps (never 0), so installations do
    /// not all contact the licence server at the same moment. Example: hour 1 gives 00:10–00:50 or
    /// 01:10–01:50.
    /// </summary>
    private static DateTime getTaskStartTimeWithJitter(int startHour)
    {
        DateTime localTime = SystemTaskHelper.getFirstComingSundayAtLocalHourInUTC(startHour);
        Random random = new Random();
        // Next(1, 6) excludes its upper bound, so num is 10, 20, 30, 40 or 50.
        int num = 10 * random.Next(1, 6);
        int minutes = (double)random.NextDouble() >= 0.5 ? num : num * -1;
        // The offset is added to the already converted UTC time. Example: a 01:00 local start with
        // a -30 draw becomes 00:30 local time, expressed in UTC.
        DateTime dateTime = localTime.AddMinutes((double)minutes);
        return dateTime;
    }

    private static void createUpdateStatisticsTask(Action<string> updateProgress, Tasks tasksDb, bool enable)
    {
        TaskActionType taskActionType = TaskActionType.System_UpdateDatabaseStatistics;
        Task taskWithTaskActionType = SystemTaskHelper.getTaskWithTaskActionType(tasksDb, taskActionType);
        if (taskWithTaskActionType == null)
        {
            string str1 = string.Format("Update Database Statistics");
            string taskDescription = str1 + " (Auto-created by DB-Installer)";
            Action<string> action = updateProgress;
            string str2 = string.Format("Creating task '{0}' as {1}", str1, enable ? "enabled" : "disabled");
            action(str2);
            // The statistics task starts at local 02:00 with no jitter and is created with null
            // settings, so this code gives it no retry configuration.
            DateTime startup = SystemTaskHelper.getFirstComingSundayAtLocalHourInUTC(2);
            TaskAction taskActionWithDefaults = TaskAction.CreateTaskActionWithDefaults(taskActionType);
            TaskTrigger trigger = TaskTrigger.CreateOnAScheduleTrigger(enable, Schedule.CreateWeeklySchedule(new DateTime?(startup), TimeZoneInfo.Local, 1, new List<DayOfWeek>()
            {
                DayOfWeek.Sunday
            }));
            SystemTaskHelper.createTaskInDatabase(tasksDb, enable, str1, taskDescription, taskActionWithDefaults, trigger, (TaskSettings) null);
        }
        else
        {
            // Existing tasks only get their enabled flag synchronised; their schedule and settings
            // are left alone.
            if (taskWithTaskActionType.Enabled == enable)
                return;
            updateProgress($"Updating task {taskWithTaskActionType.Name} as {(enable ? "enabled" : "disabled")}");
            taskWithTaskActionType.Enabled = enable;
            tasksDb.UpdateTask(taskWithTaskActionType);
        }
    }

    private static void createRebuildDatabaseIndicesTask(Action<string> updateProgress, Tasks tasksDb, bool enable)
    {
        TaskActionType taskActionType = TaskActionType.System_RebuildDatabaseIndices;
        Task taskWithTaskActionType = SystemTaskHelper.getTaskWithTaskActionType(tasksDb, taskActionType);
        if (taskWithTaskActionType == null)
        {
            string str1 = string.Format("Rebuild Database Indices");
            string taskDescription = str1 + " (Auto-created by DB-Installer)";
            Action<string> action = updateProgress;
            string str2 = string.Format("Creating task '{0}' as {1}", str1, enable ? "enabled" : "disabled");
            action(str2);
            // The index rebuild starts an hour after the statistics update, at local 03:00, also
            // with no jitter and no settings.
            DateTime startup = SystemTaskHelper.getFirstComingSundayAtLocalHourInUTC(3);
            TaskAction taskActionWithDefaults = TaskAction.CreateTaskActionWithDefaults(taskActionType);
            TaskTrigger trigger = TaskTrigger.CreateOnAScheduleTrigger(enable, Schedule.CreateWeeklySchedule(new DateTime?(startup), TimeZoneInfo.Local, 1, new List<DayOfWeek>()
            {
                DayOfWeek.Sunday
            }));
            SystemTaskHelper.createTaskInDatabase(tasksDb, enable, str1, taskDescription, taskActionWithDefaults, trigger, (TaskSettings) null);
        }
        else
        {
            // An existing rebuild task only has its enabled flag synchronised, and nothing is
            // written when the flag already matches.
            if (taskWithTaskActionType.Enabled == enable)
                return;
            updateProgress($"Updating task {taskWithTaskActionType.Name} as {(enable ? "enabled" : "disabled")}");
            taskWithTaskActionType.Enabled = enable;
            tasksDb.UpdateTask(taskWithTaskActionType);
        }
    }

    private static void createTaskInDatabase(
        Tasks tasksDb,
        bool enabled,
        string taskName,
        string taskDescription,
        TaskAction taskAction,
        TaskTrigger trigger,
        TaskSettings settings)
    {
        // A single UtcNow value is passed for both timestamp arguments, each paired with the user
        // name Admin, so the two stamps of a new task are identical.
        DateTime utcNow = DateTime.UtcNow;
        // Both id arguments are left null, and the trigger and action are each wrapped in a
        // one-element list. The task starts as Ready with a Success result, and the DateTime? and
        // TimeSpan? arguments after that result are left empty.
        Task task = Task.CreateTask(new int?(), new int?(), enabled, taskName, taskDescription, trigger.ToOneElementList(), null, TaskStatus.Ready, taskAction.ToOneElementList(), settings, TaskLastRunResult.Success, new DateTime?(), new TimeSpan?(), new DateTime?(utcNow), "Admin", new DateTime?(utcNow), "Admin");
        tasksDb.InsertTask(task);
    }

    /// <summary>
    /// Starts from tomorrow, so running on a Sunday gives next week's Sunday. The kind is set to
    /// Unspecified so the UTC value is not converted again downstream.
    /// </summary>
    private static DateTime getFirstComingSundayAtLocalHourInUTC(int hour)
    {
        DateTime now = DateTime.Now;
        // Example: at 14:00 local on a Wednesday with hour 2, tomorrow's date gives Thursday
        // 00:00, and adding the hours gives Thursday 02:00. The search then lands on Sunday 02:00
        // local.
        DateTime dateTime1 = now.AddDays(1.0);
        DateTime date = dateTime1.Date;
        DateTime dateTime2 = date.AddHours((double)hour);
        DateTime firstSundayFromDate = SystemTaskHelper.getFirstSundayFromDate(dateTime2);
        // DateTime.Now has Kind Local, and AddDays, Date and AddHours keep that kind, so this call
        // converts from local time. Example: on a UTC+1 clock, Sunday 02:00 becomes Sunday 01:00.
        DateTime universalTime = firstSundayFromDate.ToUniversalTime();
        DateTime utcTime = DateTime.SpecifyKind(universalTime, DateTimeKind.Unspecified);
        return utcTime;
    }

    private static DateTime getFirstSundayFromDate(DateTime someDay)
    {
        DateTime dateTime;
        // The loop advances one day at a time and stops at most six days later. A date that
        // already falls on Sunday is returned unchanged, with its time of day kept.
        for (dateTime = someDay; dateTime.DayOfWeek != DayOfWeek.Sunday; dateTime = dateTime.AddDays(1.0))
        {
        }
        return dateTime;
    }

    private static Task getTaskWithTaskActionType(Tasks tasksDb, TaskActionType taskActionType)
    {
        List<Task> tasksByTaskActionType = tasksDb.GetTasksByTaskActionType(taskActionType);
        // FirstOrDefault returns null on an empty list, and every creator treats null as the
        // signal to insert a new task.
        return tasksByTaskActionType.FirstOrDefault<Task>();
    }
}
