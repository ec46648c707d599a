/*
 * A distinct SupplierPortalBaseException subtype to catch. Its three constructors only forward the
 * optional message and inner exception to the base.
 */
using System;

namespace Renraro.SupplierPortal
{
    public class SupplierPortalSettingException : SupplierPortalBaseException
    {
        public SupplierPortalSettingException() : base() { }
        public SupplierPortalSettingException(string message) : base(message) { }
        public SupplierPortalSettingException(string message, Exception inner) : base(message, inner) { }
    }
}
