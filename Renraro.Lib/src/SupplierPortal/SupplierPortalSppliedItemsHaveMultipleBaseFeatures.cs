/*
 * Exception type derived from SupplierPortalArgumentException that hands its message unchanged to
 * the base constructor.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalSppliedItemsHaveMultipleBaseFeatures : SupplierPortalArgumentException {
    public SupplierPortalSppliedItemsHaveMultipleBaseFeatures(string message) : base(message) {
    }
}
