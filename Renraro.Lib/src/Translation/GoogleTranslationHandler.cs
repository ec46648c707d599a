/*
 * Sends text to the Google Cloud Translation v2 API through the base class's SendMessage and reads
 * the first translation from the dynamic JSON result. The text is pre- and post-processed by the
 * shared base helpers. Glossaries are not supported here, so GetGlossaries always returns an empty
 * list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Http;
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Renraro.Translation
{
	public class GoogleTranslationHandler : HttpTranslationHandlerBase, ITranslationHandler
	{
		public GoogleTranslationHandler() : this(PHttpClientFactory.Instance)
		{
		}

		internal GoogleTranslationHandler(IPHttpClientFactory httpClientFactory) : base(httpClientFactory)
		{
		}

		#region translate
		public string Translate(string sourceLanguage, string targetLanguage, string translateString, TextFormat textFormat = TextFormat.Unknown, Guid? glossaryId = null)
		{
			// The API key is placed in the query string and is also repeated in the posted form
			// values below.
			Uri uri = new Uri("https://translation.googleapis.com/language/translate/v2?key=" + TranslationSettings.GoogleTranslateAPIKey);

			// An explicit format is used as given; only Unknown is auto-detected. The result sets
			// the format field to html or text.
			TextFormat resultingFormat = textFormat != TextFormat.Unknown ? textFormat : AutoDetectTextFormat(translateString);

			Dictionary<string, string> values = new Dictionary<string, string>
			{
				["key"] = TranslationSettings.GoogleTranslateAPIKey,
				["source"] = sourceLanguage,
				["target"] = targetLanguage,
				["format"] = resultingFormat == TextFormat.Html ? "html" : "text",
				["q"] = PreHandleTextToTranslate(translateString)
			};

			dynamic jsonResult = SendMessage<dynamic>(HttpMethod.Post, uri, null, values);

			// A null response gives a null result instead of an exception.
			if (jsonResult == null)
			{
				return null;
			}

			string translatedString = jsonResult.data.translations[0].translatedText;
			translatedString = PostHandleTextToTranslate(translatedString);
			return translatedString;
		}
		#endregion

		#region Glossaries
		/// <summary>
		/// The glossary list is always empty, but never null, so shared code can handle both
		/// handlers the same way.
		/// </summary>
		public IGlossariesModel GetGlossaries()
		{
			return new GlossariesModel()
			{
				Glossaries = new List<DeepLGlossaryMonolingual>()
			};
		}
		#endregion
	}
}
