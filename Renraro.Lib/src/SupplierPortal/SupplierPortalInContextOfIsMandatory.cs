/*
 * Subclass of SupplierPortalArgumentException whose constructor simply hands its message to the
 * base.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalInContextOfIsMandatory : SupplierPortalArgumentException {
    public SupplierPortalInContextOfIsMandatory(string message) : base(message) {
    }
}
