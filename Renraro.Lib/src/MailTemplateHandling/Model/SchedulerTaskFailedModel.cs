/*
 * Exposes a failed scheduler task's details to mail templates as display-ready strings, which the
 * constructor derives once from the exception, times and action identifiers. Because every
 * property is already text, a template only needs the tag names. The two tag methods list the same
 * seven properties: one attached to a parent submodel, and one as dotted flat names.
 */
using Renraro.TimeSpanUtil;
using System;
using System.Collections.Generic;

namespace Renraro.MailTemplateHandling.Model
{
    /// <summary>
    /// Provides access to the data of a scheduler task that failed with an exception.
    /// </summary>
    public class SchedulerTaskFailedModel : BaseMailTemplateModel
    {
        public string TaskName { get; }

        public string ExceptionType { get; }
        public string ExceptionMessage { get; }

        public string StartTime { get; }
        public string Duration { get; }

        public string ActionId { get; }
        public string ActionName { get; }

        /// <summary>
        /// Builds a placeholder with an empty task name, no exception, the current time, zero
        /// duration and no action, so every property still holds a string.
        /// </summary>
        public static SchedulerTaskFailedModel CreateEmpty()
        {
            return new SchedulerTaskFailedModel(string.Empty, null, DateTime.UtcNow, TimeSpan.Zero, null, null);
        }

        public SchedulerTaskFailedModel(string taskName, Exception exception, DateTime startTime, TimeSpan duration, int? actionId, string actionName)
        {
            TaskName = taskName;

            // The `?.` and `??` pair turns a null exception into empty strings. GetType().Name
            // gives the short type name without its namespace, for example
            // "SendEmailTestException".
            ExceptionType = exception?.GetType().Name ?? "";
            ExceptionMessage = exception?.Message ?? "";

            // ToLocalTime shifts a UTC or unspecified-kind value into the server's local zone, so
            // callers are expected to pass UTC. A Local-kind value stays as it is.
            StartTime = startTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            // Seconds is passed as the smallest unit the helper should show.
            Duration = TimeSpanDisplayHelper.TimespanToDisplay(duration, TimeSpanSmallestDuration.Seconds);

            // Interpolating a nullable int gives an empty string for null and the plain digits
            // otherwise, so 123 becomes "123".
            ActionId = $"{actionId}";
            ActionName = actionName ?? "";
        }

        /// <summary>
        /// Each tag is linked to the given parent and named after a property. All seven are marked
        /// not to be wrapped in a base64 conversion because they are plain text.
        /// </summary>
        public override List<TemplateBase> GetTemplateTags(TemplateSubModel parent)
        {
            var tags = new List<TemplateBase>
            {
                new TemplateTag(parent, nameof(TaskName), Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(parent, nameof(ExceptionType), Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(parent, nameof(ExceptionMessage), Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(parent, nameof(StartTime), Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(parent, nameof(Duration), Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(parent, nameof(ActionId), Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(parent, nameof(ActionName), Base64Wrap.DoNotWrapInConvertToBase64)
            };
            return tags;
        }

        /// <summary>
        /// Gives the same seven tags without a parent, each name prefixed with the submodel name.
        /// For example, "Task" yields "Task.TaskName" and "Task.ActionId".
        /// </summary>
        public override List<TemplateTag> GetTemplateTagsFlatten(string subModelName)
        {
            var tags = new List<TemplateTag>
            {
                new TemplateTag(null, $"{subModelName}.{nameof(TaskName)}",        Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(null, $"{subModelName}.{nameof(ExceptionType)}",     Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(null, $"{subModelName}.{nameof(ExceptionMessage)}",  Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(null, $"{subModelName}.{nameof(StartTime)}",       Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(null, $"{subModelName}.{nameof(Duration)}",        Base64Wrap.DoNotWrapInConvertToBase64),

                new TemplateTag(null, $"{subModelName}.{nameof(ActionId)}",        Base64Wrap.DoNotWrapInConvertToBase64),
                new TemplateTag(null, $"{subModelName}.{nameof(ActionName)}",      Base64Wrap.DoNotWrapInConvertToBase64)
            };
            return tags;
        }
    }
}
