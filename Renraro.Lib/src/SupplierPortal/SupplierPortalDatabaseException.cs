/*
 * A distinct SupplierPortalBaseException subtype to catch. Its three constructors only forward the
 * optional message and inner exception to the base.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierPortalDatabaseException : SupplierPortalBaseException
    {
        public SupplierPortalDatabaseException() : base() { }
        public SupplierPortalDatabaseException(string message) : base(message) { }
        public SupplierPortalDatabaseException(string message, Exception inner) : base(message, inner) { }
    }
}
