using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// General exception used by the Task suite of classes
    /// </summary>
    public class TaskBaseException : Exception
    {
        /// <summary>
        /// Base of all task exceptions. Catching it catches every type below, including
        /// TaskCompletedWithWarnings.
        /// </summary>
        public TaskBaseException()
        {
        }

        public TaskBaseException(string message)
            : base(message)
        {
        }

        public TaskBaseException(string message, Exception inner) 
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Exception thrown when validation fails on a task
    /// </summary>
    public class TaskValidationException : TaskBaseException
    {
        public TaskValidationException()
        {
        }

        public TaskValidationException(string message)
            : base(message)
        {
        }

        public TaskValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown by the ThrowExceptionIfNotSame... methods. The matching IsSame... methods turn it
    /// into false.
    /// </summary>
    public class TaskComparisonException : TaskBaseException
    {
        public TaskComparisonException()
        {
        }

        public TaskComparisonException(string message)
            : base(message)
        {
        }

        public TaskComparisonException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Exception thrown if something goes wrong during the execution of a task
    /// </summary>
    public class TaskException : TaskBaseException
    {
        public TaskException()
        {
        }

        public TaskException(string message)
            : base(message)
        {
        }

        public TaskException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Raised when task settings or action lists cannot be read from or written to XML, or when a
    /// setting is missing.
    /// </summary>
    public class TaskSerializationException : TaskBaseException
    {
        public TaskSerializationException()
        {
        }

        public TaskSerializationException(string message)
            : base(message)
        {
        }

        public TaskSerializationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public class TaskDatabaseException : TaskBaseException
    {
        public TaskDatabaseException()
        {
        }

        public TaskDatabaseException(string message)
            : base(message)
        {
        }

        public TaskDatabaseException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// If retries are attemted whenever receiving this exception, no more retries will be attempted for that task.
    /// </summary>
    public class TaskNoNeedToRetryException : TaskBaseException
    {
        /// <summary>
        /// Derives from TaskBaseException, so a handler for this type must come before any catch of
        /// TaskBaseException.
        /// </summary>
        public TaskNoNeedToRetryException()
        {
        }

        public TaskNoNeedToRetryException(string message)
            : base(message)
        {
        }

        public TaskNoNeedToRetryException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// This exception is not intended to be a true exception. It is meant to be used to register that the task will not be retried even when RetryFailedTask option is true,
    /// but the task *did* complete successfully so it was not true TaskException (or ExecuteActionException ...)
    /// is an exception as it also shortcuts execution everytime thrown.
    /// </summary>
    public class TaskCompletedWithWarnings : TaskBaseException
    {
        /// <summary>
        /// Also derives from TaskBaseException. A generic catch placed earlier would treat a
        /// successful run as a failure.
        /// </summary>
        public TaskCompletedWithWarnings()
        {
        }

        public TaskCompletedWithWarnings(string message)
            : base(message)
        {
        }

        public TaskCompletedWithWarnings(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

}
