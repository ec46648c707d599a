/*
 * Sends translation and glossary requests to the DeepL REST API. Every request goes through
 * sendMessageDeepLUrls, which picks the base address from the account type in the inherited
 * TranslationSettings, adds query parameters and the auth header, and then calls the base class's
 * SendMessage. Translation uses the v2 endpoint and glossary calls use the v3 default. A
 * glossary's dictionaries are flattened into one DeepLGlossaryMonolingual per language pair. Each
 * public operation first checks that TranslationSettings is set.
 */
using AngleSharp.Common;
using Renraro.Lib.Exceptions;
using Renraro.Lib.Http;
using Renraro.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;

namespace Renraro.Translation
{
	public class DeepLTranslationHandler : HttpTranslationHandlerBase, ITranslationHandler
	{
		#region ApiBaseUri

		private const string DeepLProApiUriV2 = "https://api.deepl.com/v2";
		private const string DeepLFreeApiUriV2 = "https://api-free.deepl.com/v2";

		private const string DeepLProApiUriV3 = "https://api.deepl.com/v3";
		private const string DeepLFreeApiUriV3 = "https://api-free.deepl.com/v3";

		#endregion ApiBaseUri

		/// <summary>
		/// The public constructor uses the shared factory instance; the internal overload lets
		/// another factory be passed in.
		/// </summary>
		public DeepLTranslationHandler() : this(PHttpClientFactory.Instance)
		{
		}

		internal DeepLTranslationHandler(IPHttpClientFactory httpClientFactory) : base(httpClientFactory)
		{
		}

		#region Translate

		public string Translate(string sourceLanguage, string targetLanguage, string translateString, TextFormat textFormat = TextFormat.Unknown, Guid? glossaryId = null)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			Dictionary<string, string> values = new()
			{
				["source_lang"] = sourceLanguage,
				["target_lang"] = targetLanguage,
				["text"] = PreHandleTextToTranslate(translateString)
			};

			// glossary_id is sent only when a glossary is given, so a plain translation carries no
			// glossary field.
			if (glossaryId != null)
			{
				values.Add("glossary_id", glossaryId.ToString());
			}

			// An explicit format wins; only Unknown falls back to auto-detection. HTML input gets
			// tag_handling so that DeepL keeps the markup.
			if ((textFormat != TextFormat.Unknown ? textFormat : AutoDetectTextFormat(translateString)) == TextFormat.Html)
			{
				values.Add("tag_handling", "html");
			}

			// The true argument routes this call to the v2 base address, while all glossary calls
			// use the v3 default.
			DeepLTranslationsModel translationsModel = sendMessageDeepLUrls<DeepLTranslationsModel>(HttpMethod.Post, "/translate", null, values, true);
			string translatedString = translationsModel.Translations[0].Text;
			return PostHandleTextToTranslate(translatedString);
		}

		#endregion Translate

		#region Glossaries

		public IGlossariesModel GetGlossaries()
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			DeepLGlossariesModel glossaries = sendMessageDeepLUrls<DeepLGlossariesModel>(HttpMethod.Get, "/glossaries");
			// Glossaries are sorted newest first before flattening. Because the later OrderBy is
			// stable, rows with the same language combination stay in this order.
			IOrderedEnumerable<IGlossaryModel> wrappedGlossaries = glossaries.Glossaries.Select(g => (IGlossaryModel)g).OrderByDescending(g => g.CreationTime);
			return new GlossariesModel()
			{
				Glossaries = parseToMonolingual(wrappedGlossaries)
			};
		}

		/// <summary>
		/// Turns each glossary into one row per dictionary, copying the glossary fields onto each
		/// row. A glossary with dictionaries en→de and de→en gives two rows, each with
		/// DictionaryCount 2.
		/// </summary>
		private List<DeepLGlossaryMonolingual> parseToMonolingual(IEnumerable<IGlossaryModel> glossaries)
		{
			List<DeepLGlossaryMonolingual> glossariesMono = new List<DeepLGlossaryMonolingual>();
			foreach (IGlossaryModel g in glossaries)
			{
				// A glossary without dictionaries still gets one row, with no languages and
				// DictionaryCount 0, so it remains visible in the list.
				if (!g.Dictionaries.Any())
				{
					glossariesMono.Add(new DeepLGlossaryMonolingual()
					{
						GlossaryId = g.GlossaryId,
						Name = g.Name,
						Ready = g.Ready,
						CreationTime = g.CreationTime,
						DictionaryCount = g.Dictionaries.Count(),
						Format = g.Format
					});
				}
				else
				{
					foreach (DeepLGlossaryDictionaryModel d in g.Dictionaries)
					{
						glossariesMono.Add(new DeepLGlossaryMonolingual()
						{
							GlossaryId = g.GlossaryId,
							Name = g.Name,
							Ready = g.Ready,
							SourceLanguage = d.SourceLanguage,
							TargetLanguage = d.TargetLanguage,
							CreationTime = g.CreationTime,
							EntryCount = d.EntryCount,
							DictionaryCount = g.Dictionaries.Count(),
							Format = g.Format,
							LanguageCombination = d.LanguageCombination
						});
					}
				}
			}

			return glossariesMono.OrderBy(g => g.LanguageCombination).ToList();
		}

		public string GetGlossaryEntries(Guid glossaryId, string sourceLanguage, string targetLanguage)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			// Without both languages no dictionary can be chosen, so an empty string is returned
			// and no request is made.
			if (string.IsNullOrWhiteSpace(sourceLanguage) || string.IsNullOrWhiteSpace(targetLanguage))
			{
				return "";
			}

			Dictionary<string, string> queryParams = new Dictionary<string, string>()
			{
				["source_lang"] = sourceLanguage ?? "",
				["target_lang"] = targetLanguage ?? "",
			};
			// Only the first dictionary in the response is used. If the response has no
			// dictionary, the result is null rather than an empty string.
			return sendMessageDeepLUrls<DeepLGlossaryEntriesModel>(HttpMethod.Get, $"/glossaries/{glossaryId}/entries", queryParams).Dictionaries.FirstOrDefault()?.Entries;
		}

		public DeepLGlossaryMonolingual GetGlossary(Guid glossaryId, string sourceLanguage, string targetLanguage)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			DeepLGlossaryModel glossary = sendMessageDeepLUrls<DeepLGlossaryModel>(HttpMethod.Get, $"/glossaries/{glossaryId}");
			string entries = GetGlossaryEntries(glossaryId, sourceLanguage, targetLanguage);
			// The glossary is flattened and the row for the requested pair is chosen, ignoring
			// case. The result is null when the pair has no dictionary, and then the fetched
			// entries are dropped.
			var deeplGlossary = parseToMonolingual(new List<IGlossaryModel>() { glossary }).FirstOrDefault(g => string.Equals(g.SourceLanguage, sourceLanguage, StringComparison.InvariantCultureIgnoreCase) && string.Equals(g.TargetLanguage, targetLanguage, StringComparison.InvariantCultureIgnoreCase));
			if (deeplGlossary != null)
			{
				deeplGlossary.Entries = entries;
			}

			return deeplGlossary;
		}

		public void CreateGlossaryAndDictionary(DeepLGlossaryMonolingual deepLGlossary)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			// Creation takes two requests: an empty named glossary first, then its dictionary. The
			// new id is written back onto the caller's object because createDictionary builds its
			// path from it.
			DeepLGlossaryModel glossary = createGlossary(deepLGlossary);
			deepLGlossary.GlossaryId = glossary.GlossaryId;
			try
			{
				createDictionary(deepLGlossary);
			}
			catch
			{
				//If the dictionary creation fails delete the glossary again
				DeleteGlossary(deepLGlossary.GlossaryId.Value, null, null);
				// A bare throw rethrows the original exception once the rollback has run.
				throw;
			}
		}

		private DeepLGlossaryModel createGlossary(DeepLGlossaryMonolingual deepLGlossary)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			Dictionary<string, string> values = new()
			{
				["name"] = deepLGlossary.Name
			};

			return sendMessageDeepLUrls<DeepLGlossaryModel>(HttpMethod.Post, "/glossaries", null, values: values);
		}

		private string createDictionary(DeepLGlossaryMonolingual deepLGlossary)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			Dictionary<string, string> values = new()
			{
				["source_lang"] = deepLGlossary.SourceLanguage,
				["target_lang"] = deepLGlossary.TargetLanguage,
				["entries"] = deepLGlossary.Entries,
				["entries_format"] = $"{deepLGlossary.Format}"
			};

			// Uses PUT on the glossary's dictionaries path with the object's language pair,
			// entries and format. GlossaryId must already be set.
			return sendMessageDeepLUrls<string>(HttpMethod.Put, $"/glossaries/{deepLGlossary.GlossaryId}/dictionaries", null, values: values);
		}

		public void EditGlossary(DeepLGlossaryMonolingual deepLGlossary)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			// Editing re-sends the dictionary for the object's language pair through the same PUT
			// used at creation.
			createDictionary(deepLGlossary);
		}

		public void DeleteGlossary(Guid glossaryId, string sourceLanguage, string targetLanguage)
		{
			ArgumentValidation.ThrowIfNull(TranslationSettings, nameof(TranslationSettings));

			// With both languages given, only that pair's dictionary is deleted first. With either
			// one missing, as in the rollback from CreateGlossaryAndDictionary, this step is
			// skipped.
			if (!string.IsNullOrWhiteSpace(sourceLanguage) && !string.IsNullOrWhiteSpace(targetLanguage))
			{
				Dictionary<string, string> queryParams = new Dictionary<string, string>()
				{
					["source_lang"] = sourceLanguage ?? "",
					["target_lang"] = targetLanguage ?? ""
				};
				sendMessageDeepLUrls<string>(HttpMethod.Delete, $"/glossaries/{glossaryId}/dictionaries", queryParams, shouldUseV2Endpoint: false);
			}

			// The glossary is fetched again, and it is deleted only when no dictionary is left.
			// For example, deleting the only en→de dictionary removes the glossary as well.
			DeepLGlossaryModel glossary = sendMessageDeepLUrls<DeepLGlossaryModel>(HttpMethod.Get, $"/glossaries/{glossaryId}/");
			if (!glossary.Dictionaries.Any())
			{
				sendMessageDeepLUrls<string>(HttpMethod.Delete, $"/glossaries/{glossaryId}");
			}
		}

		#endregion Glossaries

		/// <summary>
		/// shouldUseV2Endpoint defaults to false, so callers get v3 unless they ask for v2. An
		/// account type other than Free or Pro throws before any request is sent.
		/// </summary>
		private T sendMessageDeepLUrls<T>(HttpMethod httpMethod, string path, Dictionary<string, string> queryParams = null, Dictionary<string, string> values = null, bool shouldUseV2Endpoint = false)
		{
			string baseUrl = TranslationSettings.DeepLAccountType switch
			{
				TranslationDeepLAccountType.Free => shouldUseV2Endpoint ? DeepLFreeApiUriV2 : DeepLFreeApiUriV3,
				TranslationDeepLAccountType.Pro => shouldUseV2Endpoint ? DeepLProApiUriV2 : DeepLProApiUriV3,
				_ => throw new Exception("The DeepL Account Type is not valid")
			};

			// The query string of the joined address is parsed into a collection, the given
			// parameters are set or overwritten, and the collection is encoded back into the
			// address.
			UriBuilder builder = new UriBuilder(new Uri(baseUrl + path));
			NameValueCollection nvc = HttpUtility.ParseQueryString(builder.Query);
			if (queryParams != null)
			{
				foreach (KeyValuePair<string, string> kvp in queryParams)
				{
					nvc[kvp.Key] = kvp.Value;
				}
			}
			builder.Query = nvc.ToString();

			// DeepL expects the API key as the parameter of a DeepL-Auth-Key authorization scheme
			// rather than as a query value.
			AuthenticationHeaderValue authorizationHeader = new AuthenticationHeaderValue("DeepL-Auth-Key", TranslationSettings.DeepLAPIKey);
			return SendMessage<T>(httpMethod, builder.Uri, authorizationHeader, values);
		}
	}
}
