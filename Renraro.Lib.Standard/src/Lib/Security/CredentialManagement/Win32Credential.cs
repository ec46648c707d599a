/*
 * Uint enums for credential kind and persistence scope with fixed numeric values; CredentialType
 * starts at None = 0, while persistence starts at 1.
 */
namespace Renraro.Lib.Security.CredentialManagement
{
    public enum CredentialType : uint
    {
        None = 0,
        Generic = 0x1,
        DomainPassword = 0x2,
        DomainCertificate = 0x3,
        DomainVisiblePassword = 0x4
    }

    public enum PersistenceType : uint
    {
        Session = 1,
        LocalComputer = 2,
        Enterprise = 3
    }
}
