using System;

namespace Renraro.Data
{
    /// <summary>
    /// The exception class used when requested data is not found in the database.
    /// </summary>
    [Serializable]
    public class DataNotFoundException : PException
    {
        /// <summary>
        /// Gives a fixed default message when no detail is supplied.
        /// </summary>
        public DataNotFoundException()
            : base("The requested object was not found.")
        {
        }

        public DataNotFoundException(string message)
            : base(message)
        {
        }

        public DataNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
