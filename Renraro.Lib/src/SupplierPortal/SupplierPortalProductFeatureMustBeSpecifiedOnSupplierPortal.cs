/*
 * Distinct exception type deriving from SupplierPortalArgumentException; the constructor just
 * forwards its message to the base class.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalProductFeatureMustBeSpecifiedOnSupplierPortal : SupplierPortalArgumentException {
    public SupplierPortalProductFeatureMustBeSpecifiedOnSupplierPortal(string message) : base(message) {
    }
}
