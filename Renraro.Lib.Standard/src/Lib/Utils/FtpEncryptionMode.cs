/*
 * FTP encryption choices: none, automatic, explicit TLS or implicit TLS.
 */
namespace Renraro.Lib.Utils
{
    public enum FtpEncryptionMode
    {
        None,
        Auto,
        ExplicitTLS,
        ImplicitTLS
    }
}
