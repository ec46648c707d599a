/*
 * Loads default mail templates embedded as resources in this assembly. Each template is stored as
 * one resource per MailPart, named by getFullResourcePath, and counts as present only when every
 * part exists. GetDefaultMailTemplate checks the requested language, then optionally the fallback
 * language, and reads Subject and Body into a MailTemplate. GetAllEmbeddedTemplates scans resource
 * names to load every language and kind found.
 */
using Renraro.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Renraro.MailTemplateHandling
{
    public static class MailTemplateDefaults
    {
        /// <summary>
        /// Prefix shared by every default template resource name. GetAllEmbeddedTemplates repeats
        /// it as a literal with a trailing dot.
        /// </summary>
        private const string resourcePath = "Renraro.MailTemplate.Resources.DefaultMailTemplates";

        public static bool HasDefaultMailTemplate(MailTemplateKind mailTemplateKind, string language)
        {
            Assembly assembly = getAssembly();
            // Each MailPart value must have a resource, so a single missing part makes the whole
            // template count as absent.
            foreach (MailPart mailPart in Enum.GetValues(typeof(MailPart)))
            {
                string fullResourcePath = getFullResourcePath(mailTemplateKind, language, mailPart);
                if (assembly.GetManifestResourceInfo(fullResourcePath) == null)
                {
                    return false;
                }
            }
            return true;
        }

        public static MailTemplate GetDefaultMailTemplate(MailTemplateKind mailTemplateKind, string language, FallbackKind fallbackKind)
        {
            var fallbackLanguage = FallbackLanguage.GetFallbackLanguage(language);
            // The requested language is tried first. The fallback language is tried only with
            // AllowFallback and only when the requested one lacks a complete set of parts. With
            // language "DE" and DoNotAllowFallback, a missing DE template goes straight to the
            // exception.
            var mailTemplate =
                (HasDefaultMailTemplate(mailTemplateKind, language))
                    ? getMailTemplateFromResource(mailTemplateKind, language)
                    : (fallbackKind == FallbackKind.AllowFallback && HasDefaultMailTemplate(mailTemplateKind, fallbackLanguage))
                        ? getMailTemplateFromResource(mailTemplateKind, fallbackLanguage)
                        : null;

            if (mailTemplate == null)
            {
                throw new DefaultTemplateNotFoundException(mailTemplateKind, language, fallbackKind);
            }

            return mailTemplate;
        }

        private static MailTemplate getMailTemplateFromResource(MailTemplateKind mailTemplateKind, string language)
        {
            string subject = getMailPartFromResource(mailTemplateKind, language, MailPart.Subject);
            string body = getMailPartFromResource(mailTemplateKind, language, MailPart.Body);

            var mailTemplate = new MailTemplate(subject, body, true);

            return mailTemplate;
        }

        /// <summary>
        /// Throws ResourceNotFoundException when the stream is absent; otherwise it reads the whole
        /// resource as UTF-8 text. Disposing the reader also closes the resource stream.
        /// </summary>
        private static string getMailPartFromResource(MailTemplateKind mailTemplateKind, string language, MailPart mailPart)
        {
            Assembly assembly = getAssembly();

            string resourcePath = getFullResourcePath(mailTemplateKind, language, mailPart);

            Stream stream = assembly.GetManifestResourceStream(resourcePath);

            if (stream == null)
            {
                string msg = string.Format("Resource '{0}' does not exist in assembly '{1}'", resourcePath, assembly.GetName());
                throw new ResourceNotFoundException(msg);
            }

            using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
            {
                var result = reader.ReadToEnd();

                return result;
            }
        }

        private static string getFullResourcePath(MailTemplateKind mailTemplateKind, string language, MailPart mailPart)
        {
            // For language "EN", kind AccountActivate and part Subject this gives
            // "Renraro.MailTemplate.Resources.DefaultMailTemplates.EN.AccountActivate.Subject.cshtml".
            var result = string.Format("{0}.{1}.{2}.{3}.cshtml", resourcePath, language, mailTemplateKind, mailPart);
            return result;
        }

        private static Assembly getAssembly()
        {
            // Resources are looked up in the assembly that holds this code, so templates must be
            // embedded there.
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Each language and kind found in the matching resource names yields one template, loaded with fallback disabled. Language
        /// and kind are the first two name segments after the prefix.
        /// </summary>
        public static List<MailTemplate> GetAllEmbeddedTemplates()
        {
            var assebmlyResourceNames = getAssembly().GetManifestResourceNames();
            // Strips the prefix and its dot, leaving names like
            // "EN.AccountActivate.Subject.cshtml".
            var subjectResources = assebmlyResourceNames.Where(r => r.StartsWith("Renraro.MailTemplate.Resources.DefaultMailTemplates.")).Select(r => r.Substring(resourcePath.Length + 1));
            // Distinct compares the anonymous objects by value, so the Subject and Body resources
            // of one language and kind collapse into a single entry.
            var splitted = subjectResources.Select(rn => new { Language = rn.Split('.')[0], MailTemplateKind = rn.Split('.')[1], }).Distinct();

            // ToList runs every load at once. A pair lacking any part makes GetDefaultMailTemplate
            // throw DefaultTemplateNotFoundException, and the whole call fails.
            var allDefaults = splitted.Select(lt => new { Language = lt.Language, MailTemplateKind = SupplierPortalHelper.MailTemplateKindFromString(lt.MailTemplateKind) }).Select(lt => GetDefaultMailTemplate(lt.MailTemplateKind, lt.Language, FallbackKind.DoNotAllowFallback)).ToList();

            return allDefaults;
        }
    }
}
