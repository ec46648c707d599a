using System;

namespace Renraro.Data
{
    /// <summary>
    /// Base class for all database exceptions.
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException()
        {
        }

        public DatabaseException(string message)
            : base(message)
        {
        }

        public DatabaseException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Class to represent database timeout exceptions.
    /// </summary>
    public class DatabaseTimeoutException : DatabaseException
    {
        /// <summary>
        /// Number of timeout sql exception.
        /// </summary>
        public const int TIMEOUT_SQL_EXCEPTION_NUMBER = -2;

        /// <summary>
        /// The default message for timeouts. SqlClient reports these as SqlException.Number -2, the
        /// value held in TIMEOUT_SQL_EXCEPTION_NUMBER.
        /// </summary>
        public DatabaseTimeoutException()
            : base("Execution Timeout Expired.")
        {
        }

        public DatabaseTimeoutException(string message)
            : base(message)
        {
        }

        public DatabaseTimeoutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
