/*
 * Exception type derived from SupplierPortalArgumentException. Its three constructors pass an
 * optional message and inner exception unchanged to the base class, adding only a distinct type to
 * catch.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierIdAndStatusesAreNotAllowedOutsideSupplierItemsRepositoryException : SupplierPortalArgumentException
    {
        public SupplierIdAndStatusesAreNotAllowedOutsideSupplierItemsRepositoryException() : base() { }
        public SupplierIdAndStatusesAreNotAllowedOutsideSupplierItemsRepositoryException(string message) : base(message) { }
        public SupplierIdAndStatusesAreNotAllowedOutsideSupplierItemsRepositoryException(string message, Exception inner) : base(message, inner) { }
    }
}
