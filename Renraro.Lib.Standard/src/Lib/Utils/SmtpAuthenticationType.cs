/*
 * SMTP sign-in choices: none, plain login, or an OAuth2 token obtained through client credentials
 * or a password grant.
 */
namespace Renraro.Lib.Utils
{
    public enum SmtpAuthenticationType
    {
        None,
        PlainLogin,
        OAuth2ClientCredentialsToken,
        OAuth2PasswordToken
    }
}
