/*
 * Raised by ComparisonHelper for differing values or types. Its constructors only forward message
 * and inner exception to SupplierPortalBaseException.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierPortalComparisonException : SupplierPortalBaseException
    {
        public SupplierPortalComparisonException() : base() { }
        public SupplierPortalComparisonException(string message) : base(message) { }
        public SupplierPortalComparisonException(string message, Exception inner) : base(message, inner) { }
    }
}
