using System.Collections.Generic;

namespace Renraro
{
    public static class HARDCODES
    {
        public const string VALUE_BULLET = "•";

        public const string PUBLICATION_CHAPTER = "Chapter";
        public const string PUBLICATION_PAGE = "Page";
        public const string PUBLICATION_CATALOG_TEMPLATE_FEATURE = "CatalogTemplate";
        public const string PUBLICATION_TEMPLATE_DIRECTIVE = "CatalogPage";
        public const string PUBLICATION_INDEX = "Index";
        public const string PUBLICATION_DOCUMENTMAP_ROOTNAME = "Publication";


        public const string EXPRESSION_COMMAND_TOFRACTION = "tofraction";

        /// <summary>
        /// Hardcoded density for images used for print and pdf output. With a factor of 4 we get druckrichtige images.
        /// </summary>
        public const int IMAGE_DENSITY_FOR_PRINT = 4;

        /// <summary>
        /// Renraro server is sometimes communicating the XML hierarchical path names with this separator and do not work with the native XML separator (/).
        /// </summary>
        public const char HIERARCHY_SEPARATOR = '|';


        /// <summary>
        /// Represents the short date pattern format specifier.
        /// Ref.: https://msdn.microsoft.com/en-us/library/1ka65y02(v=vs.110).aspx#D_Specifier
        /// </summary>
        public const char SHORTDATEPATTERN_FORMATSPECIFIER = 'd';

        public const char VIRTUAL_ITEM_IDENTIFIER = '^';


        public const char BINARY_ILLEGAL_CHARACTER_REPLACEMENT_CHAR = '-';

        public const string EMPTYLANGUAGEINUSERLANGUAGES = "";
        public const string INDONESIANLANGUAGE = "IND";

        /// <summary>
        /// The name is upper-cased before the lookup, so "ind" matches "IND". A null language
        /// throws.
        /// </summary>
        public static bool IsLanguageNameAlwaysAllowedInApi(string language) => LICENSING_LANGUAGENAMESALWAYSALLOWEDINAPI.Contains(language.ToUpper());
        /// <summary>
        /// The set uses the default case-sensitive comparer, so entries must be stored upper-case
        /// or the upper-cased lookup above never finds them.
        /// </summary>
        public static HashSet<string> LICENSING_LANGUAGENAMESALWAYSALLOWEDINAPI { get; } = new() { "*", INDONESIANLANGUAGE };


        public const string MULTIVALUE_SEPARATOR = ";";
        /// <summary>
        /// This is the stored separator followed by a space, used when values are shown rather than
        /// stored.
        /// </summary>
        public const string MULTIVALUE_DISPLAYVALUE_SEPARATOR = "; ";

        public const string DEFAULT_MULTIVALUE_EXPRESSION = "@FormatMultiValues({Value}|" + MULTIVALUE_SEPARATOR + ")";
        public const string MULTIVALUE_SHOWIFMORETHAN100Values = "99+";


        /// <summary>
        /// In how many processes do we allow to run asynchronously?
        /// </summary>
        public const int PROCESSWRITER_MAXNUMBEROFCONCURRENT = 5;

        /// <summary>
        /// Allows up to 15 decimals and drops trailing zeros, so 1.50 formats as "1.5" and 2.0 as
        /// "2".
        /// </summary>
        public const string NUMBEREDITFORMAT = "0.###############";

        /// <summary>
        /// Unlike the constants above, these are static fields and can be changed at run time.
        /// </summary>
        public static int NOWAIT = 1;
        public static int TAGGEDITEMSSWITCHWAIT = 400;

    }

}
