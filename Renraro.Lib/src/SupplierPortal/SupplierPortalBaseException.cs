/*
 * Base exception for the supplier-portal namespace, built on PDeveloperException, with
 * constructors taking nothing, a message, or a message and an inner exception.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierPortalBaseException : PDeveloperException
    {
        public SupplierPortalBaseException()
        {
        }
        public SupplierPortalBaseException(string message)
            : base(message)
        {
        }
        public SupplierPortalBaseException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
