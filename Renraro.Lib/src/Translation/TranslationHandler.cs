/*
 * Sends text to a Google or DeepL translation handler chosen by the settings, and converts string
 * lists between RTF and HTML. Translate first checks both language codes and reduces them to
 * two-letter ISO names. It skips the service when both codes reduce to the same language, and
 * otherwise applies the first glossary that matches the language pair. The handler instances, the
 * culture table and one RichEditControl are static state that every caller shares.
 */
using DevExpress.XtraRichEdit;
using Renraro.Lib.Exceptions;
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Translation
{
    public static class TranslationHandler
    {
        #region Private members

        /// <summary>
        /// Loaded once. CheckConvertLanguage uses it both to accept two-letter names and to map
        /// full culture names down to them.
        /// </summary>
        private static System.Globalization.CultureInfo[] cultures = System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures);

        private static GoogleTranslationHandler googleTranslationHandler;
        /// <summary>
        /// The handler is created on first access, and that instance is reused for every later
        /// call.
        /// </summary>
        private static GoogleTranslationHandler GoogleTranslationHandler
        {
            get
            {
                googleTranslationHandler = googleTranslationHandler ?? new GoogleTranslationHandler();
                return googleTranslationHandler;
            }
        }

        /// <summary>
        /// Unlike the Google handler, this one is created at type initialization, so the getter
        /// only creates a new handler if the field is null.
        /// </summary>
        private static DeepLTranslationHandler deepLTranslationHandler = new DeepLTranslationHandler();
        private static DeepLTranslationHandler DeepLTranslationHandler
        {
            get
            {
                deepLTranslationHandler = deepLTranslationHandler ?? new DeepLTranslationHandler();
                return deepLTranslationHandler;
            }
        }

        private static RichEditControl conversionRichEditControl = null;
        /// <summary>
        /// A single control serves every conversion. Each string overwrites the document left by
        /// the one before.
        /// </summary>
        private static RichEditControl ConversionRichEditControl
        {
            get
            {
                conversionRichEditControl = conversionRichEditControl ?? new RichEditControl();
                return conversionRichEditControl;
            }
        }

        #endregion Private members

        #region Public static methods

        public static string Translate(TranslationSettings translationSettings, string sourceLanguage, string targetLanguage, string translateString, TextFormat textFormat)
        {
            #region Special premises

            // This check runs on the raw input, so "de" and "DE" throw here. "de" and "de-DE" pass
            // this check, but both reduce to "de", and the check after normalization then returns
            // the text untranslated.
            if (string.Equals(sourceLanguage, targetLanguage, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("The source language " + sourceLanguage + " and target language " + targetLanguage + " are equal!");
            }

            // For example, "en-US" becomes "en", while a bare two-letter code is kept unchanged.
            sourceLanguage = CheckConvertLanguage(sourceLanguage, "source");
            targetLanguage = CheckConvertLanguage(targetLanguage, "target");

            if (string.Equals(sourceLanguage, targetLanguage, StringComparison.OrdinalIgnoreCase))
            {
                return translateString;
            }

            #endregion Special premises

            var translationHandler = GetTranslationHandler(translationSettings);
            // The glossaries are fetched even when the string is empty. If no glossary matches the
            // pair case-insensitively, a null glossary id is passed.
            var glossary = translationHandler.GetGlossaries().Glossaries.FirstOrDefault(g => g.SourceLanguage?.Equals(sourceLanguage, StringComparison.InvariantCultureIgnoreCase) == true && g.TargetLanguage?.Equals(targetLanguage, StringComparison.InvariantCultureIgnoreCase) == true);
            // Null or empty input is returned as is and is never sent to the service.
            if (!string.IsNullOrEmpty(translateString))
                return translationHandler.Translate(sourceLanguage, targetLanguage, translateString, textFormat, glossary?.GlossaryId);
            else
                return translateString;
        }

        /// <summary>
        /// Applies the same checks as the single-string overload, but looks up the handler and
        /// glossary once for the whole list.
        /// </summary>
        public static List<string> Translate(TranslationSettings translationSettings, string sourceLanguage, string targetLanguage, List<string> translateStrings, TextFormat textFormat)
        {
            #region Special premises

            if (string.Equals(sourceLanguage, targetLanguage, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("The source language " + sourceLanguage + " and target language " + targetLanguage + " are equal!");
            }

            sourceLanguage = CheckConvertLanguage(sourceLanguage, "source");
            targetLanguage = CheckConvertLanguage(targetLanguage, "target");

            var translatedStrings = new List<string>();
            if (string.Equals(sourceLanguage, targetLanguage, StringComparison.OrdinalIgnoreCase))
            {
                // The result is a new list holding the same strings, not the caller's list
                // instance.
                translatedStrings.AddRange(translateStrings);
                return translatedStrings;
            }

            #endregion Special premises

            var translationHandler = GetTranslationHandler(translationSettings);
            var glossary = translationHandler.GetGlossaries().Glossaries.FirstOrDefault(g => g.SourceLanguage?.Equals(sourceLanguage, StringComparison.InvariantCultureIgnoreCase) == true && g.TargetLanguage?.Equals(targetLanguage, StringComparison.InvariantCultureIgnoreCase) == true);
            // The output keeps the input order, and null or empty entries stay in place
            // untranslated.
            foreach (var translateString in translateStrings)
            {
                string translatedString = string.IsNullOrEmpty(translateString)
                    ? translateString
                    : translationHandler.Translate(sourceLanguage, targetLanguage, translateString, textFormat, glossary?.GlossaryId);

                translatedStrings.Add(translatedString);
            }

            return translatedStrings;
        }

        /// <summary>
        /// Converts RTF to HTML. ConvertTranslatedStrings below does the reverse, from HTML back to
        /// RTF.
        /// </summary>
        public static List<string> ConvertTranslateStrings(List<string> translateStrings, bool isRTFText) => Convert(translateStrings, rtfToHtml: true, isRTFText);
        public static List<string> ConvertTranslatedStrings(List<string> translatedStrings, bool isRTFText) => Convert(translatedStrings, rtfToHtml: false, isRTFText);

        #endregion Public static methods

        #region Private static methods

        /// <summary>
        /// The given settings are written onto the shared handler instance before it is returned,
        /// so the instance keeps the settings of the most recent call.
        /// </summary>
        private static ITranslationHandler GetTranslationHandler(TranslationSettings translationSettings)
        {
            ArgumentValidation.ThrowIfNull(translationSettings, nameof(translationSettings), null);

            switch (translationSettings.TranslationService)
            {
                case TranslationServiceType.Google:
                    GoogleTranslationHandler.TranslationSettings = translationSettings;
                    return GoogleTranslationHandler;
                case TranslationServiceType.DeepL:
                    DeepLTranslationHandler.TranslationSettings = translationSettings;
                    return DeepLTranslationHandler;
                default:
                    break;
            }

            // Any service type that is not handled by the switch ends up here.
            throw new NotImplementedException(string.Format("Translate error, unknown translation service: {0}", translationSettings.TranslationService));
        }

        /// <summary>
        /// A value that equals any culture's two-letter name is returned unchanged. Otherwise the
        /// value must equal a full culture name such as "de-AT", which maps to "de". A null or
        /// empty value, or an unmatched one, throws.
        /// </summary>
        private static string CheckConvertLanguage(string language, string languageDescription)
        {
            var retVal = language;

            if (string.IsNullOrEmpty(language))
            {
                throw new Exception("The " + languageDescription + " language is not specified!");
            }

            if (!cultures.Any(cul => cul.TwoLetterISOLanguageName.Equals(language, StringComparison.OrdinalIgnoreCase)))
            {
                var culture = cultures.Where(cul => cul.Name.Equals(language, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                if (culture == null)
                    throw new Exception("The " + languageDescription + " language " + language + " is not known!");

                retVal = culture.TwoLetterISOLanguageName;
            }

            return retVal;
        }

        private static List<string> Convert(List<string> strings, bool rtfToHtml, bool isRTFText)
        {
            // When the text is not RTF, the method returns a copy of the list without converting
            // anything.
            if (!isRTFText)
                return strings.ToList();

            var ret = new List<string>();
            foreach (var str in strings)
            {
                string result;
                if (rtfToHtml)
                {
                    // A null entry is loaded as an empty document, so it still yields an output
                    // string and the list keeps its length.
                    ConversionRichEditControl.Document.RtfText = str ?? "";
                    result = ConversionRichEditControl.Document.HtmlText;
                }
                else
                {
                    // The HTML is loaded into the same document, and its RTF form is read back as
                    // the result.
                    ConversionRichEditControl.Document.HtmlText = str ?? "";
                    result = ConversionRichEditControl.Document.RtfText;
                }

                ret.Add(result);
            }
            return ret;
        }

        #endregion Private static methods
    }
}
