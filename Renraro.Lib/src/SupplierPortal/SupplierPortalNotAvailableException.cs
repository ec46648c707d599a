/*
 * Two supplier-portal exceptions. SupplierPortalNotAvailableException derives from
 * SupplierPortalArgumentException. FunctionalityNotAvailableException has a factory that builds
 * its message from a name, so "Export" gives "Export functionality is not available when querying
 * data for a Supplier".
 */
namespace Renraro.SupplierPortal
{
    public class SupplierPortalNotAvailableException : SupplierPortalArgumentException
    {
        public SupplierPortalNotAvailableException(string message)
            : base(message)
        { }
    }

    public class FunctionalityNotAvailableException : SupplierPortalBaseException
    {
        public static FunctionalityNotAvailableException CreateFromFunctionalityName(string functionality)
        {
            var e = new FunctionalityNotAvailableException(functionality + " functionality is not available when querying data for a Supplier");
            return e;
        }
        public FunctionalityNotAvailableException(string message)
            : base(message)
        { }
    }
}
