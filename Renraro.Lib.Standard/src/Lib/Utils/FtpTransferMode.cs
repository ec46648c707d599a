/*
 * FTP data-connection choices: automatic, active or passive.
 */
namespace Renraro.Lib.Utils
{
    public enum FtpTransferMode
    {
        Auto,
        Active,
        Passive
    }
}
