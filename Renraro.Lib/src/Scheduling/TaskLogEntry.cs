/*
 * Holds one log record from one of the LogSource values and checks its source and task id. It also
 * gives the record an XML form that AsXElement writes and CreateFromXElement reads back, a clone
 * and a field-by-field comparison. Every entry is built by the private constructor, whether it is
 * new, loaded with an id or read from XML, so each one gets the same checks. The Create factories
 * for new entries stamp them with TaskHelper.GetUtcNow and leave Id null. After construction,
 * SetId is the only member that changes a field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Renraro.DateTimeUtil;

namespace Renraro.Scheduling
{
    public class TaskLogEntry : ICloneable
    {
        public const int MessageMaxLength = 4000;

        /// <summary>
        /// Null until SetId is called or the entry is created with an id.
        /// </summary>
        public long? Id { get; private set; }
        public LogSource LogSource { get; private set; }
        public DateTime Timestamp { get; private set; } // assumes UTC
        public int? TaskId { get; private set; }
        public LogLevel LogLevel { get; private set; }
        public LogMessageKind LogMessageKind { get; private set; }
        public string Message { get; private set; }
        public string Details { get; private set; }
        /// <summary>
        /// Null when none were given; otherwise a new list built from CloneTaskLogParameter
        /// results, not the caller's list.
        /// </summary>
        public List<TaskLogParameter> Parameters { get; private set; }

        private TaskLogEntry(long? id, DateTime timestamp, LogSource logSource, int? taskId, LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details, List<TaskLogParameter> parameters)
        {
            Id = id;
            LogSource = logSource;
            Timestamp = timestamp;
            TaskId = taskId;
            LogLevel = logLevel;
            LogMessageKind = logMessageKind;
            Message = message;
            Details = details;
            Parameters = parameters?.Select(p => p.CloneTaskLogParameter()).ToList();

            // The checks run after the fields are set, but a throw here means no instance is
            // returned. Only Worker entries need a positive TaskId; other sources keep whatever
            // taskId is passed.
            if (logSource == LogSource.None)
            {
                throw new TaskException($"{nameof(LogSource)} may not be {LogSource.None}!");
            }
            if (logSource == LogSource.Worker)
            {
                if (!taskId.HasValue || taskId.Value <= 0)
                {
                    throw new TaskException($"When {nameof(LogSource)} is {LogSource.Worker} the Task Id must be a greater than 0!");
                }
            }
        }

        public static TaskLogEntry CreateEntryForScheduler(LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details = null, List<TaskLogParameter> parameters = null)
        {
            return new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.Scheduler, null, logLevel, logMessageKind, message, details, parameters);
        }

        public static TaskLogEntry CreateEntryForRefreshTask(LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details = null, List<TaskLogParameter> parameters = null)
        {
            return new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.RefreshTask, null, logLevel, logMessageKind, message, details, parameters);
        }

        public static TaskLogEntry CreateEntryForFlushLogTask(LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details = null, List<TaskLogParameter> parameters = null)
        {
            return new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.LogFlushTask, null, logLevel, logMessageKind, message, details, parameters);
        }

        public static TaskLogEntry CreateEntryForWorker(int taskId, LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details = null, List<TaskLogParameter> parameters = null)
        {
            return new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.Worker, taskId, logLevel, logMessageKind, message, details, parameters);
        }

        /// <summary>
        /// Rebuilds a stored entry with its id and original timestamp; the entry has no parameters.
        /// </summary>
        public static TaskLogEntry CreateTaskLogEntry(long id, DateTime timestamp, LogSource logSource, int? taskId, LogLevel logLevel, LogMessageKind logMessageKind,
            string message, string details)
        {
            return new TaskLogEntry(id, timestamp, logSource, taskId, logLevel, logMessageKind, message, details, null);
        }

        public static TaskLogEntry CreateFromXElement(XElement entryXElement)
        {
            long? id = null;
            int? taskId = null;
            DateTime timestamp = default;
            LogLevel logLevel = LogLevel.None;
            LogMessageKind logMessageKind = LogMessageKind.None;
            string message = null;
            string details = null;

            // Source is required: a missing attribute makes .Value throw before parsing.
            // Enum.TryParse also accepts numeric text, and None parses but is then rejected by the
            // constructor.
            string logSourceAsStr = entryXElement.Attribute("Source").Value;
            var logSource = LogSource.None;
            if (Enum.TryParse<LogSource>(logSourceAsStr, out var parsedLogSource))
            {
                logSource = parsedLogSource;
            }
            else
            {
                throw new Exception($"Error deserializing '{logSourceAsStr}' as {nameof(LogSource)}");
            }

            // A missing or empty Id element leaves the id null.
            var idAsStr = entryXElement.Element("Id")?.Value;
            if (!string.IsNullOrEmpty(idAsStr))
            {
                if (long.TryParse(idAsStr, out var parsedId))
                {
                    id = parsedId;
                }
                else
                {
                    throw new Exception($"Error deserializing '{idAsStr}' as a id");
                }
            }

            // TaskId is read only for Worker entries, which matches AsXElement writing it only for
            // them.
            if (logSource == LogSource.Worker)
            {
                var taskIdAsStr = entryXElement.Element("TaskId").Value;
                if (int.TryParse(taskIdAsStr, out var parsedTaskId))
                {
                    taskId = parsedTaskId;
                }
                else
                {
                    throw new Exception($"Error deserializing '{taskIdAsStr}' as a task id");
                }
            }

            var timestampAsStr = entryXElement.Element("Timestamp").Value;
            // The format is exact, with three fraction digits, and must match what
            // ToInvariantWithMilliSeconds writes; DateTimeStyles.None yields Unspecified kind, and
            // the value is taken as UTC like Timestamp.
            if (DateTime.TryParseExact(timestampAsStr, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedTimestamp))
            {
                timestamp = parsedTimestamp;
            }
            else
            {
                throw new Exception($"Error deserializing '{timestampAsStr}' as a date time");
            }

            string logLevelName = entryXElement.Element("Level").Value;
            if (Enum.TryParse<LogLevel>(logLevelName, out var parsedLogLevel))
            {
                logLevel = parsedLogLevel;
            }
            else
            {
                throw new Exception($"Error deserializing '{logLevelName}' as {nameof(LogLevel)}");
            }

            string logMessageKindName = entryXElement.Element("MessageKind").Value;
            if (Enum.TryParse<LogMessageKind>(logMessageKindName, out var parsedLogMessageKind))
            {
                logMessageKind = parsedLogMessageKind;
            }
            else
            {
                throw new Exception($"Error deserializing '{logMessageKindName}' as {nameof(LogMessageKind)}");
            }

            // Message must exist; an empty element gives an empty string, which is also what a
            // null Message becomes after writing and reading back.
            message = entryXElement.Element("Message").Value;
            details = entryXElement.Element("Details")?.Value;

            var parametersXElement = entryXElement.Element("Parameters")?.Elements("Parameter");
            // A missing Parameters element gives null; one that is present but has no Parameter
            // children gives an empty list.
            var parameters = parametersXElement?.Select(x => new TaskLogParameter(x.Element("Name").Value, x.Element("Value").Value)).ToList();

            return new TaskLogEntry(id, timestamp, logSource, taskId, logLevel, logMessageKind, message, details, parameters);
        }

        public XElement AsXElement()
        {
            // XElement skips null content, so the optional parts are left out instead of written
            // empty. An empty Parameters list is not written, so it reads back as null.
            return new XElement("Entry",
                    new XAttribute("Source", LogSource),
                    Id != null ? new XElement("Id", Id) : null,
                    LogSource == LogSource.Worker ? new XElement("TaskId", TaskId) : null,
                    new XElement("Timestamp", Timestamp.ToInvariantWithMilliSeconds()), // assumes UTC
                    new XElement("Level", LogLevel),
                    new XElement("MessageKind", LogMessageKind),
                    new XElement("Message", Message),
                    Details != null ? new XElement("Details", Details) : null,
                    Parameters != null && Parameters.Count > 0 ?
                        new XElement("Parameters",
                            Parameters.Select(p =>
                                new XElement("Parameter",
                                    new List<XElement> {
                                        new XElement("Name", p.Name),
                                        new XElement("Value", p.Value)
                                    })))
                        : null);
        }

        public object Clone()
        {
            // Going through the constructor repeats the validation and gives the copy its own
            // parameter list.
            return new TaskLogEntry(Id, Timestamp, LogSource, TaskId, LogLevel, LogMessageKind, Message, Details, Parameters);
        }

        public TaskLogEntry CloneTaskLogEntry()
        {
            return Clone() as TaskLogEntry;
        }

        /// <summary>
        /// Compares with Accurate; only TaskComparisonException becomes false, and any other
        /// exception passes through.
        /// </summary>
        public bool IsSameTaskLogEntry(TaskLogEntry other)
        {
            try
            {
                ThrowExceptionIfNotSameTaskLogEntry(other, CompareKind.Accurate);
                return true;
            }
            catch (TaskComparisonException)
            {
                return false;
            }
        }

        public void ThrowExceptionIfNotSameTaskLogEntry(TaskLogEntry other, CompareKind compareKind)
        {
            // The first difference throws from TaskComparisonHelper; these fields are compared for
            // every kind.
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogSource, other.LogSource);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TaskId, other.TaskId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogLevel, other.LogLevel);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogMessageKind, other.LogMessageKind);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(Parameters, other.Parameters);

            // Accurate also compares id, message, details and the timestamps after RoundToSeconds
            // on both, so differences below a second are left to that rounding.
            if (compareKind == CompareKind.Accurate)
            {
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Timestamp.RoundToSeconds(DateTimeKind.Utc), other.Timestamp.RoundToSeconds(DateTimeKind.Utc));
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Message, other.Message);
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Details, other.Details);
            }
        }

        public string ToOneLineDisplay()
        {
            // The -11 and -8 widths pad source and level into left-aligned columns so messages
            // line up across lines.
            return $"{Timestamp.ToDisplayTimeOnlyWithMilliSeconds()} {LogSource,-11} {LogLevel,-8} {Message}";
        }

        /// <summary>
        /// Accepts null, which clears the id.
        /// </summary>
        public void SetId(long? id)
        {
            Id = id;
        }
    }
}
