using System.Collections.Generic;

namespace Renraro.Authentication
{
    /// <summary>
    /// Signing key (at least 32 ASCII characters for HS256), issuer and the audiences the validator accepts.
    /// </summary>
    public interface IRenraroTokenConfiguration
    {
        string SecretKey { get; }
        string Issuer { get; }
        IEnumerable<string> ValidAudiences { get; }
    }
}
