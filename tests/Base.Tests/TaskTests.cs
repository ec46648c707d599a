/*
 * These tests build a scheduled task, store its triggers, actions and settings as separate XML
 * strings, and reload them into an equal task. They also check that validation rejects
 * mail-on-failure without a recipient, and that log entries keep their message kind through XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renraro.Scheduling;
using Xunit;

namespace Renraro.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Every field except triggers, actions and settings is fixed here, so a round-tripped task
        /// differs from the original only in those three parts.
        /// </summary>
        private static Task createTask(TaskTriggerList triggers, TaskActionList actions, TaskSettings settings) =>
            Task.CreateTask(7, null, true, "Update statistics", "", triggers, null, TaskStatus.Ready, actions, settings,
                            TaskLastRunResult.NeverRun, null, null, null, null, null, null);

        [Fact]
        public void XmlRoundTrip_KeepsTask_AndMailOnFailureNeedsARecipient()
        {
            // The schedule is weekly on Sunday in UTC, and its start is set on the next line with
            // a +1 hour offset.
            var schedule = Schedule.CreateWeeklySchedule(null, TimeZoneInfo.Utc, 1, new List<DayOfWeek> { DayOfWeek.Sunday });
            // A start given with a non-zero offset must come back as the same instant.
            schedule.StartTime = new DateTimeOffset(2024, 1, 7, 23, 0, 0, TimeSpan.FromHours(1));
            var task = createTask(TaskTrigger.CreateOnAScheduleTrigger(true, schedule).ToOneElementList(),
                TaskAction.CreateSystemUpdateStatistics(80, 3600).ToOneElementList(),
                TaskSettings.CreateSettings(6, 900, false, null, null));
            Assert.True(task.ValidateForSave());

            // Stored the way the installer writes the Tasks table: one XML column per part.
            var reloaded = createTask(TaskTriggerList.CreateFromXmlString(task.Triggers.AsXDocument().ToString()),
                TaskActionList.CreateFromXmlString(task.ActionList.AsXDocument().ToString()),
                TaskSettings.CreateFromXmlString(task.Settings.AsXDocument().ToString()));
            // A mismatch shows up as an exception from this call, not as an assertion failure.
            task.ThrowExceptionIfNotSameTask(reloaded);

            reloaded.Settings.DoSendEmailOnJobFailure = true;
            // Mail on failure with no recipient set makes ValidateForSave throw, not return false.
            Assert.Throws<TaskValidationException>(() => reloaded.ValidateForSave());
        }
        [Fact]
        public void LogEntryKeepsWhetherAnOperationWasEnqueuedOrSetCompleted()
        {
            // One entry is built for each kind and serialized, so the two XML elements differ only
            // in their kind.
            var stored = new[] { LogMessageKind.TaskOperationEnqueued, LogMessageKind.TaskOperationSetCompleted }
                .Select(kind => TaskLogEntry.CreateEntryForScheduler(LogLevel.Info, kind, "operation 12").AsXElement()).ToList();

            // The MessageKind element stores the enum member's name as text.
            Assert.Equal(new[] { nameof(LogMessageKind.TaskOperationEnqueued), nameof(LogMessageKind.TaskOperationSetCompleted) },
                stored.Select(entry => entry.Element("MessageKind").Value));
            // Reading the elements back must still give two different kinds.
            Assert.NotEqual(TaskLogEntry.CreateFromXElement(stored[0]).LogMessageKind, TaskLogEntry.CreateFromXElement(stored[1]).LogMessageKind);
        }
    }
}
