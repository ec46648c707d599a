/*
 * Carries one log entry: its time, level, message, exception text and an optional attached object.
 */
using System;

namespace Renraro.Assets.MediaService
{
	public class BinaryHandlerLoggerData
	{
		public DateTime Timestamp { get; set; }
		public Renraro.Assets.Settings.LogType Type { get; set; }
		public string Message { get; set; }
		public string ExceptionData { get; set; }
		public Object Data { get; set; }
	}
}
