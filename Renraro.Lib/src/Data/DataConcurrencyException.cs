using System;
using System.Runtime.Serialization;

namespace Renraro.Data
{
    /// <summary>
    /// The exception class used when data concurrency has been violated.
    /// </summary>
    [Serializable]
    public class DataConcurrencyException : PException
    {
        /// <summary>
        /// A copy of the database data concurrency value.
        /// </summary>
        public object DataCurrent;

        /// <summary>
        /// DataCurrent is not set by any constructor and stays null until the thrower assigns it.
        /// </summary>
        public DataConcurrencyException(string message) 
            : base(message)
        {
        }

        public DataConcurrencyException(string message, Exception innerException) 
            : base(message, innerException)
        {
        }

        /// <summary>
        /// This constructor is necessary for serialization.
        /// </summary>
        protected DataConcurrencyException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
            // The key must match the one written in GetObjectData.
            DataCurrent = info.GetValue("DataCurrent", typeof(object));
        }

        /// <summary>
        /// This method is necessary to make custom exceptions serializable.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // The stored value must itself be serializable, or serializing the exception fails.
            info.AddValue("DataCurrent", DataCurrent);
        }
    }
}
