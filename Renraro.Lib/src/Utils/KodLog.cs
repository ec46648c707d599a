using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Renraro.Utils
{
    /// <summary>
    /// Allows logging to file or debug output with timestamps and duration
    /// </summary>
    public static class KodLog
    {
        #region private fields

        /// <summary>
        /// Created lazily by the first message and never reset, so message intervals are measured
        /// from that first message.
        /// </summary>
        private static Stopwatch _localTimer;
        private static DataTable _logDataTable;

        /// <summary>
        /// Elapsed reading of _localTimer at the previous message. The next interval is the current
        /// reading minus this value.
        /// </summary>
        private static TimeSpan _elapsedSinceStartPrevious = TimeSpan.Zero;

        /// <summary>
        /// The default file lives in the temp folder. Messages go there only once LogToFile is set.
        /// </summary>
        private static string _logFileName = Path.Combine(Path.GetTempPath(), "kod_log.txt");

        private static Dictionary<string, Stopwatch> _customTimers = new Dictionary<string, Stopwatch>();
        /// <summary>
        /// Incremented before use, so the first message ID is 1. The increment is not synchronized
        /// between threads.
        /// </summary>
        private static long _lastId = 0;

        #endregion

        #region public fields

        /// <summary>Enable to produce log messages</summary>
        public static bool LogIsEnabled = false;
        
        /// <summary>Enable log messages to be saved as file</summary>
        public static bool LogToFile = false;
        
        /// <summary>Enable log messages to be posted in debug output window (if debugger is attached to current process)</summary>
        public static bool LogToDebugOutput = true;

        /// <summary>Enable log messages addition to DataTable (to use with making data grid from logs)</summary>
        public static bool LogToDataTable = false;

        private static bool _useUtcTimestamp = false;

        /// <summary>Use to log timestamp in UTC or local time</summary>
        public static bool UseUtcTimestamp
        {
            get { return _useUtcTimestamp; }
            set
            {
                if (_useUtcTimestamp != value)
                {
                    // The switch is announced only after something has been logged. The warning
                    // goes out before the flag changes, so its own timestamp still uses the old
                    // kind.
                    if (LastMessage != null)
                    {
                        if (_useUtcTimestamp)
                        {
                            LogWarning("Log timestamp type changed from UTC to Local");
                        }
                        else
                        {
                            LogWarning("Log timestamp type changed from Local to UTC");
                        }
                    }

                    _useUtcTimestamp = value;
                }
            }
        }

        /// <summary>Format of timestamp of message</summary>
        public static string LogMessageTimestampFormat = "yyyy'-'MM'-'dd' 'HH':'mm':'ss'.'fff";

        /// <summary>Format of time interval</summary>
        public static ElapsedTimeFormat TimeIntervalFormat = ElapsedTimeFormat.UserFriendly;

        /// <summary>Add timestamp to message</summary>
        public static bool AddTimestamp = true;

        /// <summary>For debugging only: save last message</summary>
        public static Message LastMessage;

        /// <summary>For debugging only: add log type to message</summary>
        public static bool AddLogType = true;

        /// <summary>Add time interval between current and previous messages</summary>
        public static bool AddMessageTimeInterval = false;

        /// <summary>For debugging only: save last exception</summary>
        public static Exception LastException;

        #endregion

        #region public methods

        /// <summary>Set/update log file name</summary>
        /// <param name="logFileNameInclPath">Full file name incl. path</param>
        /// <param name="prependWithCurrentDate">Preappend input log file name with current date and time</param>
        /// <param name="autoEnableFileLogging">Automatically enable file logging after updating log file name? Default is true</param>
        public static void UpdateLogFileName(string logFileNameInclPath, bool prependWithCurrentDate = true, bool autoEnableFileLogging = true)
        {
            try
            {
                // A null or malformed path throws here and ends in LastException, leaving the
                // previous file name in place.
                var newFile = new FileInfo(logFileNameInclPath);
                if (newFile == null || string.IsNullOrEmpty(newFile.Name))
                {
                    throw new Exception("Invalid log file name");
                }

                var nowTimestamp = getCurrentDate();
                // The prefix follows UseUtcTimestamp. For example, 2:05:09 PM on 3 March 2024
                // gives "20240303_14_05_09_kod_log.txt" for "kod_log.txt".
                var timestampStr = nowTimestamp.ToString("yyyyMMdd_HH_mm_ss", CultureInfo.InvariantCulture);
                var newFileName  = prependWithCurrentDate ? timestampStr + "_" + newFile.Name : newFile.Name;

                _logFileName = Path.Combine(newFile.DirectoryName, newFileName);
                if (autoEnableFileLogging)
                {
                    LogToFile = true;
                }
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in UpdateLogFileName", ex);
            }
        }

        /// <summary>Start or restart the custom timer identified by the given key</summary>
        public static void StartRestartCustomTimer(string timerId)
        {
            try
            {
                if (_customTimers == null)
                {
                    _customTimers = new Dictionary<string, Stopwatch>();
                }

                if (_customTimers.ContainsKey(timerId))
                {
                    // A key can map to null only if a null was stored directly, and it then gets a
                    // fresh running stopwatch.
                    if (_customTimers[timerId] == null)
                    {
                        _customTimers[timerId] = new Stopwatch();
                        _customTimers[timerId].Start();
                    }
                    else
                    {
                        // Restart zeroes the elapsed time and keeps the stopwatch running, so
                        // later intervals count from this call.
                        _customTimers[timerId].Restart();
                    }
                }
                else
                {
                    Stopwatch newTimer = new Stopwatch();
                    newTimer.Start();
                    _customTimers.Add(timerId, newTimer);
                }
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in StartRestartCustomTimer", ex);
            }
        }

        /// <summary>Clears all custom timers</summary>
        public static void ClearAllCustomTimers()
        {
            try
            {
                // Running stopwatches are dropped. Messages that still name a cleared key lose
                // their timer part, because its interval becomes zero.
                _customTimers = new Dictionary<string, Stopwatch>();
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in ClearAllCustomTimers", ex);
            }
        }

        /// <summary>Log as info message</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogInfo(string msg, string timerId = null, int indentation = 0, bool skipTimestamp = false,
                                   bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            Log(msg, Message.LogType.Info, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
        }

        /// <summary>Log as warning message</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogWarning(string msg, string timerId = null, int indentation = 0, bool skipTimestamp = false, 
                                      bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            Log(msg, Message.LogType.Warning, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
        }

        /// <summary>Log as error message</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogError(string msg, string timerId = null, int indentation = 0, bool skipTimestamp = false,
                                    bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            Log(msg, Message.LogType.Error, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
        }

        /// <summary>Log as debug message</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogDebug(string msg, string timerId = null, int indentation = 0, bool skipTimestamp = false,
                                    bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            Log(msg, Message.LogType.Debug, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
        }

        /// <summary>Log as message</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void Log(string msg, Message.LogType logType = Message.LogType.Info, string timerId = null,
                               int indentation = 0, bool skipTimestamp = false, bool skipLogType = false,
                               bool skipMessageTimeInterval = false)
        {
            // Returns before any ID is issued or the interval clock is read when nothing would
            // receive the message.
            if (!LogIsEnabled || (!LogToDebugOutput && !LogToFile && !LogToDataTable))
                return;

            try
            {
                logMessage(msg, logType, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
            }
            catch (Exception ex)
            {
                // No error is ever rethrown to the caller. The cause is kept only in
                // LastException, under this text for every log type.
                LastException = new Exception("Error in LogInfo", ex);
            }
        }

        /// <summary>Log the message to debug output</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogMessageToDebugOutput(string msg, Message.LogType logType = Message.LogType.Info,
                                                   string timerId = null, int indentation = 0, bool skipTimestamp = false, 
                                                   bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            if (!LogIsEnabled || !LogToDebugOutput)
                return;

            try
            {
                // Building a message advances the shared ID and the since-last-message clock even
                // though only one target receives it. Later intervals are measured from this
                // message.
                Message logMsg = getLogMessage(msg, logType, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
                logMessageToDebugOutput(logMsg);
                saveLastMessage(logMsg);
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in LogMessageToDebugOutput", ex);
            }
        }

        /// <summary>Log the message to file</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogMessageToFile(string msg, Message.LogType logType = Message.LogType.Info,
                                            string timerId = null, int indentation = 0, bool skipTimestamp = false, 
                                            bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            if (!LogIsEnabled || !LogToFile)
                return;

            try
            {
                Message logMsg = getLogMessage(msg, logType, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
                logMessageToFile(logMsg);
                saveLastMessage(logMsg);
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in LogMessageToFile", ex);
            }
        }

        /// <summary>Log the message to datatable</summary> 
        /// <param name="msg">Message to log</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="timerId">If message is bound to a custom timer - add the timer message unit key to the message in order to show the timer interval. Interval is from timer start to last message logged with this key. Only one key can be associated with a message at any given moment.</param>
        /// <param name="indentation">Indentation level (zero or larger)</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        public static void LogMessageToDataTable(string msg, Message.LogType logType = Message.LogType.Info,
                                                 string timerId = null, int indentation = 0, bool skipTimestamp = false,
                                                 bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            if (!LogIsEnabled || !LogToDataTable)
                return;

            try
            {
                Message logMsg = getLogMessage(msg, logType, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);
                logMessageToDataTable(logMsg);
                saveLastMessage(logMsg);
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in LogMessageToFile", ex);
            }
        }
        
        /// <summary>Log separator line for debugging purposes. Separator may have title or not. Additional text can be added but may disrupt timestamps alignment if they are added in the middle of the separator</summary> 
        /// <param name="title">Separator title</param>
        /// <param name="logType">Log type (if message type should be shown)</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        public static void LogSeparator(string title = null, Message.LogType logType = Message.LogType.Info,
                                        bool skipTimestamp = false, bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            if (!LogIsEnabled)
                return;

            try
            {
                // The title is padded with spaces only when present, so an empty title gives a
                // plain run of dashes.
                title = string.IsNullOrEmpty(title) ? "" : $" {title} ";
                string separator = $"-----------------------------------{title}-----------------------------------";
                // Goes through every enabled target. When no target is enabled, logMessage returns
                // null and LastMessage becomes null.
                Message logMsg = logMessage(separator, logType, null, 0, skipTimestamp, skipLogType, skipMessageTimeInterval);
                saveLastMessage(logMsg);
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in LogSeparator", ex);
            }
        }

        /// <summary>Log all logging settings / properties</summary>
        /// <param name="logType">Log type of the message logging the properties</param>
        /// <param name="skipTimestamp">This message skips timestamp even if global flag is on</param>
        /// <param name="skipLogType">This message skips log type even if global flag is on</param>
        /// <param name="skipMessageTimeInterval">This message skips time interval even if global flag is on</param>
        public static void LogLoggerProperties(Message.LogType logType = Message.LogType.Info, bool skipTimestamp = false, 
                                               bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            if (!LogIsEnabled)
                return;

            try
            {
                var mediaDetails = new List<string>();
                if (LogToFile)
                {
                    mediaDetails.Add("File");
                }

                if (LogToDebugOutput)
                {
                    mediaDetails.Add("DebugOutput");
                }

                if (LogToDataTable)
                {
                    mediaDetails.Add("DataTable");
                }

                var fields = new List<string>();
                if (AddTimestamp)
                {
                    fields.Add("Timestamp");
                }
                if (AddLogType)
                {
                    fields.Add("LogType");
                }
                if (AddMessageTimeInterval)
                {
                    fields.Add("MsgTimeInterval");
                }

                List<string> allDetailsStrings = new List<string>
                                                 {
                                                     "LogTo: " + string.Join("|", mediaDetails), 
                                                     "TimestampType: " + (UseUtcTimestamp ? "UTC" : "Local"),
                                                     "TimestampFormat: " + LogMessageTimestampFormat,
                                                     $"{ nameof(TimeIntervalFormat) }: {TimeIntervalFormat}",
                                                     "LogMsgContent: " + string.Join("|", fields)
                                                 };
                string logString = $"{string.Join(", ", allDetailsStrings)}";
                // Qualified with the class name because the local variable logMessage hides the
                // method of the same name.
                var logMessage = KodLog.logMessage(logString, logType, null, 0, skipTimestamp, skipLogType, skipMessageTimeInterval);
                KodLog.saveLastMessage(logMessage);
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in LogLoggerProperties", ex);
            }
        }

        /// <summary>Create copy of DataTable with logging contents</summary>
        /// <returns>Copy of datatable or null if error occurs (if log data table is empty and logging to data table is enabled - returns DataTable with headers, but without rows)</returns>
        public static DataTable GetLogDataTable()
        {
            try
            {
                // Returns a detached copy, so a grid bound to it does not change as new rows
                // arrive. Returns null until the first row has been logged to the table.
                return _logDataTable?.Copy();
            }
            catch (Exception ex)
            {
                LastException = new Exception("Error in GetLogDataTable", ex);
                return null;
            }
        }
        #endregion

        #region private methods

        private static Message getLogMessage(string msg, Message.LogType logType, string timerId = null, int indentation = 0, 
                                             bool skipTimestamp = false, bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            // Called for every message whether or not the interval is shown, so the reference
            // point always moves to this message.
            TimeSpan messageTimeInterval = getIntervalSinceLastMessage();
            TimeSpan customTimerInterval = getCustomTimerInterval(timerId);
            bool addTimestamp = AddTimestamp && !skipTimestamp;
            bool addLogType = AddLogType && !skipLogType;
            bool addMessageTimeInterval = AddMessageTimeInterval && !skipMessageTimeInterval;
            // A timer that is unknown, cleared or just started reports zero, so no timer part is
            // printed for it.
            bool addCustomTimerInterval = timerId != null && customTimerInterval != TimeSpan.Zero;

            // _lastId += 1 gives the incremented value, which makes IDs 1, 2, 3 and so on within
            // the process.
            var message = new Message(_lastId += 1, msg, logType, getCurrentDate(), messageTimeInterval, customTimerInterval, addTimestamp, addLogType, indentation,
                                      addMessageTimeInterval, addCustomTimerInterval, LogMessageTimestampFormat, TimeIntervalFormat);
            return message;
        }

        private static TimeSpan getIntervalSinceLastMessage()
        {
            var timeIntervalSinceLastMessage = TimeSpan.Zero;
            // The first message has no predecessor, so its interval is zero and it starts the
            // clock.
            if (_localTimer == null)
            {
                _localTimer = new Stopwatch();
                _localTimer.Start();
                _elapsedSinceStartPrevious = TimeSpan.Zero;
            }
            else
            {
                TimeSpan elapsedSinceStart = _localTimer.Elapsed;
                // Example: readings of 1500 ms and then 1720 ms give an interval of 220 ms.
                timeIntervalSinceLastMessage = elapsedSinceStart.Subtract(_elapsedSinceStartPrevious);
                _elapsedSinceStartPrevious = elapsedSinceStart;
            }

            return timeIntervalSinceLastMessage;
        }

        private static TimeSpan getCustomTimerInterval(string timerId)
        {
            var timerInterval = string.IsNullOrEmpty(timerId) || _customTimers == null || !_customTimers.ContainsKey(timerId)
                                    ? TimeSpan.Zero
                                    : _customTimers[timerId].Elapsed;
            return timerInterval;
        }

        private static Message logMessage(string msg, Message.LogType logType, string timerId = null, int indentation = 0, 
                                          bool skipTimestamp = false, bool skipLogType = false, bool skipMessageTimeInterval = false)
        {
            // Repeats the public check because LogSeparator and LogLoggerProperties call this
            // directly.
            if (!LogIsEnabled || (!LogToDebugOutput && !LogToFile && !LogToDataTable))
                return null;

            // One Message object is shared by all targets, so the debug, file and table outputs
            // carry the same ID, timestamp and intervals.
            Message logMsg = getLogMessage(msg, logType, timerId, indentation, skipTimestamp, skipLogType, skipMessageTimeInterval);

            if (LogToDebugOutput)
            {
                logMessageToDebugOutput(logMsg);
            }
            if (LogToFile)
            {
                logMessageToFile(logMsg);
            }
            if (LogToDataTable)
            {
                logMessageToDataTable(logMsg);
            }
            
            return logMsg;
        }

        private static void logMessageToDebugOutput(Message logMsg)
        {
            if (!LogIsEnabled || !LogToDebugOutput)
                return;

            System.Diagnostics.Debug.WriteLine(logMsg.GetFormattedMessage());
        }

        private static void logMessageToFile(Message logMsg)
        {
            if (!LogIsEnabled || !LogToFile)
                return;

            // Opens, appends and closes the file on every message. An I/O failure propagates to
            // the caller's catch block.
            File.AppendAllText(_logFileName, logMsg.GetFormattedMessage() + Environment.NewLine);
        }

        private static void logMessageToDataTable(Message logMsg)
        {
            if (!LogIsEnabled || !LogToDataTable)
                return;

            if (_logDataTable == null)
            {
                // The table is built on first use, so GetLogDataTable returns null until a message
                // has reached this target.
                initLogDataTable();
            }

            DataRow newRow = _logDataTable.NewRow();
            newRow["ID"] = logMsg.ID;
            newRow["Timestamp"] = logMsg.Timestamp;
            // The enum value is stored in the enum-typed column, not as text.
            newRow["LogMessageType"] = logMsg.Status;
            newRow["Message"] = logMsg.Content;
            newRow["MessageDuration"] = logMsg.DurationSinceLastMessage;
            newRow["CustomTimerDuration"] = logMsg.DurationFromCustomTimer;
            _logDataTable.Rows.Add(newRow);
        }

        private static void saveLastMessage(Message message)
        {
            LastMessage = message;
        }

        private static DateTime getCurrentDate()
        {
            return UseUtcTimestamp ? DateTime.UtcNow : DateTime.Now;
        }

        private static void initLogDataTable()
        {
            _logDataTable = new DataTable("Log DataTable");
            _logDataTable.Columns.Add("ID", typeof(long));
            _logDataTable.Columns.Add("Timestamp", typeof(DateTime));
            _logDataTable.Columns.Add("LogMessageType", typeof(Message.LogType));
            _logDataTable.Columns.Add("Message", typeof(string));
            _logDataTable.Columns.Add("MessageDuration", typeof(TimeSpan));
            _logDataTable.Columns.Add("CustomTimerDuration", typeof(TimeSpan));
        }
        #endregion

        #region Message

        /// <summary>
        /// Immutable snapshot of a log entry. The print options fixed at creation decide how
        /// GetFormattedMessage renders it, even if global settings change later.
        /// </summary>
        public class Message
        {
            public enum LogType
            {
                Info = 0, Warning = 1, Error = 2, Debug = 3
            }

            #region Message - private readonly fields

            /// <summary>
            /// An indentation level is two spaces. For example, level 3 gives six spaces.
            /// </summary>
            private const string TAB = "  ";

            private readonly int _printOption_Indentation;
            private readonly bool _printOption_ShowLogType;
            private readonly bool _printOption_AddTimestamp;
            private readonly bool _printOption_AddMsgTimeInterval;
            private readonly bool _printOption_AddCustomTimerInterval;
            private readonly string _printOption_TimestampFormat;
            private readonly ElapsedTimeFormat _printOption_TimeIntervalFormat;

            #endregion

            #region Message - public fields

            /// <summary>The message unique ID</summary>
            public long ID;
            /// <summary>Actual logging message text</summary>
            public string Content;

            /// <summary>Message status</summary>
            public LogType Status;

            /// <summary>Timestamp of message in current (ie local or UTC) timezone</summary>
            public DateTime Timestamp;

            /// <summary>Elapsed time since last message logged</summary>
            public TimeSpan DurationSinceLastMessage;
            /// <summary>Elapsed time of the associated timer (interval between timer start and latest message associated with the timer)</summary>
            public TimeSpan DurationFromCustomTimer;

            #endregion

            #region Message - constructor

            /// <summary>Constructor</summary>
            /// <param name="msg">The actual message text</param>
            /// <param name="logType">Message status</param>
            /// <param name="currentTimestamp">Timestamp of current message (use UTC or Local time)</param>
            /// <param name="durationSinceLastMessage">Time elapsed since previous logged message</param>
            /// <param name="durationFromCustomTimer">Time elapsed of associated stopwatch</param>
            /// <param name="addTimestamp">Add timestamp to this message</param>
            /// <param name="addLogType">Add log type to this message</param>
            /// <param name="indentation">Indentation level</param>
            /// <param name="addMsgTimeInterval">Add time interval since previous message to this message</param>
            /// <param name="timestampFormat">Format of text in timestamp area of output log</param>
            /// <param name="timeIntervalFormat">Format of time intervals as string</param>
            public Message(long id, string msg, LogType logType, DateTime currentTimestamp, TimeSpan durationSinceLastMessage,
                           TimeSpan durationFromCustomTimer, bool addTimestamp, bool addLogType, int indentation,
                           bool addMsgTimeInterval, bool addCustomTimerInterval,
                           string timestampFormat, ElapsedTimeFormat timeIntervalFormat)
            {
                ID = id;
                Content = msg;
                Status = logType;
                Timestamp = currentTimestamp;
                DurationSinceLastMessage = durationSinceLastMessage;
                DurationFromCustomTimer = durationFromCustomTimer;
                _printOption_AddTimestamp = addTimestamp;
                _printOption_ShowLogType = addLogType;
                _printOption_Indentation = indentation;
                _printOption_AddMsgTimeInterval = addMsgTimeInterval;
                _printOption_AddCustomTimerInterval = addCustomTimerInterval;
                _printOption_TimestampFormat = timestampFormat;
                _printOption_TimeIntervalFormat = timeIntervalFormat;
            }

            #endregion

            #region Message - public methods

            /// <summary>Get formatted message with timestamp, time interval between this and previous message, etc.</summary>
            public string GetFormattedMessage()
            {
                string msgTimeIntervalFormatted = getMessageDurationInterval();
                string timestampFormatted = getCurrentTimestamp();
                string timerIntervalFormatted = getCustomTimerInterval();
                string indentationSpacing = getIndentationSpacing();
                string msgType = getLogTypeString();

                // The order is timestamp, type, indentation, content, custom timer, then message
                // interval. A space always follows Content, so a line with no interval parts ends
                // with a trailing space.
                string logMsg = timestampFormatted + msgType + indentationSpacing + 
                                " " + Content + " " + 
                                timerIntervalFormatted + msgTimeIntervalFormatted;

                return logMsg;
            }

            #endregion

            #region Message - private methods

            private string getMessageDurationInterval()
            {
                string msgTimeIntervalFormatted = "";
                if (!_printOption_AddMsgTimeInterval)
                    return msgTimeIntervalFormatted;
                
                string timeIntervalString = getFormattedTimeInterval(DurationSinceLastMessage);
                if (!string.IsNullOrEmpty(timeIntervalString))
                {
                    msgTimeIntervalFormatted = "[msg time: " + timeIntervalString + "]";
                }

                return msgTimeIntervalFormatted;
            }

            private string getCurrentTimestamp()
            {
                // InvariantCulture keeps the digits and separators the same whatever the thread
                // culture.
                string encodedTimestamp = Timestamp.ToString(_printOption_TimestampFormat, CultureInfo.InvariantCulture);
                return _printOption_AddTimestamp ? "[" + encodedTimestamp + "]" : "";
            }

            private string getCustomTimerInterval()
            {
                string timerIntervalFormatted = "";
                if (!_printOption_AddCustomTimerInterval)
                    return timerIntervalFormatted;

                string timeIntervalString = getFormattedTimeInterval(DurationFromCustomTimer);
                if (!string.IsNullOrEmpty(timeIntervalString))
                {
                    timerIntervalFormatted = "[time: " + timeIntervalString + "]";
                }

                return timerIntervalFormatted;
            }

            private string getIndentationSpacing()
            {
                // Zero or negative levels give no indentation.
                return _printOption_Indentation > 0 ? string.Concat(Enumerable.Repeat(TAB, _printOption_Indentation)) : "";
            }

            private string getLogTypeString()
            {
                string msgTypeString = "";
                if (!_printOption_ShowLogType)
                    return msgTypeString;
                
                switch (Status)
                {
                    case LogType.Info:
                        // Each label is nine characters wide so that the message text lines up in
                        // columns.
                        msgTypeString = "[ Info  ]";
                        break;
                    case LogType.Warning:
                        msgTypeString = "[Warning]";
                        break;
                    case LogType.Error:
                        msgTypeString = "[ Error ]";
                        break;
                    case LogType.Debug:
                        msgTypeString = "[ Debug ]";
                        break;
                }

                return msgTypeString;
            }

            private string getFormattedTimeInterval(TimeSpan timeInterval)
            {
                string timeString, timeUnits;
                bool useFullUnitsNaming = false;

                timeString = "";
                timeUnits = "";
                
                switch (_printOption_TimeIntervalFormat)
                {
                    case ElapsedTimeFormat.UserFriendly:
                        // The user-friendly form always resolves to milliseconds, because the
                        // resolution and full-name options are fixed here.
                        timeString = getNiceTimeIntervalString(timeInterval, useFullUnitsNaming, timeIntervalResolution.Milliseconds);
                        break;
                    case ElapsedTimeFormat.Milliseconds:
                        // Milliseconds, Seconds, Minutes and Hours are components, not totals. For
                        // example, 1 min 5.25 s shows "5 s." under Seconds and "65.25 s." under
                        // TotalSeconds.
                        timeString = timeInterval.Milliseconds.ToString() ?? "";
                        timeUnits = " ms.";
                        break;
                    case ElapsedTimeFormat.TotalMilliseconds:
                        // The total formats print doubles in the current culture, so the decimal
                        // separator can differ between machines.
                        timeString = timeInterval.TotalMilliseconds.ToString() ?? "";
                        timeUnits = " ms.";
                        break;

                    case ElapsedTimeFormat.Seconds:
                        timeString = timeInterval.Seconds.ToString() ?? "";
                        timeUnits = " s.";
                        break;
                    case ElapsedTimeFormat.TotalSeconds:
                        timeString = timeInterval.TotalSeconds.ToString() ?? "";
                        timeUnits = " s.";
                        break;

                    case ElapsedTimeFormat.Minutes:
                        timeString = timeInterval.Minutes.ToString() ?? "";
                        timeUnits = " min.";
                        break;
                    case ElapsedTimeFormat.TotalMinutes:
                        timeString = timeInterval.TotalMinutes.ToString() ?? "";
                        timeUnits = " min.";
                        break;

                    case ElapsedTimeFormat.Hours:
                        timeString = timeInterval.Hours.ToString() ?? "";
                        timeUnits = " h.";
                        break;
                    case ElapsedTimeFormat.TotalHours:
                        timeString = timeInterval.TotalHours.ToString() ?? "";
                        timeUnits = " h.";
                        break;

                    case ElapsedTimeFormat.Ticks:
                        timeString = timeInterval.Ticks.ToString() ?? "";
                        timeUnits = " ticks";
                        break;

                    default:
                        break;
                }

                return timeString + timeUnits;
            }

            private static string getNiceTimeIntervalString(TimeSpan timeInterval, bool useFullUnits = false, 
                                                            timeIntervalResolution resolution = timeIntervalResolution.Milliseconds)
            {
                string units;

                // A zero interval still shows its unit, as in "0 ms.".
                if (timeInterval == TimeSpan.Zero)
                {
                    units = getUnitsString(resolution, useFullUnits);
                    return $"0 {units}";
                }

                string timeString = "";
                
                // Each larger unit is shown only when nonzero and is then subtracted. For example,
                // 3725.4 s gives "1 h. 2 min. 5 s. 400 ms.".
                int days = Convert.ToInt32(Math.Floor(timeInterval.TotalDays));
                if (days > 0 || resolution == timeIntervalResolution.Days)
                {
                    units = getUnitsString(timeIntervalResolution.Days, useFullUnits);
                    timeString += $"{days} {units} ";
                    timeInterval -= new TimeSpan(days, 0, 0, 0);
                }
                if (resolution == timeIntervalResolution.Days)
                {
                    return timeString?.Trim();
                }
                
                int hours = Convert.ToInt32(Math.Floor(timeInterval.TotalHours));
                if (hours > 0 || resolution == timeIntervalResolution.Hours)
                {
                    units = getUnitsString(timeIntervalResolution.Hours, useFullUnits);
                    timeString += $"{hours} {units} ";
                    timeInterval -= new TimeSpan(hours, 0, 0);
                }
                if (resolution == timeIntervalResolution.Hours)
                {
                    return timeString?.Trim();
                }

                int minutes = Convert.ToInt32(Math.Floor(timeInterval.TotalMinutes));
                if (minutes > 0 || resolution == timeIntervalResolution.Minutes)
                {
                    units = getUnitsString(timeIntervalResolution.Minutes, useFullUnits);
                    timeString += $"{minutes} {units} ";
                    timeInterval -= new TimeSpan(0, minutes, 0);
                }
                if (resolution == timeIntervalResolution.Minutes)
                {
                    return timeString?.Trim();
                }

                int seconds = Convert.ToInt32(Math.Floor(timeInterval.TotalSeconds));
                if (seconds > 0 || resolution == timeIntervalResolution.Seconds)
                {
                    units = getUnitsString(timeIntervalResolution.Seconds, useFullUnits);
                    timeString += $"{seconds} {units} ";
                    timeInterval -= new TimeSpan(0, 0, seconds);
                }
                if (resolution == timeIntervalResolution.Seconds)
                {
                    return timeString?.Trim();
                }

                // Rounds up, so 2.1 ms shows as "3 ms.". A sub-second remainder of zero still
                // prints "0 ms." at the end.
                int milliseconds = Convert.ToInt32(Math.Ceiling(timeInterval.TotalMilliseconds));
                units = getUnitsString(timeIntervalResolution.Milliseconds, useFullUnits);
                timeString += $"{milliseconds} {units}";

                return timeString?.Trim();
            }

            private static string getUnitsString(timeIntervalResolution timeResolution, bool useFullUnits = false)
            {
                if (useFullUnits)
                {
                    // Full names come from the enum member names in lower case, as in "seconds".
                    return timeResolution.ToString().ToLower();
                }

                switch (timeResolution)
                {
                    case timeIntervalResolution.Days:
                        return "d.";
                    case timeIntervalResolution.Hours:
                        return "h.";
                    case timeIntervalResolution.Minutes:
                        return "min.";
                    case timeIntervalResolution.Seconds:
                        return "s.";
                    default:
                    case timeIntervalResolution.Milliseconds:
                        return "ms.";
                }
            }

            #endregion
        }

        #endregion
        
        #region ElapsedTimeFormat

        /// <summary> Enumeration of available time interval formats</summary>

        public enum ElapsedTimeFormat
        {
            /// <summary>Special format which displays the highest order of time</summary>
            UserFriendly,

            /// <summary>Timespan milliseconds</summary>
            Milliseconds,
            /// <summary>Timespan seconds</summary>
            Seconds,
            /// <summary>Timespan minutes</summary>
            Minutes,
            /// <summary>Timespan hours</summary>
            Hours,

            /// <summary>Timespan total milliseconds</summary>
            TotalMilliseconds,
            /// <summary>Timespan total seconds</summary>
            TotalSeconds,
            /// <summary>Timespan total minutes</summary>
            TotalMinutes,
            /// <summary>Timespan total hours</summary>
            TotalHours,
            
            /// <summary>Timespan total ticks</summary>
            Ticks
        }

        /// <summary>
        /// Ordered from the coarsest to the finest unit. getNiceTimeIntervalString stops at the
        /// chosen member.
        /// </summary>
        private enum timeIntervalResolution
        {
            Days,
            Hours,
            Minutes,
            Seconds,
            Milliseconds
        }

        #endregion
    }
}
