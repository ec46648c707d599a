/*
 * An authentication exception for expired tokens, built from a localized message and the user id.
 */
using Renraro.Localization;

namespace Renraro
{
    public class PTokenExpiredException : PAuthenticationException
    {
        public PTokenExpiredException(string userId)
            : base(LOC.TEXT(LOC.ID.RENRARO_TOKEN_HAS_EXPIRED), userId)
        {
        }
    }
}
