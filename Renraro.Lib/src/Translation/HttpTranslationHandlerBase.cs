/*
 * Shared HTTP plumbing for translation handlers: it turns line breaks into `<br/>` tags before
 * translating and back afterwards, and it guesses HTML versus plain text. It also sends a blocking
 * request limited to five seconds. SendMessage runs SendMessageAsync on a thread-pool task, which
 * gets a client from the injected factory and form-encodes the values. It returns the body as a
 * raw string or as deserialized JSON, and throws when the status is not a success.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Renraro.Lib.Exceptions;
using Renraro.Lib.Http;
using Renraro.Model;

namespace Renraro.Translation
{
    public abstract class HttpTranslationHandlerBase
    {
        private readonly IPHttpClientFactory _httpClientFactory;

        protected HttpTranslationHandlerBase(IPHttpClientFactory httpClientFactory)
        {
            ArgumentValidation.ThrowIfNull(httpClientFactory, "httpClientFactory");
            _httpClientFactory = httpClientFactory;
        }

        public TranslationSettings TranslationSettings { get; set; }

        protected string PreHandleTextToTranslate(string textToTranslate)
        {
            if (textToTranslate == null)
            {
                return null;
            }

            // "\r\n" must be replaced before "\n", otherwise "a\r\nb" would become "a\r<br/>b"
            // instead of "a<br/>b".
            return textToTranslate
                .Replace("\r\n", "<br/>")
                // WKP-25842: Better handling of Enter in HTML format translate 
                .Replace("\n", "<br/>");
        }

        protected string PostHandleTextToTranslate(string textTranslated)
        {
            if (textTranslated == null)
            {
                return null;
            }

            // The tag followed by a space is replaced first so that space is removed as well, e.g.
            // "a<br/> b" becomes "a\r\nb".
            return textTranslated
                .Replace("<br/> ", "\r\n")
                .Replace("<br/>", "\r\n");
        }

        protected T SendMessage<T>(HttpMethod httpMethod, Uri url, AuthenticationHeaderValue authenticationHeaderValue, Dictionary<string, string> values)
        {
            try
            {
                var tokenSource = new CancellationTokenSource();
                // The token cancels the HTTP call after 5000 ms, and the Wait below also gives up
                // after 5000 ms.
                tokenSource.CancelAfter(5000);
                var task = Task.Run(async () => await SendMessageAsync<T>(httpMethod, url, authenticationHeaderValue, values, tokenSource.Token));
                // A TimeoutException thrown here is still inside the try, so the general catch
                // below wraps it in a PException.
                if (!task.Wait(5000))
                {
                    throw new TimeoutException("Translate expired!");
                }

                return task.Result;
            }
            catch (TaskCanceledException tce)
            {
                throw new TimeoutException("Timeout waiting for translation", tce);
            }
            catch (Exception ex)
            {
                // Any other failure, including the ApplicationException for a non-success status,
                // becomes a PException carrying the innermost exception's message.
                throw new PException("Translate API failed! Error: " + ex.GetBaseException().Message, ex);
            }
        }

        protected TextFormat AutoDetectTextFormat(string textToTranslate)
        {
            if (HtmlHandler.ContainsHtml(textToTranslate))
            {
                return TextFormat.Html;
            }
            return TextFormat.PlainText;
        }

        private async Task<T> SendMessageAsync<T>(HttpMethod httpMethod, Uri url, AuthenticationHeaderValue authHeaderValue, Dictionary<string, string> values, CancellationToken cancellationToken)
        {
            IPHttpClient httpClient = _httpClientFactory.CreateHttpClient(url);

            // When values is null the request is sent without a body.
            var content = values != null ? new FormUrlEncodedContent(values) : null;

            var response = await httpClient.SendMessageAsync(httpMethod, url, authHeaderValue, null, content, cancellationToken).ConfigureAwait(false);
            var responseContent = await response.Content.ReadAsStringAsync();

            if (response.IsSuccessStatusCode)
            {
                // In case T is 'string' there's no need to parse the response (which also causes an exception)
                return typeof(T) == typeof(string) ? (T)Convert.ChangeType(responseContent, typeof(T)) : JsonConvert.DeserializeObject<T>(responseContent);
            }

            // For an error status the body is added to the message only when it is not blank, e.g.
            // "Response code: 404 NotFound".
            if (string.IsNullOrWhiteSpace(responseContent))
            {
                throw new ApplicationException(string.Format("Response code: {0} {1}", (int)response.StatusCode, response.StatusCode));
            }
            else
            {
                throw new ApplicationException(string.Format("Response code: {0} {1}. Response message: {2}", (int)response.StatusCode, response.StatusCode, responseContent));
            }
        }
    }
}
