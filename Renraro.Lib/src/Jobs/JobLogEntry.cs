/*
 * Builds, serializes and compares single log records carrying a source, level, message kind,
 * message text and an optional id, job id and details. New entries come from the per-source
 * factories or from Create, which works out the source from the numeric range of the message kind;
 * all of these stamp DateTime.UtcNow and leave Id null. Entries whose id and timestamp are already
 * known are rebuilt with CreateJobLogEntry, or parsed from the Entry element that AsXElement
 * writes. After construction only the id and timestamp can change, through SetId and SetTimestamp.
 */
using Renraro.DateTimeUtil;
using System;
using System.Xml.Linq;


namespace Renraro.Jobs
{
    public class JobLogEntry : ICloneable
    {
        public const int MessageMaxLength = 4000;

        /// <summary>
        /// Null until an id arrives through CreateJobLogEntry, an Id element in XML, or SetId.
        /// </summary>
        public long? Id { get; private set; }
        public LogSource LogSource { get; private set; }
        public DateTime Timestamp { get; private set; }
        /// <summary>
        /// Set only by the worker, download and upload factories, CreateJobLogEntry and XML parsing
        /// of Worker entries; every other factory and Create pass null.
        /// </summary>
        public int? JobId { get; private set; }
        public LogLevel LogLevel { get; private set; }
        public LogMessageKind LogMessageKind { get; private set; }
        public string Message { get; private set; }
        public string Details { get; private set; }

        /// <summary>
        /// Private, so every entry is built through a factory; no argument is checked here.
        /// </summary>
        private JobLogEntry(long? id, DateTime timestamp, LogSource logSource, int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            Id = id;
            LogSource = logSource;
            Timestamp = timestamp;
            JobId = jobId;
            LogLevel = logLevel;
            LogMessageKind = logMessageKind;
            Message = message;
            Details = details;
        }

        /// <summary>
        /// Enforces that Worker entries carry a positive job id: a JobId of null or 0 throws, 7
        /// passes, and other sources are not checked.
        /// </summary>
        private void validate()
        {
            if (LogSource == LogSource.Worker)
            {
                if (JobId == null || JobId <= 0)
                {
                    throw new Exception($"When {nameof(LogSource)} is {LogSource.Worker} the Job Id must be a greater than 0!");
                }
            }
        }

        /// <summary>
        /// The source-specific factories differ only in the LogSource they stamp and whether they
        /// take a jobId; the kind is stored as given and is not checked against the source's range.
        /// </summary>
        public static JobLogEntry CreateEntryForMainTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.Main,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        public static JobLogEntry CreateEntryForMaintenanceTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.Maintenance,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        /// <summary>
        /// jobId is stored exactly as passed, including null or 0.
        /// </summary>
        public static JobLogEntry CreateEntryForWorkerTask(int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.Worker,
                jobId: jobId,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }
        public static JobLogEntry CreateEntryForBinaryManager(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.BinaryManager,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        public static JobLogEntry CreateEntryForDownloadTask(int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.Download,
                jobId: jobId,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }
        public static JobLogEntry CreateEntryForUploadTask(int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.Upload,
                jobId: jobId,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }
        public static JobLogEntry CreateEntryForClientMaintenace(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.ClientMaintenance,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        public static JobLogEntry CreateEntryForBinaryMigration(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: LogSource.BinaryMigration,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        /// <summary>
        /// The source follows from the kind through getLogSource, while jobId is always null, so a
        /// kind in the Worker range yields a Worker entry with no job id.
        /// </summary>
        internal static JobLogEntry Create(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null)
        {
            var logSource = getLogSource(logMessageKind);

            var result = new JobLogEntry(
                id: null,
                timestamp: DateTime.UtcNow,
                logSource: logSource,
                jobId: null,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        /// <summary>
        /// Maps the kind's integer value by half-open ranges checked in order: 100–199 Main,
        /// 200–249 Maintenance, 300–399 Worker, 1000–1099 BinaryManager, 1100–1199 Download,
        /// 1200–1299 Upload, 1300–1329 ClientMaintenance. Example: 1250 gives Upload, while 250
        /// falls in the gap before 300.
        /// </summary>
        internal static LogSource getLogSource(LogMessageKind logMessageKind)
        {
            if ((int)logMessageKind >= 100 && (int)logMessageKind < 200)
            {
                return LogSource.Main;
            }

            if ((int)logMessageKind >= 200 && (int)logMessageKind < 250)
            {
                return LogSource.Maintenance;
            }

            if ((int)logMessageKind >= 300 && (int)logMessageKind < 400)
            {
                return LogSource.Worker;
            }

            if ((int)logMessageKind >= 1000 && (int)logMessageKind < 1100)
            {
                return LogSource.BinaryManager;
            }

            if ((int)logMessageKind >= 1100 && (int)logMessageKind < 1200)
            {
                return LogSource.Download;
            }

            if ((int)logMessageKind >= 1200 && (int)logMessageKind < 1300)
            {
                return LogSource.Upload;
            }

            if ((int)logMessageKind >= 1300 && (int)logMessageKind < 1330)
            {
                return LogSource.ClientMaintenance;
            }

            // Matched by exact value and tested after every range, so this branch is reached only
            // if that value lies outside all the ranges above.
            if (logMessageKind == LogMessageKind.BinaryMigration_Entry)
            {
                return LogSource.BinaryMigration;
            }

            // Any kind outside the ranges and not BinaryMigration_Entry, 0 included, gives None.
            return LogSource.None;
        }

        /// <summary>
        /// Takes every field, id and timestamp included, as given, to rebuild an entry whose values
        /// already exist.
        /// </summary>
        public static JobLogEntry CreateJobLogEntry(long id, DateTime timestamp, LogSource logSource, int? jobId, LogLevel logLevel, LogMessageKind logMessageKind, string message, string details)
        {
            var result = new JobLogEntry(
                id: id,
                timestamp: timestamp,
                logSource: logSource,
                jobId: jobId,
                logLevel: logLevel,
                logMessageKind: logMessageKind,
                message: message,
                details: details
                );

            return result;
        }

        /// <summary>
        /// Parses an Entry element in the layout AsXElement writes. Missing required parts or
        /// unparsable text throw, and Enum.TryParse here is case-sensitive and also accepts numeric
        /// text.
        /// </summary>
        public static JobLogEntry CreateFromXElement(XElement entryXElement)
        {
            long? id = null;
            string sourceString = entryXElement.Attribute("Source").Value;
            LogSource source = LogSource.None;
            int? jobId = null;
            LogLevel level;
            DateTime timestamp;
            string message;
            string details;
            LogMessageKind messageKind;

            if (Enum.TryParse<LogSource>(sourceString, out LogSource logSourceLocal))
            {
                source = logSourceLocal;
            }
            else
            {
                throw new Exception($"Error deserializing '{sourceString}' as {nameof(LogSource)}");
            }

            // Id is optional: a missing or empty Id element leaves id null, but text that is not a
            // long throws.
            string idString = entryXElement.Element("Id")?.Value;
            if (!string.IsNullOrEmpty(idString))
            {
                if (long.TryParse(idString, out long resultLocal))
                {
                    id = resultLocal;
                }
                else
                {
                    throw new Exception($"Error deserializing '{idString}' as a id");
                }
            }

            // JobId is read, and required, only for Worker entries, matching AsXElement, which
            // writes it only for that source; elsewhere it stays null. A Worker entry with a null
            // JobId is written as an empty JobId element, which fails the parse and throws.
            if (source == LogSource.Worker)
            {
                string jobIdString = entryXElement.Element("JobId").Value;
                if (int.TryParse(jobIdString, out int jobIdLocal))
                {
                    jobId = jobIdLocal;
                }
                else
                {
                    throw new Exception($"Error deserializing '{jobIdString}' as a job id");
                }
            }

            string timestampString = entryXElement.Element("Timestamp").Value;
            // Needs exactly three fraction digits in the invariant culture. With
            // DateTimeStyles.None the result has DateTimeKind.Unspecified and no sub-millisecond
            // ticks, and DateTime equality compares ticks, so an entry stamped with
            // DateTime.UtcNow and its parsed copy differ in Timestamp whenever the original had
            // sub-millisecond ticks.
            if (DateTime.TryParseExact(
                timestampString,
                "yyyy-MM-dd HH:mm:ss.fff",
                System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None,
                out DateTime timestampResult))
            {
                timestamp = timestampResult;
            }
            else
            {
                throw new Exception($"Error deserializing '{timestampString}' as a date time");
            }

            string levelString = entryXElement.Element("Level").Value;
            if (Enum.TryParse<LogLevel>(levelString, out LogLevel logLevelLocal))
            {
                level = logLevelLocal;
            }
            else
            {
                throw new Exception($"Error deserializing '{levelString}' as {nameof(LogLevel)}");
            }

            string messageKindString = entryXElement.Element("MessageKind").Value;
            if (Enum.TryParse<LogMessageKind>(messageKindString, out LogMessageKind logMessageKindLocal))
            {
                messageKind = logMessageKindLocal;
            }
            else
            {
                throw new Exception($"Error deserializing '{messageKindString}' as {nameof(LogMessageKind)}");
            }

            // Message is required; Details stays null when its element is absent.
            message = entryXElement.Element("Message").Value;

            details = entryXElement.Element("Details")?.Value;

            var result = new JobLogEntry(
                id: id,
                timestamp: timestamp,
                logSource: source,
                jobId: jobId,
                logLevel: level,
                logMessageKind: messageKind,
                message: message,
                details: details
                );

            return result;

        }

        /// <summary>
        /// XElement drops null content, so the Id, JobId and Details elements appear only when
        /// their conditions hold. A null Message becomes an empty Message element and is read back
        /// as an empty string, not null. The timestamp text must match the exact pattern
        /// CreateFromXElement expects.
        /// </summary>
        public XElement AsXElement()
        {
            var result = new XElement("Entry",
                new XAttribute("Source", LogSource),
                Id != null ? new XElement("Id", Id) : null,
                LogSource == LogSource.Worker ? new XElement("JobId", JobId) : null,

                new XElement("Timestamp", Timestamp.ToInvariantWithMilliSeconds()),
                new XElement("Level", LogLevel),
                new XElement("MessageKind", LogMessageKind),
                new XElement("Message", Message),
                Details != null ? new XElement("Details", Details) : null
                );
            return result;
        }

        /// <summary>
        /// Copies all eight values, so SetId or SetTimestamp on the copy leaves the original
        /// unchanged.
        /// </summary>
        public object Clone()
        {
            var result = new JobLogEntry(Id, Timestamp, LogSource, JobId, LogLevel, LogMessageKind, Message, Details);

            return result;
        }

        public JobLogEntry CloneJobLogEntry()
        {
            var obj = Clone();

            var result = obj as JobLogEntry;

            return result;
        }


        /// <summary>
        /// Passes each of the eight pairs to CompareHelper.ThrowIfValuesAreNotEqual in the order
        /// listed, labelled with the property name.
        /// </summary>
        public void ThrowExceptionIfNotSame(JobLogEntry other)
        {
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(LogSource), LogSource, other.LogSource);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(JobId), JobId, other.JobId);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(LogLevel), LogLevel, other.LogLevel);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(LogMessageKind), LogMessageKind, other.LogMessageKind);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Id), Id, other.Id);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Timestamp), Timestamp, other.Timestamp);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Message), Message, other.Message);
            CompareHelper.ThrowIfValuesAreNotEqual(nameof(Details), Details, other.Details);
        }

        /// <summary>
        /// Only a CompareException becomes false; any other exception propagates.
        /// </summary>
        public bool IsSameJobLogEntry(JobLogEntry other)
        {
            try
            {
                ThrowExceptionIfNotSame(other);
                return true;
            }
            catch (CompareException)
            {
                return false;
            }
        }

        /// <summary>
        /// Time of day with milliseconds, then LogSource padded left-aligned to 11 characters and
        /// LogLevel to 8, then the message; Id, JobId and Details are left out. Padding never cuts:
        /// Main gets seven trailing spaces, but ClientMaintenance (17 characters) widens its line.
        /// </summary>
        public string ToOneLineDisplay()
        {
            var result = $"{Timestamp.ToDisplayTimeOnlyWithMilliSeconds()} {LogSource,-11} {LogLevel,-8} {Message}";

            return result;
        }

        public override string ToString()
        {
            return ToOneLineDisplay();
        }

        /// <summary>
        /// Accepts any value, null included; along with SetTimestamp, these are the only changes
        /// possible after construction.
        /// </summary>
        public void SetId(long? id)
        {
            Id = id;
        }
        public void SetTimestamp(DateTime timestamp)
        {
            Timestamp = timestamp;
        }
    }
}
