/*
 * Times an operation from construction until Dispose and writes one log entry. The entry holds the
 * free-text message, the total elapsed milliseconds and any recorded split times. It is written
 * inside a logging scope that carries the operation name and an optional operation id. Callers
 * create it, call Split or AppendLogMessage along the way, and then dispose it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace Renraro.Logging
{
    public class TimedOperation<TContext> : IDisposable
    {
        private string _logMessage;
        /// <summary>
        /// Stopwatch milliseconds at the last split; named splits measure from here, starting at
        /// zero.
        /// </summary>
        private long _previousSplit;
        private readonly Stopwatch _stopwatch;
        private readonly LogLevel _logLevel;
        private readonly string _operationName;
        private readonly ILogger _logger;
        private readonly IDisposable _operationScope;
        /// <summary>
        /// Ordered name/milliseconds pairs; duplicate names are kept and emitted in insertion
        /// order.
        /// </summary>
        private List<KeyValuePair<string, long>> _splitTimes;

        public TimedOperation(string operationName, string logMessage = null, LogLevel logLevel = LogLevel.Information)
            : this(Guid.Empty, operationName, logMessage, logLevel)
        {
        }

        /// <summary>
        /// An empty Guid means no OperationId scope property is added.
        /// </summary>
        public TimedOperation(Guid operationId, string operationName, string logMessage = null, LogLevel logLevel = LogLevel.Information)
        {
            _splitTimes = new List<KeyValuePair<string, long>>();

            _logMessage = logMessage;
            _operationName = operationName;
            _logLevel = logLevel;

            _logger = LoggerFactory.Instance.CreateLogger<TContext>();

            var properties = new Dictionary<string, object>
            {
                { "OperationName", _operationName }
            };

            if (operationId != Guid.Empty)
            {
                properties["OperationId"] = operationId;
            }

            // Null-conditional calls let a null logger skip both the scope and the log entry.
            _operationScope = _logger?.BeginScope(properties);

            // Timing starts only after setup, so creating the logger and scope is not measured.
            _stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            _stopwatch.Stop();

            // The entry is written before the scope is disposed, so it still carries the scope
            // properties.
            writeLogEntry();

            _operationScope?.Dispose();
        }

        public void Split(QueryTimer queryTimer)
        {
            if (queryTimer == null)
            {
                return;
            }

            // Each query time is cast to long, which truncates it to whole milliseconds: 12.9 ms
            // becomes 12.
            _splitTimes.Add(new KeyValuePair<string, long>("queryTotalTime", (long)queryTimer.Total.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("querySqlTime", (long)queryTimer.SqlTime.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("queryRemoteTime", (long)queryTimer.RemoteTime.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("queryFillTime", (long)queryTimer.FillTime.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("queryAcceptChangesTime", (long)queryTimer.AcceptChangesTime.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("queryFeatureConfigTime", (long)queryTimer.FeatureConfigTime.Value.TotalMilliseconds));
            _splitTimes.Add(new KeyValuePair<string, long>("queryFeatureViewOrderTime", (long)queryTimer.FeatureViewOrderTime.Value.TotalMilliseconds));
            
            // Resets the baseline so the next named split counts only time after this one.
            _previousSplit = _stopwatch.ElapsedMilliseconds;
        }

        public void Split(string splitTimeName)
        {
            // Blank names are ignored without moving the baseline, so their time counts toward the
            // next split.
            if (string.IsNullOrWhiteSpace(splitTimeName))
            {
                return;
            }

            // Splits at 120 ms and 300 ms record "load":120 and then "save":180.
            _splitTimes.Add(new KeyValuePair<string, long>(splitTimeName, _stopwatch.ElapsedMilliseconds - _previousSplit));
            _previousSplit = _stopwatch.ElapsedMilliseconds;
        }

        public void AppendLogMessage(string logMessage)
        {
            if (string.IsNullOrWhiteSpace(logMessage))
            {
                return;
            }

            // A null message becomes " text", with a leading space.
            _logMessage = _logMessage + " " + logMessage;
        }

        private void writeLogEntry()
        {
            // Braces are doubled so user text is not parsed as placeholders; ElapsedMilliseconds
            // is the only placeholder.
            string messageTemplate = _logMessage?.Replace("{", "{{").Replace("}", "}}");

            if (!string.IsNullOrEmpty(messageTemplate))
            {
                messageTemplate += Environment.NewLine;
            }

            messageTemplate += " ElapsedMilliseconds:{ElapsedMilliseconds}";

            _splitTimes.ForEach(kv =>
            {
                // Split names and values are written into the template text as literals, not as
                // structured properties.
                messageTemplate += string.Format(", {0}:{1:0}", kv.Key.Replace("{", "{{").Replace("}", "}}"), kv.Value);
            });

            // This produces output like "Loaded\n ElapsedMilliseconds:450, load:120, save:180".
            _logger?.Log(_logLevel, messageTemplate, _stopwatch.ElapsedMilliseconds);
        }

    }
}
