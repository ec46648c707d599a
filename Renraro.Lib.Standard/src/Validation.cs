/*
 * Represents a validation outcome built only through the Passed and Failed factories. Throw does
 * nothing on a pass; on a failure it rethrows the stored exception, or else throws
 * PUserValidationException with Message.
 */
using System;

using Renraro.Localization;

namespace Renraro
{
	[Serializable]
	public class Validation
	{
		private Validation()
		{
		}

		public string Message { get; set; } = "";

		public void Throw()
		{
			if ( HasFailed == false )
			{
				return;
			}

			if ( Exception != null )
			{
				throw Exception;
			}
			throw new PUserValidationException(Message);
		}

		public bool HasFailed { get; private set; } = false;

		public bool HasPassed => HasFailed == false;

		public Exception? Exception { get; private set; }

		public static Validation Passed() => new Validation();

		/// <summary>
		/// A passed result can still carry a message; Throw ignores it.
		/// </summary>
		public static Validation Passed( string message )
		{
			var validation = new Validation() { Message = message };
			return validation;
		}

		public static Validation Failed( string message )
		{
			var validation = new Validation() { Message = message, HasFailed = true };
			return validation;
		}

		public static Validation Failed( Exception exception )
		{
			// A null exception throws NullReferenceException when its Message is read.
			var validation = new Validation() { Exception = exception, Message = exception.Message, HasFailed = true };
			return validation;
		}
	}
}
