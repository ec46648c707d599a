/*
 * A serializable exception type with the usual four constructors, each passing its arguments
 * unchanged to Exception, so it carries nothing beyond the base message and inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Renraro.Authentication
{
    [Serializable]
    public class UserIsCreatedInAnotherOrganizationUnitException : Exception
    {
        public UserIsCreatedInAnotherOrganizationUnitException()
        {
        }

        public UserIsCreatedInAnotherOrganizationUnitException(string message)
            : base(message)
        {
        }

        public UserIsCreatedInAnotherOrganizationUnitException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used when a serialized instance is rebuilt; it relies entirely on the base constructor
        /// because the class declares no fields.
        /// </summary>
        protected UserIsCreatedInAnotherOrganizationUnitException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
