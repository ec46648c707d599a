using System.ComponentModel;

namespace Renraro.Translation {

    /// <summary>
    /// Specifies the type of translation service to use for language translation operations.
    /// </summary>
    /// <remarks>Use this enumeration to select between different translation providers supported by the
    /// application. Each value represents a distinct translation engine that may offer varying levels of language
    /// coverage, accuracy, and features. This type is typically used to configure translation settings or to determine
    /// which translation backend should be invoked for a given operation.</remarks>
    public enum TranslationServiceType {
        /// <summary>
        /// No translation.
        /// </summary>
        [Description("None")]
        None,
        /// <summary>
        /// Google Translate.
        /// </summary>
        [Description("Google Translate")]
        GoogleTranslate,
        /// <summary>
        /// DeepL.
        /// </summary>
        [Description("DeepL")]
        DeepL
    }

} // end of Translation namespace
