/*
 * Exception for an unusable connection string; the parameterless constructor takes its message
 * from the localized text table, while the others pass the caller's message through.
 */
using System;
using Renraro.Localization;

namespace Renraro.Data
{
	public class InvalidConnectionStringException : Exception
	{
		public InvalidConnectionStringException()
			: base(LOC.TEXT(LOC.ID.InvalidConnectionString))
		{
		}

		public InvalidConnectionStringException(string message) : base(message)
		{
		}

		public InvalidConnectionStringException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
