/*
 * Holds the chosen translation service, its keys and DeepL account kind, and lists glossaries or
 * translates text.
 */
namespace Renraro.Translation
{
    public interface ITranslationHandler
    {
        TranslationServiceType? TranslationService { get; set; }
        string GoogleTranslateAPIKey { get; set; }
        string DeepLAPIKey { get; set; }
        TranslationDeepLAccountType? DeepLAccountType { get; set; }
        IGlossariesModel GetGlossaries();
        /// <summary>
        /// Omitted arguments fall back to Unknown format and no glossary.
        /// </summary>
        string Translate(string sourceLanguage, string targetLanguage, string translateString,
            TextFormat textFormat = TextFormat.Unknown, System.Guid? glossaryId = null);
    }
}
