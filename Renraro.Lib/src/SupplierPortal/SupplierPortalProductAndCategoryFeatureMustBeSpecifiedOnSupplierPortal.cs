/*
 * Narrows SupplierPortalArgumentException into a distinct exception type, with a constructor that
 * passes the message straight to the base.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalProductAndCategoryFeatureMustBeSpecifiedOnSupplierPortal : SupplierPortalArgumentException {
    public SupplierPortalProductAndCategoryFeatureMustBeSpecifiedOnSupplierPortal(string message) : base(message) {
    }
}
