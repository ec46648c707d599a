/*
 * Holds the static localization state of the partial LOC class. It pairs a few IDs with English
 * texts and keeps a text dictionary that starts empty. It also keeps a per-language table of
 * translation data and lists the language codes on offer. This part only declares these values,
 * with no methods.
 */
namespace Renraro.Localization
{
	using System.Collections.Generic;
    using System.Globalization;

	public partial class LOC
    {
        /// <summary>
        /// Starts empty, and nothing in this part adds to it.
        /// </summary>
        public static readonly Dictionary<ID, string> TEXTS = new Dictionary<ID,string>();
        /// <summary>
        /// Written as a collection initializer, so IdTextList must offer an Add that takes an ID
        /// and a string.
        /// </summary>
        public static readonly IdTextList initTexts = new IdTextList
        {
            { ID.general_cancelDialogQuestion, "Exit without saving changes?"},
            { ID.general_cancelDialogQuestion_short, "Discard changes?"},
            { ID.general_applyDialogQuestion, "Choose Apply to save the changes and continue working, or Discard to exit without saving changes."},
            { ID.general_applyDialogQuestion_short, "Save the changes?"},
            { ID.general_exit, "Exit"},
            { ID.general_close, "Close"},
            { ID.Action_SEARCH_TITLE, "Search"},  
            { ID.Action_GENERATE_TEXT_TITLE, "Generate Text"},
            { ID.Action_RECIPE_COLOUR_GENERATE_TITLE, "Generate Recipe Colours"},
            { ID.general_generateLabelText, "Generate"},
            { ID.general_searchLabelText, "Find"},
        };

        /// <summary>
        /// The trailing dot lets a name appended to this prefix form a dotted resource name.
        /// </summary>
        private const string TRANSLATION_DATA_FILE_LOCATION = "Renraro.Localization.";
        private const int MAX_TRANSLATION_LENGTH = 10000;

        private static readonly object lockObj_TransDataReadWrite = new object();

        private static CultureInfo threadCulture;
        /// <summary>
        /// The outer key is a language code string and the inner key is an ID.
        /// </summary>
        private static Dictionary<string, Dictionary<ID, translationData>> localizedLanguageDic;

        /// <summary>
        /// This is a full culture name with a region, while the supported codes below are bare
        /// two-letter language codes.
        /// </summary>
        public const string DEFAULT_LANGUAGE = "en-NZ";

        
        public const string SUPPORTED_LANGUAGE_EN = "en";
        public const string SUPPORTED_LANGUAGE_DA = "da";
        public const string SUPPORTED_LANGUAGE_DE = "de";
        public const string SUPPORTED_LANGUAGE_FR = "fr";
        public const string SUPPORTED_LANGUAGE_NL = "nl";



        /// <summary>
        /// Ordered alphabetically by code, not in the order the constants above are declared.
        /// </summary>
        public static List<string> SUPPORTED_LANGUAGES = new List<string>
		{
			SUPPORTED_LANGUAGE_DA,
            SUPPORTED_LANGUAGE_DE,
            SUPPORTED_LANGUAGE_EN,
			SUPPORTED_LANGUAGE_FR,
			SUPPORTED_LANGUAGE_NL,
		};

    }

}
