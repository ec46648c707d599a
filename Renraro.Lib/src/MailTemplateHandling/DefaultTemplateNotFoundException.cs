/*
 * Exception raised when no embedded default mail template exists for a kind and language. It keeps
 * the kind, language and fallback setting as public fields and builds its message from them when
 * it is constructed.
 */
using Renraro.Lib.Exceptions;
using Renraro.Model;
using System;

namespace Renraro.MailTemplateHandling
{
    public class DefaultTemplateNotFoundException : Exception
    {
        public readonly MailTemplateKind MailTemplateKind;

        public readonly string Language;

        public readonly FallbackKind FallbackKind;

        public DefaultTemplateNotFoundException(MailTemplateKind mailTemplateKind, string language, FallbackKind fallbackKind) : base(getMessage(mailTemplateKind, language, fallbackKind))
        {
            this.MailTemplateKind = mailTemplateKind;
            this.Language = language;
            this.FallbackKind = fallbackKind;
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before any field is set. For
        /// kind AccountActivate, language "DE" and AllowFallback, the message ends "...in language
        /// DE. Allowing fallback to EN."
        /// </summary>
        private static string getMessage(MailTemplateKind mailTemplateKind, string language, FallbackKind fallbackKind)
        {
            var fallback = FallbackLanguage.GetFallbackLanguage(language);
            var result = string.Format("No default template was found for {0} {1} in language {2}. ", nameof(MailTemplateKind), mailTemplateKind, language);
            result += (fallbackKind == FallbackKind.AllowFallback) ? "Allowing fallback to " + fallback + "." : "Not allowing fallback.";
            return result;
        }
    }
}
