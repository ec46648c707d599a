/*
 * Supplies the secret key, issuer and three audience strings a token generator reads.
 */
namespace Renraro.Authentication
{
    public interface IRenraroTokenGeneratorConfiguration
    {
        string SecretKey { get; }
        string Issuer { get; }
        string Audience { get; }
        string MfaAudience { get; }
        string SupplierAudience { get; }
    }
}
