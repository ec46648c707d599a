/*
 * Defines the scheduling exception types. Each one derives from TaskBaseException and offers the
 * three usual constructors: none, a message, or a message with an inner exception. A handler for
 * TaskBaseException therefore catches all of them. The comparison methods of the task classes
 * depend on TaskComparisonException in particular, because their IsSame variants catch only that
 * type and return false.
 */
using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Common base for the task exceptions, so callers can catch the whole family with one handler.
    /// </summary>
    public class TaskBaseException : Exception
    {
        public TaskBaseException() : base() { }

        public TaskBaseException(string message) : base(message) { }

        public TaskBaseException(string message, Exception inner) : base(message, inner) { }
    }

    public class TaskValidationException : TaskBaseException
    {
        public TaskValidationException() : base() { }

        public TaskValidationException(string message) : base(message) { }

        public TaskValidationException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Raised when two task objects differ. The IsSame methods catch this type alone and report
    /// false.
    /// </summary>
    public class TaskComparisonException : TaskBaseException
    {
        public TaskComparisonException() : base() { }

        public TaskComparisonException(string message) : base(message) { }

        public TaskComparisonException(string message, Exception inner) : base(message, inner) { }
    }

    public class TaskException : TaskBaseException
    {
        public TaskException() : base() { }

        public TaskException(string message) : base(message) { }

        public TaskException(string message, Exception inner) : base(message, inner) { }
    }


    /// <summary>
    /// Raised when task data cannot be read from or written to XML, for example when an expected
    /// root element is absent.
    /// </summary>
    public class TaskSerializationException : TaskBaseException
    {
        public TaskSerializationException() : base() { }

        public TaskSerializationException(string message) : base(message) { }

        public TaskSerializationException(string message, Exception inner) : base(message, inner) { }
    }

    public class TaskDatabaseException : TaskBaseException
    {
        public TaskDatabaseException() : base() { }

        public TaskDatabaseException(string message) : base(message) { }

        public TaskDatabaseException(string message, Exception inner) : base(message, inner) { }
    }

    public class TaskNoNeedToRetryException : TaskBaseException
    {
        public TaskNoNeedToRetryException() : base() { }

        public TaskNoNeedToRetryException(string message) : base(message) { }

        public TaskNoNeedToRetryException(string message, Exception inner) : base(message, inner) { }
    }
    /// <summary>
    /// Also derives from TaskBaseException, so a handler for the base type catches it along with
    /// the failure types.
    /// </summary>
    public class TaskCompletedWithWarnings : TaskBaseException
    {
        public TaskCompletedWithWarnings() : base() { }

        public TaskCompletedWithWarnings(string message) : base(message) { }

        public TaskCompletedWithWarnings(string message, Exception inner) : base(message, inner) { }
    }
}
