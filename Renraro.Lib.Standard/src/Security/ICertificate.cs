namespace Renraro.Security
{
    /// <summary>
    /// Represents a certificate entry
    /// </summary>
    public interface ICertificate
    {
        /// <summary>
        /// Records the validity result that the given CertificateManager reached for this
        /// certificate.
        /// </summary>
        void SetIsValid(CertificateManager certificateManager, bool isValid);
    }
}
