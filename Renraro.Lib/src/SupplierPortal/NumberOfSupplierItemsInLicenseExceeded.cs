/*
 * Exception type deriving from SupplierPortalArgumentException whose constructor passes its
 * message to the base.
 */
namespace Renraro.SupplierPortal;
public class NumberOfSupplierItemsInLicenseExceeded : SupplierPortalArgumentException {
    public NumberOfSupplierItemsInLicenseExceeded(string message) : base(message) {
    }
}
