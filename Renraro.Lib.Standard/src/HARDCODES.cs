/*
 * Holds shared constants for the library: display strings, publication and expression keywords,
 * separator characters, multi-value formatting strings and numeric limits. It also holds a small
 * set of language names that an API check treats as always allowed.
 */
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
        public const int IMAGE_DENSITY_FOR_PRINT = 4;
        public const char HIERARCHY_SEPARATOR = '|';
        public const char SHORTDATEPATTERN_FORMATSPECIFIER = 'd';
        public const char VIRTUAL_ITEM_IDENTIFIER = '^';   
        public const char BINARY_ILLEGAL_CHARACTER_REPLACEMENT_CHAR = '-';
        
        
        public const string EMPTYLANGUAGEINUSERLANGUAGES = "";
        public const string INDONESIANLANGUAGE = "IND";   
        public const string NoLanguage = "NoLanguage";   
        
        public const string MULTIVALUE_SEPARATOR = ";";
        public const string MULTIVALUE_DISPLAYVALUE_SEPARATOR = "; ";
        public const string DEFAULT_MULTIVALUE_EXPRESSION = "@FormatMultiValues({Value}|;)";
        public const string MULTIVALUE_SHOWIFMORETHAN100Values = "99+";

        public const int PROCESSWRITER_MAXNUMBEROFCONCURRENT = 5;
        public const string NUMBEREDITFORMAT = "0.###############";

		/// <summary>
		/// Entries are stored upper-cased, and the set uses the default case-sensitive string
		/// comparer, so lookups must upper-case their input first. The set can be changed publicly
		/// through Add and Remove.
		/// </summary>
		public static HashSet<string> LICENSING_LANGUAGENAMESALWAYSALLOWEDINAPI { get; } = new HashSet<string>() { NoLanguage.ToUpper(), INDONESIANLANGUAGE };
		/// <summary>
		/// Upper-cases the argument before the lookup, so "nolanguage" becomes "NOLANGUAGE" and
		/// matches. A null argument throws NullReferenceException.
		/// </summary>
		public static bool IsLanguageNameAlwaysAllowedInApi( string language ) => LICENSING_LANGUAGENAMESALWAYSALLOWEDINAPI.Contains( language.ToUpper() );

		/// <summary>
		/// Unlike the members above, these are mutable static fields, not constants, so a change
		/// anywhere affects every reader.
		/// </summary>
		public static int NOWAIT = 1;
        public static int TAGGEDITEMSSWITCHWAIT = 400;

    }
}
