/*
 * Lists OAuth providers with fixed values: Azure is 0 and Generic is 1.
 */
namespace Renraro.Lib.Http.Auth
{
    public enum OAuthProvider
    {
        Azure = 0,
        Generic = 1
    }
}
