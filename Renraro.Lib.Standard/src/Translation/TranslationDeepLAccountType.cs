/*
 * The free account is zero and so the default; the handler exposes this as nullable.
 */
namespace Renraro.Translation
{
    public enum TranslationDeepLAccountType
    {
        DeepLFreeAccount,
        DeepLProAccount,
    }
}
