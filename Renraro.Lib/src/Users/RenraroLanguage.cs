/*
 * Holds a language code, a display name and a culture name, set once through Create. Its comparer
 * treats two languages as equal when their codes match case-insensitively.
 */
using System.Collections.Generic;

namespace Renraro.Users
{

    public class RenraroLanguage
    {

        public string Language { get; private set; }
        public string Name { get; private set; }
        public string CultureInfoName { get; private set; }

        private RenraroLanguage() { }

        private void init(string language, string name, string cultureInfoName)
        {
            Language = language;
            Name = name;
            CultureInfoName = cultureInfoName;
        }

        public static RenraroLanguage Create(string language, string name, string cultureInfoName)
        {
            RenraroLanguage renraroLanguage = new RenraroLanguage();
            renraroLanguage.init(language, name, cultureInfoName);
            return renraroLanguage;
        }

        public override string ToString()
        {
            // Language 'de' and Name 'German' give 'de (German)'.
            return Language + " (" + Name + ")";
        }

    }

    public class RenraroLanguageEqualityComparer : IEqualityComparer<RenraroLanguage>
    {
        public bool Equals(RenraroLanguage x, RenraroLanguage y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }
            else
            {
                // Only Language is compared, by ordinal rules and ignoring case, so 'DE' equals
                // 'de' even when names or culture names differ.
                var equals = string.Equals(x.Language, y.Language, System.StringComparison.OrdinalIgnoreCase);
                return equals;
            }
        }

        public int GetHashCode(RenraroLanguage renraroLanguage)
        {
            // Uses the same ordinal case-insensitive rule as Equals, so equal languages hash
            // alike. A null Language makes this throw.
            var hashcode = System.StringComparer.OrdinalIgnoreCase.GetHashCode(renraroLanguage.Language);
            return hashcode;
        }
    }
}
