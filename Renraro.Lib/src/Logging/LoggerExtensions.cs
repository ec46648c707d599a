/*
 * Adds short Error and Warning extension calls on ILogger that pass the exception, message
 * template and arguments straight on to the matching LogError or LogWarning call.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Renraro.Logging
{
	/// <summary>
	/// Short-form Warning/Error calls over the Microsoft ILogger the LoggerFactory hands out.
	/// </summary>
	public static class LoggerExtensions
	{
		public static void Error(this ILogger logger, Exception exception, string messageTemplate, params object[] args)
			=> logger.LogError(exception, messageTemplate, args);

		public static void Warning(this ILogger logger, string messageTemplate, params object[] args)
			=> logger.LogWarning(messageTemplate, args);

		public static void Warning(this ILogger logger, Exception exception, string messageTemplate, params object[] args)
			=> logger.LogWarning(exception, messageTemplate, args);
	}
}
