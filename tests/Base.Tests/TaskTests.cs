/*
 * Builds a task with one schedule trigger, one statistics action and its settings, and checks that
 * it validates for saving. It then rebuilds the task from the XML that each part serializes to and
 * requires the copy to match. Turning on failure mail without any recipient must then make
 * validation throw.
 */
using System;
using System.Collections.Generic;
using Renraro.Scheduling;
using Xunit;

namespace Renraro.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Fixes the id, name, status, last-run result and every other argument, so two tasks made
        /// here differ only in triggers, actions and settings.
        /// </summary>
        private static Task createTask(TaskTriggerList triggers, TaskActionList actions, TaskSettings settings) =>
            Task.CreateTask(7, null, true, "Update statistics", "", triggers, null, TaskStatus.Ready, actions, settings,
                            TaskLastRunResult.NeverRun, null, null, null, null, null, null);

        [Fact]
        public void XmlRoundTrip_KeepsTask_AndMailOnFailureNeedsARecipient()
        {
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
            task.ThrowExceptionIfNotSameTask(reloaded);

            reloaded.Settings.DoSendEmailOnJobFailure = true;
            Assert.Throws<TaskValidationException>(() => reloaded.ValidateForSave());
        }
    }
}
