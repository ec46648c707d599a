/*
 * Numbers an email's copy kinds from zero: original, To, CC and BCC.
 */
namespace Renraro.Unmanaged {
    internal enum EmailCopyType {
        Original = 0,
        To       = 1,
        CC       = 2,
        BCC      = 3,
    }
}
