/*
 * Defines a job exception hierarchy: JobBaseException derives from Exception, and four specific
 * exceptions derive from it, each with the usual empty, message and message-plus-inner
 * constructors. A catch of JobBaseException therefore handles all four. CompareException derives
 * directly from Exception, so such a catch does not handle it.
 */
using System;

namespace Renraro.Jobs
{
    public class JobBaseException : Exception
    {
        public JobBaseException()
        {
        }

        public JobBaseException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The inner-exception overload keeps the original failure reachable through
        /// InnerException.
        /// </summary>
        public JobBaseException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class JobApplicationServerInstanceAlreadyRunningException : JobBaseException
    {
        /// <summary>
        /// The parameterless constructor leaves Message as the framework's default text.
        /// </summary>
        public JobApplicationServerInstanceAlreadyRunningException()
        {
        }

        public JobApplicationServerInstanceAlreadyRunningException(string message)
            : base(message)
        {
        }

        public JobApplicationServerInstanceAlreadyRunningException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }

    /// <summary>
    /// Shares only part of its name with CompareException; the two are unrelated types, so code
    /// that handles one does not handle the other.
    /// </summary>
    public class JobComparisonException : JobBaseException
    {
        public JobComparisonException()
        {
        }

        public JobComparisonException(string message)
            : base(message)
        {
        }

        public JobComparisonException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }

    public class JobValidationException : JobBaseException
    {
        public JobValidationException()
        {
        }

        public JobValidationException(string message)
            : base(message)
        {
        }

        public JobValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }
    public class JobSerializationException : JobBaseException
    {
        public JobSerializationException()
        {
        }

        public JobSerializationException(string message)
            : base(message)
        {
        }

        public JobSerializationException(string message, Exception inner)
            : base(message, inner)
        {
        }

    }
}
