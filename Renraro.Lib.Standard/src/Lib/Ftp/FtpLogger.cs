/*
 * Forwards FluentFTP log entries to a Microsoft.Extensions.Logging logger, one level lower for
 * verbose and info messages.
 */
using FluentFTP;
using Microsoft.Extensions.Logging;
using Renraro.Logging;
using System;

namespace Renraro.Lib.Ftp
{
    internal class FtpLogger : IFtpLogger
    {
        private readonly ILogger _logger;

        public FtpLogger(ILogger logger)
        {
            // A null logger falls back to one created from the shared LoggerFactory instance.
            _logger = logger ?? LoggerFactory.Instance.CreateLogger<FtpLogger>();
        }

        public void Log(FtpLogEntry entry)
        {
            // Severities not matched below are dropped silently, since the switch has no default
            // case.
            switch (entry.Severity)
            {
                case FtpTraceLevel.Verbose:
                    _logger.LogTrace("{Message}", entry.Message);
                    break;

                case FtpTraceLevel.Info:
                    _logger.LogDebug("{Message}", entry.Message);
                    break;

                case FtpTraceLevel.Warn:
                    // Only warnings and errors pass the entry's exception on to the logger.
                    _logger.LogWarning(entry.Exception, "{Message}", entry.Message);
                    break;

                case FtpTraceLevel.Error:
                    _logger.LogError(entry.Exception, "{Message}", entry.Message);
                    break;
            }
        }
    }
}
