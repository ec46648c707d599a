using DevExpress.Utils.Extensions;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace Renraro.Localization
{
	// the idea of this is to replace all the hardcoded GUI texts with the use of LOC.TEXT functionality
	// when you have a language property request you can pass it in the methods else the threat current language is used
	public partial class LOC
	{
		public static readonly Dictionary<LOC.ID, string> TEXTS = new Dictionary<LOC.ID, string>() // Default language translation values. Can be overridden by translation file
		{
			{ ID.NO,							"No" },
			{ ID.YES,							"Yes" },
			{ ID.UNLIMITED,						"Unlimited" },
			{ ID.MODIFIED_BY,					"Modified by" },
		};

		#region Localization Translation JSON file loader

		private const string TRANSLATION_DATA_FILE_LOCATION = "Renraro.Localization.";
		private const int MAX_TRANSLATION_LENGTH = 10000;
		private static readonly object lockObj_TransDataReadWrite = new object();
		private static System.Globalization.CultureInfo threadCulture;
		private static Dictionary<string, Dictionary<ID, translationData>> localizedLanguageDic = new Dictionary<string, Dictionary<ID, translationData>>(); // Language - Translations in this language
		public const string SUPPORTED_LANGUAGE_EN = "en";
		public static List<string> SUPPORTED_LANGUAGES = new List<string>() 
		{
			SUPPORTED_LANGUAGE_EN, // Default language
			"bg", "bg-BG",		   // Bulgarian
			"da", "da-DK",         // Danish
			"de", "de-DE",         // German
			"es", "es-ES",         // Spanish
			"fi", "fi-FI",         // Finnish
			"fr", "fr-FR",         // French
			"it", "it-IT",         // Italian
			"nb", "nb-NO", "nb-CA", // Norwegian Bokmal
			"nl", "nl-NL",         // Dutch
			"nn", "nn-NO",         // Norwegian Nynorsk
			"pl", "pl-PL",         // Polish
			"pt", "pt-PT", "pt-BR", // Portuguese
			"ro", "ro-RO",         // Romanian
			"sk", "sk-SK",         // Slovak
			"sr", "sr-SR",         // Serbian
			"sv", "sv-SE",         // Swedish
			"tr", "tr-TR",         // Turkish
			"uk", "uk-UA"          // Ukrainian
		};

		/// <summary>
		/// A missing resource for the language silently falls back to en.json. A malformed JSON
		/// file makes JObject.Parse throw, and that exception is not caught.
		/// </summary>
		public static JObject LoadLanguageJson(string language)
		{
			string strTranslationFile = null;
			try
			{
				// This can thow an excpetion if language file is not implemented for given language
				strTranslationFile = Do.GetRessource(TRANSLATION_DATA_FILE_LOCATION + language + ".json", true, Encoding.UTF8);
			}
			catch (Exception)
			{
				// Return default English language translation if language specific file is not found
				strTranslationFile = Do.GetRessource(TRANSLATION_DATA_FILE_LOCATION + LOC.SUPPORTED_LANGUAGE_EN + ".json", true, Encoding.UTF8);
			}
			JObject translationJson = JObject.Parse(strTranslationFile);
			return translationJson;
		}

		public static void InitializeTranslationsFromJson(string language)
		{
			lock (lockObj_TransDataReadWrite)
			{
				// The captured culture is kept in a static field so that
				// getTranslationDataForTransId can resolve a null language to the same cache key
				// used here. A later call from a thread with another UI culture overwrites it.
				threadCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				var tempLanguage = language ?? threadCulture.Name;

				// The cache is keyed by the requested name, not the resolved one. "de-AT" and "de"
				// therefore get separate entries, even though both load de.json.
				if (localizedLanguageDic.ContainsKey(tempLanguage)) return;

				// Check if translation language is supported, if not take only language and no culture information. ex en-US -> en
				string translationLanguage = getSupportedLanguage(tempLanguage, threadCulture);
				JObject translationData = LoadLanguageJson(translationLanguage);
				if (translationData == null)
					return;

				Dictionary<ID, translationData> localizedTextsDic = new Dictionary<ID, translationData>();
				translationData.Properties().ForEach(translation =>
					extractTranslationsFromPropertyValues(translation.Values(), translation.Name, localizedTextsDic));
				localizedLanguageDic.Add(tempLanguage, localizedTextsDic);
			}
		}

		/// <summary>
		/// When the requested name is the thread culture's own name, the search walks that culture's
		/// parent chain ("de-AT" on a de-AT thread goes to "de"). Otherwise the last subtag of the
		/// requested name is removed ("de-AT" on an en-US thread also gives "de"). A name with no
		/// subtag left, or the invariant culture, gives English.
		/// </summary>
		private static string getSupportedLanguage(string languageTemp, CultureInfo threadCulture)
		{
			if (!SUPPORTED_LANGUAGES.Contains(languageTemp))
			{
				if (threadCulture.Parent != null && !string.IsNullOrEmpty(threadCulture.Name)
					&& string.Equals(threadCulture.Name, languageTemp, StringComparison.OrdinalIgnoreCase))
				{
					// The recursion follows threadCulture's parents when it matches languageTemp.
					return getSupportedLanguage(threadCulture.Parent.Name, threadCulture.Parent);
				}
				else if (languageTemp.LastIndexOf('-') > 0)
				{
					// Otherwise the last subtag of the requested language is removed.
					return getSupportedLanguage(languageTemp.Substring(0, languageTemp.LastIndexOf('-')), CultureInfo.InvariantCulture);
				}
				else
				{
					return LOC.SUPPORTED_LANGUAGE_EN;
				}

			}
			else return languageTemp;
		}

		#endregion

		public static string TEXT(ID id, params object[] parameters)
		{
			string defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
			return processText(null, id, defaultText, parameters);
		}

		public static string TEXT(string language, ID id, params object[] parameters)
		{
			string defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
			return processText(language, id, defaultText, parameters);
		}

		public static string TEXTLKJ(string language, ID id, params object[] parameters)
		{
			string defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
			return processText(language, id, defaultText, parameters);
		}

		/// <summary>
		/// Uses the default text only. An unknown ID gives an empty list rather than an exception.
		/// </summary>
		public static List<string> GetNumberOfParameters(ID id)
		{
			string defaultText = TEXTS.ContainsKey(id) ? TEXTS[id] : null;
			List<string> numberOfParameters = getPlaceholdersFromTheTemplate(defaultText);
			return numberOfParameters;
		}

		#region Helper Classes

		private class translationData
		{
			public ID ID { get; set; }
			public string DefaultCodeTemplate { get; set; }
			public string DefaultTemplate { get; set; }
			public string LocalizedTemplate { get; set; }
		}

		private static void extractTranslationsFromPropertyValues(
			IJEnumerable<JToken> translation, string name, Dictionary<ID, translationData> localizedTextsDic)
		{
			foreach (JToken child in translation)
			{
				string newPropertyValue = name;
				if (child.HasValues)
				{
					// Nested JSON objects are flattened by joining keys with '_'. For example,
					// {"MODIFIED":{"BY":"x"}} becomes the key MODIFIED_BY, matching an ID name.
					newPropertyValue += "_" + ((JProperty)child).Name; // Concat Property name
					extractTranslationsFromPropertyValues(child.Values(), newPropertyValue, localizedTextsDic);
				}
				else
				{
					extractTranslationToLocalizedDictionary(newPropertyValue, child.Value<string>(), localizedTextsDic);
				}
			}
		}

		private static void extractTranslationToLocalizedDictionary(
			string name, string value, Dictionary<ID, translationData> localizedTextsDic)
		{
			// Keys that do not parse as an ID are silently ignored.
			if (Enum.TryParse(name, out LOC.ID id))
			{
				translationData td = new translationData() { ID = id, DefaultCodeTemplate = "", DefaultTemplate = "", LocalizedTemplate = "" };
				// Add translation only if no translation exists in localizedDic for same id. Needed for for separation of words
				if (!localizedTextsDic.ContainsKey(td.ID))
				{
					// An ID found in the JSON but missing from TEXTS gets an empty default.
					td.DefaultTemplate = TEXTS.ContainsKey(td.ID) ? TEXTS[td.ID] ?? "" : "";
					td.LocalizedTemplate = value ?? "";
					localizedTextsDic.Add(td.ID, td);
				}
			}
		}

		/// <summary>
		/// Placeholders are taken only from the English default text. Parameters are bound by
		/// position to the unique names in order of first appearance. For example, "{a} of {b} {a}"
		/// yields [a, b], so TEXT(id, 1, 2) gives "1 of 2 1". A translation may reorder or repeat
		/// the names, but it must not introduce new ones.
		/// </summary>
		private static string processText(string language, ID id, string defaultText, object[] parameters)
		{
			if (string.IsNullOrWhiteSpace(defaultText))
				throw new Exception(string.Format("Translation ID: {0}, language: {1} - " +
					"Default text must be defined.", id, language));

			// Get all placeholders from the template
			// If the placeholders are doubled use just one
			List<string> placeholdersFromTemplate = getPlaceholdersFromTheTemplate(defaultText);

			// Calculate parameters count and placeholders count
			int paramCount = (parameters == null || parameters.Length == 0) ? 0 : parameters.Length;
			int placeholdersCount = (placeholdersFromTemplate == null || placeholdersFromTemplate.Count == 0) ? 0 : placeholdersFromTemplate.Count;

			// Compare the count of parameters and the placeholders from the template
			if (paramCount != placeholdersCount)
			{
				throw new Exception(string.Format("Translation ID: {0}, language: {1} - " +
					"Placeholder in default text count and parameter count do not match. ", id, language) +
					"Only unique placeholders must be defined as parameters and all unique placeholders must have a parameter.");
			}

			// The lookup is case-insensitive, matching the parser, so "{Count}" in a translation
			// finds "count".
			Dictionary<string, object> placeholderWithData = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			translationData translationData;
			if (paramCount > 0)
			{
				for (int i = 0; i < placeholdersFromTemplate.Count; i++)
				{
					placeholderWithData.Add(placeholdersFromTemplate[i], parameters[i]);
				}
			}

			// Loading happens before every lookup. A repeated language returns early from the
			// cache check.
			language = language ?? System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
			InitializeTranslationsFromJson(language);
			translationData = getTranslationDataForTransId(language, id);
			// This writes into the cached shared object. The value comes from TEXTS, so repeated
			// calls write the same text.
			translationData.DefaultCodeTemplate = defaultText ?? "";

			// Fallback order is: the translation from JSON, then the TEXTS value stored at load
			// time, then the default text passed in. The last branch is reached only if all three
			// are empty.
			if (paramCount == 0)
			{
				// return translation
				if (!string.IsNullOrEmpty(translationData.LocalizedTemplate))
					return translationData.LocalizedTemplate;
				else if (!string.IsNullOrEmpty(translationData.DefaultTemplate))
					return translationData.DefaultTemplate;
				else if (!string.IsNullOrEmpty(translationData.DefaultCodeTemplate))
					return translationData.DefaultCodeTemplate;
				else
					return translationData.ID.ToString() ?? "";
			}
			else
			{
				// return translation with placeholders
				if (!string.IsNullOrEmpty(translationData.LocalizedTemplate))
					return addParameters(translationData.LocalizedTemplate, placeholderWithData);
				else if (!string.IsNullOrEmpty(translationData.DefaultTemplate))
					return addParameters(translationData.DefaultTemplate, placeholderWithData);
				else if (!string.IsNullOrEmpty(translationData.DefaultCodeTemplate))
					return addParameters(translationData.DefaultCodeTemplate, placeholderWithData);
				else
					return translationData.ID.ToString() ?? "";
			}
		}

		private static translationData getTranslationDataForTransId(string language, ID id)
		{
			lock (lockObj_TransDataReadWrite)
			{
				var tempLanguage = language ?? threadCulture.Name;
				localizedLanguageDic.TryGetValue(tempLanguage, out Dictionary<ID, translationData> localizedTextsDic);
				if (localizedTextsDic != null && localizedTextsDic.ContainsKey(id))
					return localizedTextsDic[id];
			}
			// An ID missing from the JSON gets a fresh empty entry. Its text then comes only from
			// DefaultCodeTemplate.
			return new translationData() { ID = id, DefaultCodeTemplate = "", DefaultTemplate = "", LocalizedTemplate = "" };

		}

		/// <summary>
		/// Returns unique names in first-seen order, compared case-insensitively. This order
		/// defines which parameter fills which name.
		/// </summary>
		private static List<string> getPlaceholdersFromTheTemplate(string templateText)
		{
			// Check if the Template has placeholders -> whatever between two curlys
			// The parser must not read anything where the template is somehow wrong as 
			// an open curly bracket without a close one or a double open cury `{{`
			HashSet<string> usedPlaceholders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			// Always return array
			List<string> parameterList = new List<string>();
			if (string.IsNullOrEmpty(templateText)) return parameterList;

			int headPosition;
			int tailPosition = 0;
			while (true)
			{
				headPosition = templateText.IndexOf('{', tailPosition);
				if (headPosition == -1) // Is there one at all?
				{
					break;
				}
				// A "{{" is an escaped brace and is skipped together with its second brace.
				if (templateText.Length > (headPosition + 1) && templateText[headPosition + 1] == '{')
				{
					// We found a escaped curly bracket, not a template -> continue after this
					tailPosition = headPosition + 2;
					continue;
				}
				// We found a real template bracket
				tailPosition = headPosition + 1;
				headPosition = templateText.IndexOf('}', tailPosition);
				// An unclosed '{' ends parsing. Any text after it is not treated as a placeholder.
				if (headPosition == -1)
				{
					// There is no closing bracket, no need to keep searching
					break;
				}
				// "}}" directly after a name is rejected, since it cannot be told apart from an
				// escaped closing brace.
				if (templateText.Length > (headPosition + 1) && templateText[headPosition + 1] == '}')
				{
					throw new Exception("Invalid use of placeholders in text '" + templateText + "'. Closing '}' not found.");
				}
				// We might have a real parameter
				// Get the name
				var paramName = templateText.Substring(tailPosition, headPosition - tailPosition);

				if (string.IsNullOrWhiteSpace(paramName))
				{
					throw new Exception("Invalid empty placeholder name found in text '" + templateText + "'.");
				}
				// Only letters and digits are allowed. Names with spaces, '_' or format specifiers
				// such as "{0:N2}" throw.
				if (!paramName.All(char.IsLetterOrDigit))
				{
					throw new Exception("Invalid placeholder name found in text '" + templateText + "'. Only letters and numbers are allowed in placeholder name.");
				}

				if (!usedPlaceholders.Contains(paramName))
				{
					usedPlaceholders.Add(paramName);
					parameterList.Add(paramName);
				}
				tailPosition = headPosition + 1;
			}
			return parameterList;

		}

		private static string addParameters(string translationTemplate, Dictionary<string, object> placeholderData)
		{
			if (placeholderData == null || placeholderData.Count == 0 || string.IsNullOrEmpty(translationTemplate))
				throw new Exception("Invalid template or placeholder data");

			// Prepare the output
			StringBuilder buffOut = new StringBuilder(translationTemplate.Length + 1000);
			// Is sometimes too small, so grow if needed.
			int inIndex;      // Start of placeholder
			int outIndex;     // End of placeholder
			int startIndex = 0; // Start of text to find the next placeholder
			while (true)
			{
				// Caps the output at MAX_TRANSLATION_LENGTH characters. Any remaining template is
				// then appended unprocessed after the loop.
				if (buffOut.Length > LOC.MAX_TRANSLATION_LENGTH)
				{
					// Result way too long. Wrong build. Something must have lead to an endless loop
					break;
				}
				inIndex = translationTemplate.IndexOf('{', startIndex);
				// Is there one at all?
				if (inIndex == -1)
				{
					break;
				}
				if (translationTemplate.Length > (inIndex + 1) && translationTemplate[inIndex + 1] == '{')
				{
					// We found a escaped curly bracket, not a placeholder -> continue after this
					buffOut.Append(translationTemplate.Substring(startIndex, inIndex - startIndex + 1));
					startIndex = inIndex + 2;
				}
				else
				{
					// We found a real placeholder
					buffOut.Append(translationTemplate.Substring(startIndex, inIndex - startIndex));
					startIndex = inIndex + 1;
					outIndex = translationTemplate.IndexOf('}', startIndex);
					if (outIndex == -1)
					{
						// There is no closing curly bracket, no need to keep searching
						startIndex--;
						break;
					}
					if (translationTemplate.Length > (outIndex + 1) && translationTemplate[outIndex + 1] == '}')
					{
						throw new Exception("Invalid use of placeholders in text '" + translationTemplate + "'. Closing '}' not found.");
					}
					// We might have a real placeholder
					// Get the placeholder
					string placeholder = translationTemplate.Substring(startIndex, outIndex - startIndex);
					if (string.IsNullOrWhiteSpace(placeholder))
					{
						throw new Exception("Invalid empty placeholder name found in text '" + translationTemplate + "'.");
					}
					// A name present in the translation but not in the default text throws here.
					// Translations must use only the default text's placeholders.
					if (!placeholderData.TryGetValue(placeholder, out object data))
					{
						throw new Exception("Invalid placeholder name found '" + placeholder + "'.");
					}
					buffOut.Append(data);

					startIndex = outIndex + 1;
				}
			}
			// Copies the text after the last placeholder. A '}' outside a placeholder is kept as
			// is, so "}}" is not unescaped.
			buffOut.Append(translationTemplate.Substring(startIndex));
			string r = buffOut.ToString();

			if (string.IsNullOrEmpty(r)) throw new Exception("Empty text");

			return r;
		}

		#endregion
	}
}
