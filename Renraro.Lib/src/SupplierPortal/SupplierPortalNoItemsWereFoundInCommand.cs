/*
 * Exception type under SupplierPortalArgumentException; its single constructor forwards the
 * message to the base.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalNoItemsWereFoundInCommand : SupplierPortalArgumentException {
    public SupplierPortalNoItemsWereFoundInCommand(string message) : base(message) {
    }
}
