/*
 * Each member carries a Description attribute with its display text, such as Google Translate.
 */
using System.ComponentModel;

namespace Renraro.Translation
{
    public enum TranslationServiceType
    {
        [Description("None")]
        None,
        [Description("Google Translate")]
        GoogleTranslate,
        [Description("DeepL")]
        DeepL
    }
}
