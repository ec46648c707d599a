/*
 * Returns the display name of a culture id. When CultureInfo throws CultureNotFoundException, it
 * falls back to the MSG "unknown culture" text, which includes the id.
 */
using System.Globalization;

namespace Renraro.Utils
{
    public static class CultureHelper
    {
        public static string GetDisplayNameForCulture(string cultureId)
        {
            CultureInfo culture;
            try
            {
                culture = new CultureInfo(cultureId);
            }
            catch (CultureNotFoundException)
            {
                culture = null;
            }
            var displayName = culture != null ? culture.DisplayName : MSG.CultureHelper_UnknownCultureX(cultureId);
            return displayName;
        }
    }
}
