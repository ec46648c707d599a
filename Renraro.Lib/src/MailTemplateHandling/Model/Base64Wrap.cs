/*
 * Whether to wrap a value in ConvertToBase64; not wrapping is the default.
 */
namespace Renraro.MailTemplateHandling.Model
{
    public enum Base64Wrap
    {
        DoNotWrapInConvertToBase64,
        DoWrapInConvertToBase64
    }
}
