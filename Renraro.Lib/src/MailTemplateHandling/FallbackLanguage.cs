/*
 * Gives the fallback template language, which is "EN" for any input.
 */
namespace Renraro.MailTemplateHandling
{
    public static class FallbackLanguage
    {
        public static string GetFallbackLanguage(string language)
        {
            var result = "EN";
            return result;
        }
    }
}
