/*
 * Exception type deriving from SupplierPortalArgumentException that forwards its message to the
 * base constructor.
 */
namespace Renraro.SupplierPortal;
public class SupplierPortalConfigurationException : SupplierPortalArgumentException {
    public SupplierPortalConfigurationException(string message) : base(message) {
    }
}
