/*
 * Declares one method that sets a certificate's validity flag, taking a CertificateManager along
 * with the flag.
 */
namespace Renraro.Security
{
    public interface ICertificate
    {
        void SetIsValid(CertificateManager certificateManager, bool isValid);
    }
}
