/*
 * Connects the search panel control to the Renraro web service. CreateControl builds the panel and
 * subscribes to its four events. Each handler that reaches the service starts one call on the
 * shared APIAsync object, then spins in waitForApi until the call finishes. A per-handler flag
 * plus isWaitingForApi make a handler return at once if it is already running or any wait is in
 * progress, so events raised during a wait are dropped. A non-empty FailMessage makes a handler
 * show an error and stop; results go back through the panel or through the event args and their
 * Handled flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Renraro.AddIn.Office.RenraroAPI;

namespace Renraro.AddIn.Office.SearchPanel {
       

    /// <summary>
    /// Carries the selected value; search_LanguageChosen passes it to GetSelectableFeaturesASync as
    /// the language.
    /// </summary>
    public class ChoiceArgs : EventArgs {
        public ChoiceArgs(String choice) {
            Choice = choice;
        }

        public String Choice { get; set; }
    }

    public class WebServiceConnectionArgs : EventArgs {
        public WebServiceConnectionArgs(WebServiceConnection connection) {
            Connection = connection;
        }

        public WebServiceConnection Connection { get; private set; }

    }

    /// <summary>
    /// The constructor copies itemIDs into a new list, so later changes to the caller's sequence do
    /// not alter the query. SearchResultXml and Handled are set only when the search call succeeds.
    /// </summary>
    public class SearchArgs : EventArgs {
        public SearchArgs(IEnumerable<int> itemIDs, SearchPanelSettings settings, SearchRetrieve searchType, SearchLimiter searchLimiter) {
            Handled = false;
            ItemIDs = new List<int>(itemIDs);
            SearchPanelSettings = settings;
            this.SearchType = searchType;
            SearchLimiter = searchLimiter;
        }

        public Boolean Handled { get; set; }
        public SearchRetrieve SearchType { get; set; }
        public SearchLimiter SearchLimiter { get; set; }
        public String SearchResultXml { get; set; }
        public SearchPanelSettings SearchPanelSettings { get; private set; }
        public List<int> ItemIDs { get; private set; }
    }

    /// <summary>
    /// FeaturesResults starts as an empty FeatureList that search_FeaturesRequired fills in place.
    /// Handled stays false if the service is invalid or the call fails.
    /// </summary>
    public class FeatureRequiredArgs : EventArgs {
        public FeatureRequiredArgs(IEnumerable<int> itemIDs, String language) {
            ItemIDs = new List<int>(itemIDs);
            Handled = false;
            FeaturesResults = new FeatureList();
            Language = language;
        }

        public List<int> ItemIDs { get; private set; }
        public Boolean Handled { get; set; }
        public FeatureList FeaturesResults { get; set; }

        public String Language { get; private set; }
    }


    public class SearchPanelBL {
        private SearchPanel search;
        private ImageCache imageCache;
        private APIAsync apiAsync;
        /// <summary>
        /// Each isProcessing flag blocks re-entry into its own handler. isWaitingForApi blocks all
        /// four handlers while any call is awaited, because waitForApi lets other processing, and
        /// so other events, run.
        /// </summary>
        private Boolean isProcessingWebServiceChosen = false;
        private Boolean isProcessingLanguageChosen = false;
        private Boolean isProcessingFeaturesRequired = false;
        private Boolean isProcessingSearchItems = false;
        private Boolean isWaitingForApi = false;
        /// <summary>
        /// After a language is chosen, only features whose dataType is in this list are offered.
        /// search_FeaturesRequired keeps every type.
        /// </summary>
        private readonly List<string> allowedFeatureDatatypes = new List<string> { "String", "Text", "Image", "File" };


        /// <summary>
        /// Composite format filled by search_SearchItems: {0} the language list, {1} the Feature
        /// elements, {2} the base feature id, {3} the where clause.
        /// </summary>
        private String searchTemplate {
            get {
                return @"
<Query>
	<Select languages='{0}' options='IncludeFeatureViewOrder'>
{1}
	</Select>
	<From id ='{2}'/>
	<Where>
{3}
	</Where>
</Query>";
            }
        }

        public SearchPanelBL() {
            apiAsync = new APIAsync(new Renraro.AddIn.Office.RenraroAPI.GetData());
        }

        /// <summary>
        /// Must run before any handler fires, since every handler dereferences search. Calling it
        /// again replaces the panel, and the earlier panel keeps its subscriptions.
        /// </summary>
        public SearchPanel CreateControl() {
            search = new SearchPanel();
            search.WebServiceChosen += new EventHandler<WebServiceConnectionArgs>(search_WebServiceChosen);
            search.LanguageChosen += new EventHandler<ChoiceArgs>(search_LanguageChosen);
            search.SearchItems += new EventHandler<SearchArgs>(search_SearchItems);
            search.FeaturesRequired += new EventHandler<FeatureRequiredArgs>(search_FeaturesRequired);

            return search;
        }

        void search_WebServiceChosen(object sender, WebServiceConnectionArgs e) {
            // Returning early drops the event rather than queuing it.
            if (isProcessingWebServiceChosen || isWaitingForApi) return;
            isProcessingWebServiceChosen = true;

            try {
                if (e.Connection == null)
                    return;


                apiAsync.ConnectAsync(e.Connection.Url, e.Connection.Username, e.Connection.Password);

                waitForApi();

                search.LicenseHolder = "";
                imageCache = new ImageCache(e.Connection.Url.ToLower().Replace("getdata.asmx", "image.aspx"));
                search.ImageCache = imageCache;


                // Unboxing Result throws if it is null or not a bool.
                search.WebServiceIsValid = (bool)apiAsync.Result;


                // The error is shown, but the handler goes on; languages load only if the service
                // is valid.
                if (apiAsync.FailMessage != "") {
                    apiAsync.PresentError("Could not establish a connection to " + e.Connection.Url, false);
                }

                //Get the languages.
                if (search.WebServiceIsValid == true) {
                    apiAsync.GetLanguagesASync();
                    waitForApi();

                    if (apiAsync.FailMessage != "") {
                        apiAsync.PresentError(@"Failed to retrieve the languages used by Renraro.", false);
                        return;
                    }


                    // Each Language element's mscodexp attribute becomes the key and its name the
                    // display text; a missing attribute throws.
                    XElement allLanguages = XElement.Parse(apiAsync.Result as string);
                    LanguageList languageList = new LanguageList();

                    foreach (XElement language in allLanguages.Elements("Language")) {
                        languageList.Add(language.Attribute("mscodexp").Value, language.Attribute("name").Value);
                    }

                    // Both binding sources share one list, rebound between BeginBinding and
                    // EndBinding.
                    search.BeginBinding();
                    search.BSrcViewLanguages.DataSource = languageList;
                    search.BSrcDataLanguages.DataSource = languageList;
                    // Mono's BindingSource drops a DataMember set against a type data source (the
                    // designer's typeof(LanguageList)), so it is set again for the list.
                    search.BSrcViewLanguages.DataMember = "Languages";
                    search.BSrcDataLanguages.DataMember = "Languages";
                    search.EndBinding();

                }
            }
            finally {
                isProcessingWebServiceChosen = false;
            }
        }

        void search_LanguageChosen(object sender, ChoiceArgs e) {
            if (isProcessingLanguageChosen || isWaitingForApi) return;
            isProcessingLanguageChosen = true;
            try {

                // Without a valid service the choice is ignored and the panel's feature list stays
                // as it was.
                if (search.WebServiceIsValid == true) {

                    //Get new Featurecollection
                    apiAsync.GetSelectableFeaturesASync(e.Choice);
                    waitForApi();

                    if (apiAsync.FailMessage != "") {
                        apiAsync.PresentError(@"Failed to retrieve feature information from Renraro.", false);
                        return;
                    }


                    FeatureList features = new FeatureList();
                    // An element without a dataType attribute throws here, since the filter reads
                    // its Value directly.
                    fillFeatureListFromXml(features, apiAsync.Result as string, element => allowedFeatureDatatypes.Contains(element.Attribute("dataType").Value) == true);

                    search.SetFeatureList(features);
                }
            }
            finally {
                isProcessingLanguageChosen = false;
            }
        }

        void search_FeaturesRequired(object sender, FeatureRequiredArgs e) {
            if (isProcessingFeaturesRequired || isWaitingForApi) return;
            isProcessingFeaturesRequired = true;
            try {

                if (search.WebServiceIsValid == true) {

                    apiAsync.GetTypesUsedByASync(e.ItemIDs.ToArray(), e.Language);

                    waitForApi();

                    if (apiAsync.FailMessage != "") {
                        apiAsync.PresentError(@"Failed to retrieve type information from Renraro.", false);
                        return;
                    }


                    //Identify features used and make structures
                    fillFeatureListFromXml(e.FeaturesResults, apiAsync.Result as string);

                    // Set only after success; the caller then reads FeaturesResults.
                    e.Handled = true;
                }
            }
            finally {
                isProcessingFeaturesRequired = false;
            }
        }

        /// <summary>
        /// Walks all descendants of the root, not only its direct children, so nested elements are
        /// included too. Each accepted element needs id, caption and dataType, and id must parse as
        /// an int; captionAlt defaults to an empty string. The element's local name becomes the
        /// area. Afterwards the whole list is sorted by Display, including entries it held before
        /// the call.
        /// </summary>
        private void fillFeatureListFromXml(FeatureList featureList, String xml, Predicate<XElement> includeElement) {
            XElement features = XElement.Parse(xml);

            foreach (XElement element in features.Descendants()) {

                if (includeElement(element) == false)
                    continue;

                int ID = int.Parse(element.Attribute("id").Value);
                string display = element.Attribute("caption").Value;
                XAttribute captionAltAttr = element.Attribute("captionAlt");
                string displayAlt = captionAltAttr == null ? "" : captionAltAttr.Value;
                String area = element.Name.LocalName;
                String type = element.Attribute("dataType").Value;

                featureList.Add(ID, area, display, displayAlt, type);
            }

            featureList.Features.Sort(sortFeature);

        }

        private void fillFeatureListFromXml(FeatureList featureList, String xml) {
            fillFeatureListFromXml(featureList, xml, include => true);
        }

        /// <summary>
        /// Busy-waits, pumping other processing until the call finishes. The finally block clears
        /// the flag even if AllowOtherProcessing throws, so the handlers are not left blocked.
        /// </summary>
        private void waitForApi() {
            isWaitingForApi = true;
            try {
                while (apiAsync.Finished == false) {
                    apiAsync.AllowOtherProcessing();
                }
            }
            finally {
                isWaitingForApi = false;
            }
        }

        /// <summary>
        /// String.CompareTo compares using the current culture; a null Display on x throws.
        /// </summary>
        private int sortFeature(Feature x, Feature y) {
            return x.Display.CompareTo(y.Display);
        }


        /// <summary>
        /// A '**' id with a view attribute asks for all features in that view. SpecifiedFeatures
        /// adds one element per feature in the current set. Any other enum value yields an empty
        /// string.
        /// </summary>
        private String buildFeatures(SearchRetrieve searchType, SearchPanelSettings settings) {
            StringBuilder sb = new StringBuilder();
            switch (searchType) {
                case SearchRetrieve.AllFeatues_ViewList:
                    sb.AppendLine(@"<Feature id='**' view='Item'/>");
                    break;
                case SearchRetrieve.AllFeatues_ViewLookup:
                    sb.AppendLine(@"<Feature id='**' view='ViewLookup'/>");
                    break;
                case SearchRetrieve.SpecifiedFeatures:
                    foreach (Feature feature in settings.Sets.Current.Features.Features) {
                        sb.AppendLine(@"<Feature id='" + feature.Value + "'/>");
                    }
                    break;
                case SearchRetrieve.AllFeatues_Config:
                    sb.AppendLine(@"<Feature id='**' view='Config'/>");
                    break;
            }
            return sb.ToString();
        }

        private String buildItems(List<int> itemIDs) {
            StringBuilder sb = new StringBuilder();

            // An empty list becomes a single equality against -1 instead of an IN clause with no
            // values.
            if (itemIDs.Count == 0) {
                sb.AppendLine(@"	<Clause id='ID' operator='=' value='-1' />");
                return sb.ToString();
            }

            // E.g. ids [3, 7] produce an IN clause holding two Value lines.
            sb.AppendLine(@"	<Clause id='ID' operator='IN' >");
            foreach (int id in itemIDs) {
                sb.AppendLine(@"		<Value>" + id.ToString() + "</Value>");
            }
            sb.AppendLine(@"	</Clause>");
            return sb.ToString();
        }


        void search_SearchItems(object sender, SearchArgs e) {
            if (isProcessingSearchItems || isWaitingForApi) return;
            isProcessingSearchItems = true;

            
            try {
                // The base feature's Value is preferred; when that is null or empty, its numeric
                // ID is used instead.
                String id = e.SearchPanelSettings.BaseFeatureChoice.Value;
                String clause = "";
                // Any other limiter leaves the clause empty, giving an empty Where element.
                switch (e.SearchLimiter) {
                    case SearchLimiter.ByItemIDs:
                        clause = buildItems(e.ItemIDs);
                        break;
                    case SearchLimiter.BySearchString:
                        // SecurityElement.Escape replaces XML special characters, including
                        // quotes, so the search text can sit inside the single-quoted attribute.
                        clause = "<Clause id='*.StringText' operator='Match' value='" + System.Security.SecurityElement.Escape(e.SearchPanelSettings.SearchChoice) + "'/>";
                        break;
                }

                if (String.IsNullOrEmpty(id) == true) {
                    id = e.SearchPanelSettings.BaseFeatureChoice.ID.ToString() ?? "";
                }

                // E.g. view language en-US and data language sv-SE give languages='en-US,sv-SE'.
                String query = String.Format(searchTemplate,
                                            e.SearchPanelSettings.GetLanguages(),
                                            buildFeatures(e.SearchType, e.SearchPanelSettings),
                                            id,
                                            clause);

                apiAsync.SearchASync(query);

                waitForApi();

                if (apiAsync.FailMessage != "") {
                    apiAsync.PresentError(@"Failed to retrieve search results from Renraro.", false);
                    return;
                }

                // The raw result XML is handed back; the panel reads it once Handled is true.
                e.SearchResultXml = apiAsync.Result as string;
                e.Handled = true;
            }
            finally {
                isProcessingSearchItems = false;
            }
        }

    }
}
