/*
 * Contract for translating text between two languages, with an optional text format and glossary
 * id, and for listing the available glossaries.
 */
using System;

using Renraro.Model;

namespace Renraro.Translation
{
    public interface ITranslationHandler
    {
        TranslationSettings TranslationSettings { get; set; }

        string Translate(string sourceLanguage, string targetLanguage, string translateString, TextFormat textFormat = TextFormat.Unknown, Guid? glossaryId = null);

        IGlossariesModel GetGlossaries();
    }
}
