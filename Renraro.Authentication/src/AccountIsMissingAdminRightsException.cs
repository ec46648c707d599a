/*
 * A serializable exception type whose constructors all forward to Exception; it adds no fields, so
 * catchers can tell it apart only by its type and message.
 */
using System;
using System.Runtime.Serialization;

namespace Renraro.Authentication
{
    [Serializable]
    public class AccountIsMissingAdminRightsException : Exception
    {
        public AccountIsMissingAdminRightsException()
        {
        }

        public AccountIsMissingAdminRightsException(string message)
            : base(message)
        {
        }

        public AccountIsMissingAdminRightsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; the base class restores the message and inner exception,
        /// and there is no added state to read.
        /// </summary>
        protected AccountIsMissingAdminRightsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
