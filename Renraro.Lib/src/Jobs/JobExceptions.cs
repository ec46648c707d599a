/*
 * Defines the exception types raised around jobs, each deriving from JobBaseException either
 * directly or through JobDatabaseException. Most carry only a message and an optional inner
 * exception. Two of them fix their message to a localized text held in a static field, so callers
 * cannot supply their own. JobMainTaskException also carries the log message kind and an optional
 * job operation id, so a handler can log the failure against a specific operation.
 */
using System;

namespace Renraro.Jobs {
	public class JobDatabaseException : JobBaseException {
		public JobDatabaseException() { }
		public JobDatabaseException(string message) : base(message) { }
		public JobDatabaseException(string message, Exception inner) : base(message, inner) { }
	}

	/// <summary>
	/// Derives from JobDatabaseException rather than JobBaseException, so a catch for
	/// JobDatabaseException also catches a missing-id failure.
	/// </summary>
	public class JobWithIdNotFoundException : JobDatabaseException {
		public JobWithIdNotFoundException() { }
		public JobWithIdNotFoundException(string message) : base(message) { }
		public JobWithIdNotFoundException(string message, Exception inner) : base(message, inner) { }
	}

	public class JobCannotDeleteJobDueToStatusException : JobBaseException {
		public JobCannotDeleteJobDueToStatusException() { }
		public JobCannotDeleteJobDueToStatusException(string message) : base(message) { }
		public JobCannotDeleteJobDueToStatusException(string message, Exception inner) : base(message, inner) { }
	}

	public class JobNotRunningException : JobBaseException {
		public JobNotRunningException() { }
		public JobNotRunningException(string message) : base(message) { }
		public JobNotRunningException(string message, Exception inner) : base(message, inner) { }
	}

	public class JobNoNeedToRetryException : JobBaseException {
		public JobNoNeedToRetryException() { }
		public JobNoNeedToRetryException(string message) : base(message) { }
		public JobNoNeedToRetryException(string message, Exception inner) : base(message, inner) { }
	}
	
	public class JobMarkedFailedAtApplicationServerStartupException : JobBaseException {
		/// <summary>
		/// The static initializer runs once, when the type is first used, so the localized text is
		/// fixed from then on rather than being fetched for each throw. Both constructors pass it
		/// to the base class, and neither accepts a caller message.
		/// </summary>
		public static string StaticMessage = MSG.ExceptionsTypes_JobMarkedFailedDuringStartUpOfAppServerAndExplanation();
		public JobMarkedFailedAtApplicationServerStartupException() : base(StaticMessage) { }
		public JobMarkedFailedAtApplicationServerStartupException(Exception inner) : base(StaticMessage, inner) { }
	} 
	
	public class JobMarkedFailedByClientDueToInactivity : JobBaseException {
		/// <summary>
		/// Same pattern as the startup-failure exception: one localized message, computed at type
		/// initialization and shared by every instance.
		/// </summary>
		public static string StaticMessage = MSG.ExceptionsTypes_JobMarkedFailedByClientAndExplanation();
		public JobMarkedFailedByClientDueToInactivity() : base(StaticMessage) { }
		public JobMarkedFailedByClientDueToInactivity(Exception inner) : base(StaticMessage, inner) { }
	}
	
	public class JobOutputException : JobBaseException {
		public JobOutputException() { }
		public JobOutputException(string message) : base(message) { }
		public JobOutputException(string message, Exception inner) : base(message, inner) { }
	}

	public class JobStoppedByUserException : JobBaseException {
		public JobStoppedByUserException() { }
		public JobStoppedByUserException(string userId, string message) : base(message) { }
		public JobStoppedByUserException(string userId, string message, Exception inner) : base(message, inner) { }
	}

	public class JobApplicationServerException : JobBaseException {
		public JobApplicationServerException() { }
		public JobApplicationServerException(string message) : base(message) { }
		public JobApplicationServerException(string message, Exception inner) : base(message, inner) { }
	}

	public class JobMainTaskException : JobBaseException {
		/// <summary>
		/// Both fields are readonly and are assigned only in the constructors, so a handler sees
		/// exactly the values given at the throw site.
		/// </summary>
		public readonly LogMessageKind LogMessageKind;
		/// <summary>
		/// Nullable so the exception can be raised when the failure is not tied to any particular
		/// job operation.
		/// </summary>
		public readonly int? JobOperationId;
		
		public JobMainTaskException(int? jobOperationId, LogMessageKind logMessageKind, string message) : base(message) {
			LogMessageKind = logMessageKind;
			JobOperationId = jobOperationId;
		}
		public JobMainTaskException(int? jobOperationId, LogMessageKind logMessageKind, string message, Exception inner) : base(message, inner) {
			LogMessageKind = logMessageKind;
			JobOperationId = jobOperationId;
		}
	}


} // Renraro.Jobs
