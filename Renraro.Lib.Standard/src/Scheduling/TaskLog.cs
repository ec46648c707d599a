/*
 * Models one scheduler log record and its named string parameters, built either by factories that
 * stamp the current UTC time or by rebuilding from stored values or an XML element. Every path
 * goes through one private constructor, which copies the parameter list and rejects a source of
 * None or a worker entry without a positive task id. AsXElement and CreateFromXElement form a
 * pair: optional parts are left out on write and come back as null on read. The comparison method
 * throws TaskComparisonException at the first mismatch, and the bool form turns that into false.
 */
using Renraro.DateTimeUtil;
using System.Linq;

namespace Renraro.Scheduling
{
    public class TaskLogEntry : System.ICloneable
    {
        public const int MessageMaxLength = 4000;

        /// <summary>
        /// Null until the entry gets one through CreateTaskLogEntry, CreateFromXElement with an Id
        /// element, or SetId; the For-factories always leave it null.
        /// </summary>
        public System.Nullable<long> Id { get; private set; }
        public LogSource LogSource { get; private set; }
        public System.DateTime Timestamp { get; private set; }
        public System.Nullable<int> TaskId { get; private set; }
        public LogLevel LogLevel { get; private set; }
        public LogMessageKind LogMessageKind { get; private set; }
        public string Message { get; private set; }
        public string Details { get; private set; }
        /// <summary>
        /// Null when no parameters were given, since the constructor keeps null as null; an empty
        /// list passed in stays an empty list.
        /// </summary>
        public System.Collections.Generic.List<TaskLogParameter> Parameters { get; private set; }
        /// <summary>
        /// Single point that every factory, Clone and CreateFromXElement pass through, so the
        /// source and task-id rules below apply to all of them.
        /// </summary>
        private TaskLogEntry(System.Nullable<long> id, System.DateTime timestamp, LogSource logSource, System.Nullable<int> taskId, LogLevel logLevel, LogMessageKind logMessageKind,
                             string message, string details, System.Collections.Generic.List<TaskLogParameter> parameters)
        {
            this.Id = id;
            this.LogSource = logSource;
            this.Timestamp = timestamp;
            this.TaskId = taskId;
            this.LogLevel = logLevel;
            this.LogMessageKind = logMessageKind;
            this.Message = message;
            this.Details = details;
            // Each parameter is cloned into a new list, so later changes to the caller's list, or
            // to the list of the entry being cloned, do not show in this entry.
            this.Parameters = parameters != null ? parameters.Select(p => p.CloneTaskLogParameter()).ToList() : null;

            if(logSource == LogSource.None)
            {
                throw new TaskException($"{nameof(LogSource)} may not be {LogSource.None}!");
            }

            // Only worker entries need a task id; for other sources any value, including null,
            // passes. Example: CreateEntryForWorker(0, ...) reaches this check with 0 and throws
            // TaskException.
            if(logSource == LogSource.Worker)
            {
                if(taskId == null || taskId.Value <= 0)
                {
                    throw new TaskException($"When {nameof(LogSource)} is {LogSource.Worker} the Task Id must be a greater than 0!");
                }
            }
        }

        /// <summary>
        /// The three non-worker factories differ only in the LogSource they pass; each leaves Id
        /// and TaskId null and takes the timestamp from TaskHelper.GetUtcNow at the moment of the
        /// call.
        /// </summary>
        public static TaskLogEntry CreateEntryForScheduler(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, System.Collections.Generic.List<TaskLogParameter> parameters = null)
        {
            TaskLogEntry entry = new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.Scheduler, null, logLevel, logMessageKind, message, details, parameters);
            return entry;
        }

        public static TaskLogEntry CreateEntryForRefreshTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, System.Collections.Generic.List<TaskLogParameter> parameters = null)
        {
            TaskLogEntry entry = new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.RefreshTask, null, logLevel, logMessageKind, message, details, parameters);
            return entry;
        }

        public static TaskLogEntry CreateEntryForFlushLogTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, System.Collections.Generic.List<TaskLogParameter> parameters = null)
        {
            TaskLogEntry entry = new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.LogFlushTask, null, logLevel, logMessageKind, message, details, parameters);
            return entry;
        }

        /// <summary>
        /// taskId must be above 0, or the constructor throws TaskException.
        /// </summary>
        public static TaskLogEntry CreateEntryForWorker(int taskId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, System.Collections.Generic.List<TaskLogParameter> parameters = null)
        {
            TaskLogEntry entry = new TaskLogEntry(null, TaskHelper.GetUtcNow(), LogSource.Worker, taskId, logLevel, logMessageKind, message, details, parameters);
            return entry;
        }

        /// <summary>
        /// Rebuilds an entry from stored values with a known id; parameters are not taken and stay
        /// null, and a Worker source still needs a positive taskId.
        /// </summary>
        public static TaskLogEntry CreateTaskLogEntry(long id, System.DateTime timestamp, LogSource logSource, System.Nullable<int> taskId, LogLevel logLevel, LogMessageKind logMessageKind,
                                                      string message, string details)
        {
            TaskLogEntry entry = new TaskLogEntry(id, timestamp, logSource, taskId, logLevel, logMessageKind, message, details, null);
            return entry;
        }

        /// <summary>
        /// Reverses AsXElement. The Source attribute and the Timestamp, Level, MessageKind and
        /// Message elements must be present, while Id, Details and Parameters are optional. Text
        /// that fails to parse throws System.Exception naming that text; rule breaks found later in
        /// the constructor throw TaskException instead.
        /// </summary>
        public static TaskLogEntry CreateFromXElement(System.Xml.Linq.XElement entryXElement)
        {
            System.Nullable<long> id = null;
            LogSource logSource = LogSource.None;
            System.Nullable<int> taskId = null;
            LogLevel logLevel = LogLevel.None;
            System.DateTime timestamp;
            string message = null;
            string details = null;
            LogMessageKind logMessageKind = LogMessageKind.None;

            string logSourceStr = entryXElement.Attribute("Source").Value;
            // Enum.TryParse accepts the names AsXElement writes and also numeric strings; a Source
            // of None parses here but is then refused by the constructor.
            if(System.Enum.TryParse(logSourceStr, out LogSource result))
            {
                logSource = result;
            }
            else
            {
                throw new System.Exception($"Error deserializing '{logSourceStr}' as {nameof(LogSource)}");
            }

            // A missing Id element and an empty one both give a null id; only non-empty text that
            // is not a long throws.
            string idStr = entryXElement.Element("Id")?.Value;
            if(!string.IsNullOrEmpty(idStr))
            {
                if (long.TryParse(idStr, out long idValue))
                {
                    id = idValue;
                }
                else
                {
                    throw new System.Exception($"Error deserializing '{idStr}' as a id");
                }
            }

            // TaskId is read only for worker entries, matching AsXElement writing it only for
            // them; for other sources any TaskId element is ignored and taskId stays null.
            if(logSource == LogSource.Worker)
            {
                string taskIdStr = entryXElement.Element("TaskId").Value;
                if(int.TryParse(taskIdStr, out int @int))
                {
                    taskId = @int;
                }
                else
                {
                    throw new System.Exception($"Error deserializing '{taskIdStr}' as a task id");
                }
            }

            string timestampStr = entryXElement.Element("Timestamp").Value;
            // The text must match the pattern exactly, with three millisecond digits and invariant
            // culture; with DateTimeStyles.None the parsed value has DateTimeKind.Unspecified,
            // although the factories stamp UTC.
            if(System.DateTime.TryParseExact(timestampStr, "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime timestampValue))
            {
                timestamp = timestampValue;
            }
            else
            {
                throw new System.Exception($"Error deserializing '{timestampStr}' as a date time");
            }

            string logLevelStr = entryXElement.Element("Level").Value;
            if(System.Enum.TryParse(logLevelStr, out LogLevel resultLogLevel))
            {
                logLevel = resultLogLevel;
            }
            else
            {
                throw new System.Exception($"Error deserializing '{logLevelStr}' as {nameof(LogLevel)}");
            }

            string logMessageKindStr = entryXElement.Element("MessageKind").Value;
            if (System.Enum.TryParse(logMessageKindStr, out LogMessageKind resultLogMessageKind))
            {
                logMessageKind = resultLogMessageKind;
            }
            else
            {
                throw new System.Exception($"Error deserializing '{logMessageKindStr}' as {nameof(LogMessageKind)}");
            }

            message = entryXElement.Element("Message").Value;

            details = entryXElement.Element("Details")?.Value;

            // A missing Parameters element gives a null list, while one with no Parameter children
            // gives an empty list; each Parameter needs both Name and Value children.
            var parametersXElements = entryXElement.Element("Parameters")?.Elements("Parameter");
            var parameters = parametersXElements?.Select(
                             x => new TaskLogParameter(x.Element("Name").Value, x.Element("Value").Value)).ToList();

            TaskLogEntry entry = new TaskLogEntry(id, timestamp, logSource, taskId, logLevel, logMessageKind, message, details, parameters);
            return entry;
        }

        /// <summary>
        /// Optional parts are passed as null, which XElement ignores, so Id, TaskId, Details and
        /// Parameters appear only when set, and TaskId only for worker entries. An empty parameter
        /// list is written as no element at all, so reading it back yields null rather than an
        /// empty list.
        /// </summary>
        public System.Xml.Linq.XElement AsXElement()
        {
            // The Timestamp text must match the exact pattern CreateFromXElement parses, or the
            // element cannot be read back.
            System.Xml.Linq.XElement element = new System.Xml.Linq.XElement("Entry",
                                                        new System.Xml.Linq.XAttribute("Source", LogSource),
                                                        Id != null ? new System.Xml.Linq.XElement("Id", Id) : null,
                                                        LogSource == LogSource.Worker ? new System.Xml.Linq.XElement("TaskId", TaskId) : null,
                                                        new System.Xml.Linq.XElement("Timestamp", this.Timestamp.ToInvariantWithMilliSeconds()),
                                                        new System.Xml.Linq.XElement("Level", LogLevel),
                                                        new System.Xml.Linq.XElement("MessageKind", LogMessageKind),
                                                        new System.Xml.Linq.XElement("Message", Message),
                                                        Details != null ? new System.Xml.Linq.XElement("Details", Details) : null,
                                                        (Parameters != null && Parameters.Count > 0) ? new System.Xml.Linq.XElement("Parameters",
                                                                                                      Parameters.Select(p => new System.Xml.Linq.XElement("Parameter",
                                                                                                                      new System.Collections.Generic.List<System.Xml.Linq.XElement>() {
                                                                                                                        new System.Xml.Linq.XElement("Name", p.Name),
                                                                                                                        new System.Xml.Linq.XElement("Value", p.Value) })))
                                                                                                                                                                               : null);
            return element;
        }

        /// <summary>
        /// The copy goes through the constructor, so the parameter list is rebuilt from clones and
        /// the source and task-id checks run again.
        /// </summary>
        public object Clone()
        {
            TaskLogEntry entry = new TaskLogEntry(Id, Timestamp, LogSource, TaskId, LogLevel, LogMessageKind, Message, Details, Parameters);
            return entry;
        }
        public TaskLogEntry CloneTaskLogEntry() => Clone() as TaskLogEntry;

        /// <summary>
        /// Uses the Accurate comparison; only TaskComparisonException becomes false, any other
        /// exception still propagates.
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
        /// <summary>
        /// Checks run in order and stop at the first mismatch. Source, task id, level, kind and
        /// parameters are always compared; Accurate adds id, timestamp, message and details, so
        /// with any other CompareKind two entries that differ only in those four still match.
        /// </summary>
        public void ThrowExceptionIfNotSameTaskLogEntry(TaskLogEntry other, CompareKind compareKind)
        {
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogSource, other.LogSource);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(TaskId, other.TaskId);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogLevel, other.LogLevel);
            TaskComparisonHelper.ThrowIfValuesAreNotEqual(LogMessageKind, other.LogMessageKind);
            TaskComparisonHelper.ThrowIfIEnumerablesNotEqual(Parameters, other.Parameters);

            if (compareKind == CompareKind.Accurate)
            {
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Id, other.Id);
                // Both timestamps pass through RoundToSeconds as UTC before comparing, so
                // differences that this rounding removes do not count.
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(this.Timestamp.RoundToSeconds(System.DateTimeKind.Utc), other.Timestamp.RoundToSeconds(System.DateTimeKind.Utc));
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Message, other.Message);
                TaskComparisonHelper.ThrowIfValuesAreNotEqual(Details, other.Details);
            }
        }

        public string ToOneLineDisplay()
        {
            // Source is left-aligned in 11 characters and level in 8 so lines form columns; longer
            // values are not cut but push the message to the right.
            string logEntryAsOneLineString = $"{Timestamp.ToDisplayTimeOnlyWithMilliSeconds()} {LogSource,-11} {LogLevel,-8} {Message}";
            return logEntryAsOneLineString;
        }

        /// <summary>
        /// Overwrites Id without checks; null is allowed.
        /// </summary>
        public void SetId(long? id)
        {
            this.Id = id;
        }
    }

    /// <summary>
    /// Pairs a name with a value; both fields are readonly, so an instance never changes after
    /// construction.
    /// </summary>
    public class TaskLogParameter : System.ICloneable, System.IEquatable<TaskLogParameter>
    {
        public readonly string Name;
        public readonly string Value;
        public TaskLogParameter(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

        public object Clone()
        {
            TaskLogParameter instance = new TaskLogParameter(this.Name, this.Value);
            return instance;
        }

        public TaskLogParameter CloneTaskLogParameter()
        {
            TaskLogParameter instance = Clone() as TaskLogParameter;
            return instance;
        }

        public override string ToString()
        {
            return $"Name: '{Name}' Value: '{Value}'";
        }

        /// <summary>
        /// Null and objects of other types give false; otherwise the typed overload decides.
        /// </summary>
        public override bool Equals(object other)
        {
            if(!(other is TaskLogParameter))
            {
                return false;
            }

            return Equals(other as TaskLogParameter);
        }

        public bool Equals(TaskLogParameter other)
        {
            // Both strings are compared ordinally with ==, so two null names or two null values
            // count as equal.
            return this.Name == other.Name && this.Value == other.Value;
        }

        public override int GetHashCode()
        {
            // Combines the two string hashes as (17 * 31 + hash(Name)) * 31 + hash(Value), that is
            // (527 + hash(Name)) * 31 + hash(Value); unchecked lets the arithmetic wrap on
            // overflow instead of throwing. Equal Name and Value give equal hashes, matching
            // Equals.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + Name.GetHashCode();
                hash = hash * 31 + Value.GetHashCode();
                return hash;
            }
        }
    }
}
