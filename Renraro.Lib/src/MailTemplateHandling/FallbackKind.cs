/*
 * Whether a fallback is permitted; AllowFallback is the default zero value.
 */
namespace Renraro.MailTemplateHandling
{
    public enum FallbackKind
    {
        AllowFallback,
        DoNotAllowFallback
    }
}
