/*
 * Logger for binary handling that keeps its entries in LogData and may be tied to a media service
 * ID. Log takes an explicit LogType, beside one method per level, and GetLogName builds a name
 * from an optional suffix.
 */
using System;
using Renraro.Assets.Settings;
using System.Collections.Generic;

namespace Renraro.Assets.MediaService
{
    public interface IBinaryHandlerLogger
    {
        List<BinaryHandlerLoggerData> LogData { get; set; }

        Guid? MediaServiceId { get; }

          void Log(LogType type, string message, Exception exception = null, object data = null);

         void LogInfo(string message);

         void LogWarning(string message);

         void LogError(string message, Exception exception = null);

         void LogDebug(string message, object data = null);

         string GetLogName(string suffix = null, bool addExtension = true);
    }
}
