/*
 * Holds the sign-in host and the Graph scope; Authority("t1") returns the host followed by "/t1".
 */
namespace Renraro.Authentication
{
    public static class AzureConstants
    {
        public const string AuthorityHost = "https://login.microsoftonline.com";

        public const string GraphUserReadScope = "https://graph.microsoft.com/user.read";

        public static string Authority(string tenantId)
        {
            return $"{AuthorityHost}/{tenantId}";
        }
    }
}
