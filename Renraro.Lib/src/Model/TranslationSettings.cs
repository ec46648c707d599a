using Renraro.Localization;
using Renraro.Translation;

namespace Renraro.Model
{
    /// <summary>
    /// The translation service chosen in the settings and its keys.
    /// </summary>
    public class TranslationSettings
    {
        public TranslationServiceType TranslationService { get; set; }
        public string GoogleTranslateAPIKey { get; set; }
        public string DeepLAPIKey { get; set; }
        public TranslationDeepLAccountType DeepLAccountType { get; set; }

        /// <summary>
        /// Throws PUserException when the chosen service has no key.
        /// </summary>
        public void Validate()
        {
            if (TranslationService == TranslationServiceType.GoogleTranslate && string.IsNullOrWhiteSpace(GoogleTranslateAPIKey))
                throw new PUserException(LOC.TEXT(LOC.ID.GUI_Settings_Translation_Validation_GoogleTranslateAPIKeyMissing));
            if (TranslationService == TranslationServiceType.DeepL && string.IsNullOrWhiteSpace(DeepLAPIKey))
                throw new PUserException(LOC.TEXT(LOC.ID.GUI_Settings_Translation_Validation_DeepLAPIKeyMissing));
        }
    }
}
