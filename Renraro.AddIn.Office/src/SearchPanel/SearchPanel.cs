/*
 * Hosts a search panel for an Office add-in: the user picks a web service connection, view and
 * data languages and a base feature, runs a text search, collects result rows into a selected
 * list, views one item's features and inserts values or images into the document. Every choice is
 * kept in searchPanelSettings and stored through RegHlp under the key SearchPanelSettings.
 * dataToUI and uiToData copy choices between the combos and the settings, and combo events pass
 * through somethingChanged. The host does the network work by handling the WebServiceChosen,
 * LanguageChosen, SearchItems and FeaturesRequired events, and searches return XML that is parsed
 * into DataTables behind the BindingSources. Setup is deferred: OnLoad starts delayedSetupTimer,
 * and its first tick runs setUp.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using DevExpress.LookAndFeel;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Renraro.AddIn.Office.Properties;
using Renraro.Data;
using Renraro.Drawing;
using Renraro.Formatters;
using System.Diagnostics;

namespace Renraro.AddIn.Office.SearchPanel
{
    using Copy = Renraro.COMLib.ClipboardCopy;

    public class SearchPanel : XtraUserControl
    {
        /// <summary>
        /// Row height for any row holding an image reference. It is also the height that
        /// customDrawNodeCell fits each drawn image into.
        /// </summary>
        private const int IMAGE_NODE_HEIGHT = 64;
        /// <summary>
        /// Size key used both to queue and to look up thumbnails in ImageCache. It also labels the
        /// first entry of the image-size list.
        /// </summary>
        private const string IMAGESIZE_DISPLAY = "94x94";
        /// <summary>
        /// Replaced by loadData with the stored copy when one exists. Every *Data property, and
        /// uiToData, reads or writes this object.
        /// </summary>
        private SearchPanelSettings searchPanelSettings = new SearchPanelSettings();
        /// <summary>
        /// Set only in OnLoad outside design mode. Until then somethingChanged ignores every
        /// control event.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Cleared by SetFeatureList when the saved base feature is missing from the new list, and
        /// set again by baseFeatureChanged. While false, styleControls keeps the search, tabs and
        /// property controls disabled.
        /// </summary>
        private bool validBaseFeature = true;
        /// <summary>
        /// ID of the current row in the results or selected list. It stays -1 until a row becomes
        /// current, and addSelectedToShoppingCart does nothing while it is -1.
        /// </summary>
        private int currentID = -1;
        private object officeApplication;
        /// <summary>
        /// Rebuilt by POfficeHelperFactory whenever OfficeApplication is set. It is cast to
        /// IOfficeTableHelper before anything is inserted, so a helper of another type makes
        /// inserts do nothing.
        /// </summary>
        private object officeHelper;
        /// <summary>
        /// Hosts tableBuilder. It is replaced only after it has been disposed, so handlers are
        /// detached before they are attached again on reuse.
        /// </summary>
        private Form frm = new Form();
        private TableBuilder tableBuilder = new TableBuilder();
        private ImageCache imageCache;
        /// <summary>
        /// Nesting depth of BeginBinding calls. Change handling is suppressed while it is nonzero.
        /// </summary>
        private int bindingCount;
        /// <summary>
        /// The property table built in the data language, used when inserting into the document. It
        /// is null until the first updatePropertyTable.
        /// </summary>
        private DataTable tableWithPasteDetails = null;

        private IContainer components = null;
        private ComboBox webServicesCtrl;
        private ComboBox searchCtrl;
        private ComboBox baseFeatureCtrl;
        public BindingSource BSrcViewLanguages;
        private DefaultLookAndFeel defaultLookAndFeel1;
        private ComboBox dataLangCtrl;
        private LabelControl labelControl2;
        private LabelControl labelControl1;
        private TableLayoutPanel tableLayoutPanel1;
        private LabelControl labelControl6;
        private PopupContainerEdit defaultsEdit;
        private PopupContainerControl pccDefaultsControl;
        private SimpleButton searchButtonCtrl;
        private TableLayoutPanel searchTable;
        private TreeList searchList;
        private TableLayoutPanel tableLayoutPanel2;
        private TreeList selectedList;
        private SimpleButton btnClearSelected;
        private TableLayoutPanel propertyTable;
        private TextEdit teFilterFeatures;
        public BindingSource BSrcFeatures;
        private BindingSource BSrcSearch;
        private BindingSource BSrcSelected;
        private BindingSource BSrcPropertySheet;
        private CheckButton btnMaximise;
        private System.Windows.Forms.Timer imageLoadTimer;
        private SimpleButton btnTableBuilder;
        private TableLayoutPanel tableLayout;
        private BindingSource bSrcImageSize;
        private LookUpEdit leImageSize;
        private TreeList propertyTableList;
        private HyperLinkEdit hyperLinkEdit2;
        private System.Windows.Forms.Timer delayedSetupTimer;
        private TabControl Tabs;
        private TabPage resultsTab;
        private TabPage selectedTab;
        private ProgressBar progBar;
        private System.Windows.Forms.Timer connectionTimer;
        private ComboBox viewLangCtrl;
        private LabelControl labelControl3;
        public BindingSource BSrcDataLanguages;
        private Button btnClose;
        private Button btnManageWebServiceUrls;

        /// <summary>
        /// OnLoad sets WebServiceIsValid back to false. ImageCache starts null, so image cells are
        /// drawn normally until the host assigns a cache.
        /// </summary>
        public SearchPanel()
        {
            InitializeComponent();
            Application.EnableVisualStyles();
            OfficeSkins.Register();
            WebServiceIsValid = true;
            loaded = false;
            ImageCache = null;
        }

        /// <summary>
        /// OnLoad sets this to false. While false, styleControls disables most controls,
        /// currentItemChanged ignores row changes, and a Selected change in somethingChanged raises
        /// WebServiceChosen again even for the same connection.
        /// </summary>
        public bool WebServiceIsValid { get; set; }

        /// <summary>
        /// Appended to the summary text that styleControls writes into defaultsEdit.
        /// </summary>
        public string LicenseHolder { get; set; }

        /// <summary>
        /// The setter also rebuilds officeHelper. btnTableBuilder_Click passes the application on
        /// to each new TableBuilder.
        /// </summary>
        public object OfficeApplication
        {
            get { return officeApplication; }
            set
            {
                officeApplication = value;
                officeHelper = POfficeHelperFactory.Create(value);
            }
        }

        /// <summary>
        /// The live choice in the address combo. It is null when the selected item is not a
        /// WebServiceConnection.
        /// </summary>
        private WebServiceConnection connection
        {
            get { return webServicesCtrl.SelectedItem as WebServiceConnection; }
            set { webServicesCtrl.SelectedItem = value; }
        }

        /// <summary>
        /// The saved choice. Only the name is stored, and the getter finds the first history entry
        /// with that name, so it is null when no entry carries it.
        /// </summary>
        private WebServiceConnection wsData
        {
            get
            {
                return searchPanelSettings.ConnectionHistory.History.FirstOrDefault(c => c.Name == searchPanelSettings.WebServiceChoice);
            }
            set { searchPanelSettings.WebServiceChoice = value == null ? null : value.Name; }
        }

        /// <summary>
        /// Changing is sent while text is typed and only restyles. Changed is a committed edit, for
        /// which updateHistory may remove the saved entry. Selected comes from a list pick or from
        /// Return or Delete.
        /// </summary>
        private enum ChangeType
        {
            Selected,
            Changed,
            Changing,
        }

        /// <summary>
        /// Each UI property (combo value, or "" when nothing is selected) pairs with a *Data
        /// property in the settings. somethingChanged compares the pair to detect a change,
        /// dataToUI copies settings to UI, and uiToData copies the other way.
        /// </summary>
        private string dataLanguage
        {
            get { return dataLangCtrl.SelectedValue?.ToString() ?? ""; } 
            set { dataLangCtrl.SelectedValue = value; }
        }
        private string dataLanguageData
        {
            get { return searchPanelSettings.DataLangChoice.Value; }
            set { searchPanelSettings.DataLangChoice.Value = value; }
        }


        private string viewLanguage
        {
            get { return viewLangCtrl.SelectedValue?.ToString() ?? ""; }
            set { viewLangCtrl.SelectedValue = value; }
        }
        private string viewLanguageData
        {
            get { return searchPanelSettings.ViewLangChoice.Value; }
            set { searchPanelSettings.ViewLangChoice.Value = value; }
        }

        private string baseFeature
        {
            get { return baseFeatureCtrl.SelectedValue?.ToString() ?? ""; }
            set { baseFeatureCtrl.SelectedValue = value; }
        }
        private string baseFeatureData
        {
            get { return searchPanelSettings.BaseFeatureChoice.Value; }
            set { searchPanelSettings.BaseFeatureChoice.Value = value; }
        }

        /// <summary>
        /// Uses the combo's Text rather than its selected value, so typed text counts as the search
        /// string.
        /// </summary>
        private string search
        {
            get { return searchCtrl.Text; }
            set { searchCtrl.Text = value; }
        }
        private string searchData
        {
            get { return searchPanelSettings.SearchChoice; }
            set { searchPanelSettings.SearchChoice = value; }
        }

        /// <summary>
        /// Runs inside BeginBinding/EndBinding, so selection changes raised by rebinding the
        /// base-feature combo do not reach somethingChanged. When the saved base feature has an ID
        /// but no Value, as loadData leaves it on first run, Value and Display are taken from the
        /// feature with that ID and saved at once.
        /// </summary>
        public void SetFeatureList(FeatureList featureListDataSource)
        {
            BeginBinding();
            if (searchPanelSettings.BaseFeatureChoice.Value == "")
            {
                foreach (var f in featureListDataSource.Features)
                {
                    if (searchPanelSettings.BaseFeatureChoice.ID == f.ID)
                    {
                        searchPanelSettings.BaseFeatureChoice.Value = f.Value;
                        searchPanelSettings.BaseFeatureChoice.Display = f.Display;
                        RegHlp.Set("SearchPanelSettings", SearchPanelSettingsExtensions.SerializeToXml(searchPanelSettings));
                        break;
                    }
                }
            }
            // When the new list has no match for the saved base feature, the search controls stay
            // disabled until the user picks another base feature.
            if (featureListDataSource.Find(searchPanelSettings.BaseFeatureChoice.Value, searchPanelSettings.BaseFeatureChoice.Value) == null)
                validBaseFeature = false;
            
            BSrcFeatures.DataSource = featureListDataSource;
            // Set again: Mono's BindingSource drops it against the designer's typeof(FeatureList).
            BSrcFeatures.DataMember = "Features";
            EndBinding();
        }

        public ImageCache ImageCache
        {
            get { return imageCache; }
            set { imageCache = value; }
        }

        /// <summary>
        /// Builds a map keyed by the local name of each child of the first Features element, and
        /// throws if there is none. A definition in another language fills only DisplayAlt. One in
        /// the requested language, or with no language, fills Display, and also DisplayAlt while it
        /// is still empty. For example, with language EN, &lt;Weight caption="Weight"
        /// language="EN"/&gt; followed by &lt;Weight caption="Gewicht" language="DE"/&gt; gives
        /// Display "Weight" and DisplayAlt "Gewicht". An empty caption falls back to the element
        /// name.
        /// </summary>
        public static Dictionary<string, Feature> ResolveFeatures(XElement searchResultsRoot, string language)
        {
            Dictionary<string, Feature> features = new Dictionary<string, Feature>();

            XElement featureDefinitionsArray = searchResultsRoot.Elements("Features").First();
            foreach (XElement featureDefinition in featureDefinitionsArray.Elements())
            {
                string featureName = featureDefinition.Name.LocalName;
                if (!features.ContainsKey(featureName)) features.Add(featureName, new Feature());

                // feature label from the webservice //
                var caption = featureDefinition.Attribute("caption");
                features[featureName].DataType = featureDefinition.Attribute("dataType").Value;
                features[featureName].Value = featureName;
                var lang = featureDefinition.Attribute("language");
                if (lang != null && lang.Value != language)
                {
                    features[featureName].DisplayAlt = string.IsNullOrEmpty(caption.Value) ? featureName : caption.Value;
                }
                else
                {
                    features[featureName].Display = string.IsNullOrEmpty(caption.Value) ? featureName : caption.Value;
                    if (string.IsNullOrEmpty(features[featureName].DisplayAlt))
                    {
                        features[featureName].DisplayAlt = features[featureName].Display;
                    }
                }
            }
            return features;
        }

        /// <summary>
        /// Fills the image-size list with four sizes and preselects 1024x1024. It disables
        /// defaultsEdit after styleControls has run, because styleControls enables it. setUp then
        /// runs from a later tick of delayedSetupTimer, not inside OnLoad.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                loaded = true;
                WebServiceIsValid = false;
                DataTable dt = new DataTable();
                dt.Columns.Add("Name");
                dt.Columns.Add("Size");
                dt.Rows.Add("Image Size: " + IMAGESIZE_DISPLAY, IMAGESIZE_DISPLAY);
                dt.Rows.Add("Image Size: 320x320", "320x320");
                dt.Rows.Add("Image Size: 640x640", "640x640");
                dt.Rows.Add("Image Size: 1024x1024", "1024x1024");
                bSrcImageSize.DataSource = dt;
                leImageSize.EditValue = "1024x1024";
                styleControls();
                defaultsEdit.Text = "Initializing...";
                defaultsEdit.Enabled = false;
                delayedSetupTimer.Start();
            }
        }

        /// <summary>
        /// Central handler for every combo and text change. It is ignored while disposing, while
        /// binding, or before OnLoad.
        /// </summary>
        private void somethingChanged(ChangeType changeType)
        {
            // test if something has changed in the UI that needs to be refreshed
            if (_disposing || binding || !loaded)
                return;

            if (changeType == ChangeType.Changing)
            {
                // we're constantly typing 
                // need to do some minimal styling that can be done cheaply
                styleControls();
                return;
            }

            // Records the current connection and search text in the histories before anything is
            // compared or rebound.
            updateHistory(changeType);

            // Runs when the combo's connection differs from the saved one. It also runs on a
            // Selected change while the service is invalid, so choosing the same service again
            // retries it.
            if (connection != wsData || (changeType == ChangeType.Selected && !WebServiceIsValid))
            {
                // The connection and search text are taken before the service event fires, so
                // handlers see the new choice. The combos of the service's lists may hold no choice
                // (none bound yet, or bound anew), so as in setUp the saved choices are put back
                // where the new service's lists hold them, and only then saved.
                wsData = connection;
                searchData = search;
                var connect = webServicesCtrl.SelectedItem as WebServiceConnection;
                webServiceChanged(connect);
                onLanguageChosen();
                dataToUI();
                uiToData();
                styleControls();
            }

            // Runs only when a combo differs from its saved value. After the service branch above
            // has run dataToUI and uiToData, the pairs already agree.
            if (dataLanguage != dataLanguageData ||
                viewLanguage != viewLanguageData)
                    languageChanged();

            if (baseFeature != baseFeatureData)
                baseFeatureChanged();
        }

        /// <summary>
        /// Empties the rows of the results and selected tables and drops the property sheet before
        /// handlers see the new service. styleControls runs before the event so the tab counts show
        /// the emptied tables, and again after it to reflect whatever the handlers changed. A null
        /// connection raises no event.
        /// </summary>
        private void webServiceChanged(WebServiceConnection connection)
        {
            DataTable dtSelected = BSrcSelected.DataSource as DataTable;
            dtSelected?.Clear();

            DataTable dtSearch = BSrcSearch.DataSource as DataTable;
            dtSearch?.Clear();

            BSrcPropertySheet.DataSource = null;
            styleControls();
            raiseWebServiceChosen(connection);
            styleControls();    
        }

        /// <summary>
        /// uiToData runs first so LanguageChosen handlers read the new view language from the
        /// settings. dataToUI then puts the saved choices back into combos whose lists the handlers
        /// may have rebound.
        /// </summary>
        private void languageChanged()
        {
            uiToData();
            styleControls();
            onLanguageChosen();
            dataToUI();
            styleControls();
        }

        /// <summary>
        /// Results, selections and the open table builder all belong to the old base feature, so
        /// each is cleared or closed.
        /// </summary>
        private void baseFeatureChanged()
        {
            validBaseFeature = true;
            uiToData();
            clearSelected();
            clearSearchResult();
            clearPropertyTable();
            tableBuilder.Close();
            styleControls();
        }

        /// <summary>
        /// Calls may nest; binding stays true until every BeginBinding has been matched by an
        /// EndBinding.
        /// </summary>
        public void BeginBinding()
        {
            bindingCount++;
        }

        public void EndBinding()
        {
            bindingCount--;
            if (bindingCount < 0) throw new Exception("EndBinding() called without first calling BeginBinding().");
        }

        private bool binding
        {
            get { return bindingCount != 0; }
        }

        /// <summary>
        /// loadData must come first because it replaces searchPanelSettings. The saved connection
        /// and language are then announced, and dataToUI runs only after the handlers have bound
        /// the combo lists, so the saved values can be found in them. Finally the saved set is
        /// activated.
        /// </summary>
        private void setUp()
        {
            progBar.BringToFront();
            connectionTimer.Start();
            
            loadData();
            webServiceChanged(wsData);
            onLanguageChosen();

            progBar.SendToBack();
            connectionTimer.Stop();
            
            dataToUI();

            searchPanelSettings.Sets.ActivateSet(searchPanelSettings.SetChoice);

            styleControls();
        }

        private void saveSet()
        {
            searchPanelSettings.Sets.AcceptChanges();
            uiToData();
            styleControls();
        }

        /// <summary>
        /// Reads the int ID column of each row in the selected list's current view order. The
        /// selected table is cloned from the search table, whose ID column is typed int.
        /// </summary>
        private List<int> getSelectedItemIDs()
        {
            List<int> ids = new List<int>();
            foreach (DataRowView drv in BSrcSelected.List)
            {
                ids.Add((int)drv.Row["ID"]);
            }
            return ids;
        }

        /// <summary>
        /// Only acts once updatePropertyTable has wrapped the table in a DataView. Wildcards are
        /// bracketed and quotes doubled for the RowFilter LIKE syntax: O'Brien* becomes the filter
        /// Feature like '%O''Brien[*]%'.
        /// </summary>
        private void applyFeatureFilter()
        {
            // apply filter to property table //            
            if (BSrcPropertySheet.DataSource is DataView dv)
            {
                string filterText = Regex.Replace(teFilterFeatures.Text ?? "", @"[\[\]\*%]", "[$0]").Replace("'", "''");
                dv.RowFilter = "Feature like '%" + filterText + "%'";
            }
        }

        /// <summary>
        /// Uses two levels of enabling. The language and base-feature combos need only a valid
        /// service. Search, tabs and the property table also need a valid base feature, and the
        /// search button further needs search text and a data language.
        /// </summary>
        private void styleControls()
        {
            // changing
            bool enabled = WebServiceIsValid && validBaseFeature;
            // Always enables defaultsEdit, which is why OnLoad disables it only after this call.
            defaultsEdit.Enabled = true;
            dataLangCtrl.Enabled = WebServiceIsValid;
            baseFeatureCtrl.Enabled = WebServiceIsValid;
            // not changing
            searchCtrl.Enabled = enabled;
            btnClearSelected.Enabled = enabled;
            btnTableBuilder.Enabled = enabled;
            Tabs.Enabled = enabled;
            propertyTable.Enabled = enabled;
            searchButtonCtrl.Enabled = enabled && !string.IsNullOrEmpty(searchCtrl.Text)
                && !string.IsNullOrEmpty(dataLangCtrl.SelectedValue?.ToString() ?? "");

            // defaults //
            if (!WebServiceIsValid)
            {
                // Stays blank when no service has been chosen yet, so the message appears only for
                // a named service.
                defaultsEdit.Text =
                    string.IsNullOrEmpty(searchPanelSettings.WebServiceChoice)
                    ? ""
                    : "Renraro service could not be found.";
            }
            else
                defaultsEdit.Text =
                    baseFeature + "(" + searchPanelSettings.GetLanguages() + ") " + LicenseHolder;

            // selected tab //
            selectedTab.Text = "Selected";
            // Tab captions show row counts only when rows exist, e.g. "Selected (3)".
            DataTable selected = BSrcSelected.DataSource as DataTable;
            if (selected != null)
            {
                int rows = selected.Rows.Count;
                selectedTab.Text = selectedTab.Text + (rows > 0 ? " (" + rows + ")" : "");
            }
            // results tab //
            resultsTab.Text = "Results";
            DataTable result = BSrcSearch.DataSource as DataTable;
            if (result != null)
            {
                int rows = result.Rows.Count;
                resultsTab.Text = "Results" + (rows > 0 ? " (" + rows + ")" : "");
            }

            // hide/show results tabs control
            if (btnMaximise.Checked)
            {
                // Row 2 holds the tabs and row 3 the property table. When maximised, the property
                // table takes the full 100 percent share.
                tableLayout.RowStyles[2].Height = 0;
                tableLayout.RowStyles[3].Height = 100;
            }
            else
            {
                tableLayout.RowStyles[2].Height = 50;
                tableLayout.RowStyles[3].Height = 50;
            }
            Tabs.Visible = !btnMaximise.Checked;
            btnMaximise.Text = btnMaximise.Checked ? "↓" : "↑";
        }

        /// <summary>
        /// Requests every feature of currentID. Nothing changes if no SearchItems handler marks the
        /// search Handled. Document elements are named after the base feature's value.
        /// </summary>
        private void updatePropertyTable()
        {
            SearchArgs args = new SearchArgs(new int[] { currentID }, searchPanelSettings, SearchRetrieve.AllFeatues_Config, SearchLimiter.ByItemIDs);
            onSearch(args);
            if (!args.Handled) return;
            
            XElement searchResultRoot = XElement.Parse(args.SearchResultXml);

            Dictionary<string, Feature> features = ResolveFeatures(searchResultRoot, searchPanelSettings.ViewLangChoice.Value);

            var docElements = searchResultRoot
                .Elements(args.SearchPanelSettings.BaseFeatureChoice.Value)
                .Select(docElement => docElement);
            // Selects the first Features element; the result is passed to buildTable for unit
            // lookup.
            IEnumerable<XElement> featureDefinitions = searchResultRoot.XPathSelectElement($"Features").Elements();

            // Two tables are built from the same elements. The one in the view language is shown
            // in the grid. The one in the data language is kept in tableWithPasteDetails for
            // inserting into the document (pasteRow).
            var dataTable = buildTable(docElements, features, args.SearchPanelSettings.ViewLangChoice.Value,featureDefinitions);
            tableWithPasteDetails = buildTable(docElements, features, args.SearchPanelSettings.DataLangChoice.Value, featureDefinitions);

            // Wrapping the table in a DataView lets applyFeatureFilter set RowFilter on it; the
            // filter is applied again straight away.
            BSrcPropertySheet.DataSource = new DataView(dataTable);

            applyFeatureFilter();

            // The tree list gets its new source between BeginSort and EndSort, and its columns are
            // then locked against reordering.
            propertyTableList.BeginSort();
            propertyTableList.DataSource = BSrcPropertySheet;
            propertyTableList.EndSort();

            foreach (TreeListColumn c in propertyTableList.Columns)
            {
                c.OptionsColumn.AllowMove = false;
            }
        }

        private void clearPropertyTable()
        {
            propertyTableList.BeginSort();
            propertyTableList.DataSource = null;
            propertyTableList.EndSort();
        }

        /// <summary>
        /// Despite its name, the ID column holds the feature name, which pasteRow matches rows on.
        /// Feature holds the caption and Value holds the text. Values are ordered by viewOrder, and
        /// values without one get int.MaxValue, so they come last.
        /// </summary>
        private DataTable buildTable(IEnumerable<XElement> elements, Dictionary<string,Feature> features, string language, IEnumerable<XElement> featureDefinitions)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ID");
            dt.Columns.Add("Feature");
            dt.Columns.Add("Value");

            foreach (XElement docElement in elements)
            {
                foreach (var featureValue in docElement.Elements().OrderBy(fv=>fv.AttributeValueAsIntOrDefault("viewOrder", int.MaxValue)))
                {
                    // The element named Value carries the base feature itself, so it is looked up
                    // under the base feature's name.
                    string name = featureValue.Name.LocalName == "Value" ? searchPanelSettings.BaseFeatureChoice.Value : featureValue.Name.LocalName;
                    string display = features[name].Display == "" ? name : features[name].Display;
                    // When the table is built for the data language, the caption comes from
                    // DisplayAlt instead of Display.
                    if (searchPanelSettings.DataLangChoice.Value == language)
                    {
                        display = features[name].DisplayAlt == "" ? name : features[name].DisplayAlt;
                    }
                    var langAttr = featureValue.Attribute("language");
                    // Values tagged with another language are skipped. Untagged values appear in
                    // both the view table and the data table.
                    if (langAttr != null && langAttr.Value != language)
                        continue;

                    // find unit //
                    var unitAttr = featureDefinitions
                                        .Select(fd => new { fd, langAttr = fd.Attribute("language") })
                                        .Where(c => c.fd.Name == featureValue.Name &&
                                                    (c.langAttr == null || c.langAttr.Value == language))
                                        .Select(c => c.fd.Attribute("unit"))
                                        .FirstOrDefault();
                    // For Number features, text in US format is parsed and rejoined with the first
                    // unit defined for this element and language. For example, "1,234.5" with unit
                    // mm becomes "1234.5 mm" under an en-US current culture. Text that fails to
                    // parse is kept as it is.
                    object v = featureValue.Value;
                    if (features[name].DataType == "Number")
                    {
                        if (TryParseNumber(featureValue.Value, out var number))
                        {
                            v = number;
                        }
                    }
                    dt.Rows.Add(new object[]
                                    {
                                        name,
                                        display,
                                        unitAttr == null || string.IsNullOrEmpty(unitAttr.Value) 
                                                ? v : $"{v} {unitAttr.Value}",
                                    });
                }
            }
            return dt;
        }

        /// <summary>
        /// Numbers from the service are read in US format whatever the user's culture.
        /// </summary>
        private static readonly CultureInfo usCulture = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Accepts only digits, thousands separators and a decimal point. Signs, exponents and
        /// surrounding spaces fail, so "-3" or "1e3" return false with result 0.
        /// </summary>
        public static bool TryParseNumber(string usFormatNumber, out double result)
        {
            var numberParsed = double.TryParse(usFormatNumber, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, usCulture, out result);
            if (numberParsed)
                return true;
            else
                return false;
        }

        /// <summary>
        /// The first time, the selected table is a structural Clone of the search table, so it
        /// keeps the int ID primary key that Rows.Find needs. A row already present is not added
        /// twice. Columns that appear only in a later search are added as new columns before the
        /// row is copied, and the tree list then rebuilds its columns.
        /// </summary>
        private void addSelectedToShoppingCart()
        {
            if (currentID == -1)
                return;
            
            DataTable dtSearch = BSrcSearch.DataSource as DataTable;
            if (BSrcSelected.DataSource == null)
            {
                BSrcSelected.DataSource = dtSearch?.Clone();
                selectedList.DataSource = BSrcSelected;
                sizeTreeColumns(selectedList);
            }
            DataTable dtSelected = BSrcSelected.DataSource as DataTable;

            DataRow drSearch = dtSearch.Rows.Find(currentID);
            var modified = false;
            if (dtSelected?.Rows.Find(currentID) == null)
            {
                foreach (DataColumn dtColumn in drSearch.Table.Columns)
                {
                    if (dtSelected != null && !dtSelected.Columns.Contains(dtColumn.ColumnName))
                    {
                        dtSelected.Columns.Add(dtColumn.ColumnName);
                        modified = true;
                    }
                }
                if (dtSelected != null)
                {
                    var newRow = dtSelected.NewRow();
                    foreach (DataColumn column in drSearch.Table.Columns)
                        newRow[column.ColumnName] = drSearch[column];
                    dtSelected.Rows.Add(newRow);
                }
            }

            if (modified)
                selectedList.PopulateColumns();

            styleControls();
        }

        /// <summary>
        /// For example, a list 520 wide with 4 columns gives each column at least 130; columns
        /// already wider keep their width.
        /// </summary>
        private void sizeTreeColumns(TreeList list)
        {
            if (list.Columns.Count > 0)
            {
                // this method works a bit funny - if the width of colunms in total will become larger than width
                // it will extend the column so it makes all cells fully visible and add a scrollbar as consequence
                int width = (list.Width) / list.Columns.Count;
                foreach (TreeListColumn column in list.Columns)
                {
                    column.Width = Math.Max(column.Width, width);
                }
            }
        }

        /// <summary>
        /// A null connection raises nothing.
        /// </summary>
        private void raiseWebServiceChosen(WebServiceConnection connection)
        {
            if (connection == null)
                return;
            WebServiceChosen?.Invoke(this, new WebServiceConnectionArgs(connection));
        }

        /// <summary>
        /// Raised with the chosen connection when the service changes, including during setUp.
        /// </summary>
        public event EventHandler<WebServiceConnectionArgs> WebServiceChosen;

        private void onLanguageChosen()
        {
            // Carries the view language value, not the data language.
            LanguageChosen?.Invoke(this, new ChoiceArgs(searchPanelSettings.ViewLangChoice.Value));
        }

        public event EventHandler<ChoiceArgs> LanguageChosen;

        private void onSearch(SearchArgs args)
        {
            // Callers read SearchResultXml only after a handler has set Handled.
            SearchItems?.Invoke(this, args);
        }

        public event EventHandler<SearchArgs> SearchItems;
        /// <summary>
        /// Passes the selected IDs and the view language. When there is no handler, or the handler
        /// does not set Handled, an empty FeatureList is returned.
        /// </summary>
        private FeatureList onFeaturesRequired()
        {
            if (FeaturesRequired != null)
            {
                FeatureRequiredArgs args = new FeatureRequiredArgs(getSelectedItemIDs(), searchPanelSettings.ViewLangChoice.Value);
                FeaturesRequired(this, args);
                if (args.Handled)
                {
                    return args.FeaturesResults;
                }
            }
            return new FeatureList();
        }

        public event EventHandler<FeatureRequiredArgs> FeaturesRequired;

        private void ctrl_KeyUp(object sender, KeyEventArgs e)
        {
            // Return or Delete in the address or base-feature combo commits the current choice as
            // a selection.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Delete)
                somethingChanged(ChangeType.Selected);
        }

        private void searchCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                applySearch();
        }

        private void selectedList_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in the selected list opens the table builder, but only while its button is
            // enabled.
            if (e.KeyCode == Keys.Return && btnTableBuilder.Enabled)
            {
                btnTableBuilder_Click(btnTableBuilder, EventArgs.Empty);
            }
        }

        private void ctrl_SelectedValueChanged(object sender, EventArgs e)
        {
            // Wired to the selection events of all four combos.
            somethingChanged(ChangeType.Selected);
        }

        private void ctrl_TextChanged(object sender, EventArgs e)
        {
            // Typing only restyles, which enables the search button once text is present.
            somethingChanged(ChangeType.Changing);
        }

        /// <summary>
        /// Clears the property table and image cache, saves the UI to the settings and records the
        /// history before searching. The search button doubles as a gate: styleControls decides
        /// whether searching is allowed, and the button is disabled during the call to block
        /// reentry. It is re-enabled here only when the search was handled; otherwise it waits for
        /// the next styleControls.
        /// </summary>
        private void applySearch()
        {
            clearPropertyTable();
            ImageCache.Clear();
            uiToData();
            styleControls();
            updateHistory(ChangeType.Changed);
            if (searchButtonCtrl.Enabled)
            {
                searchButtonCtrl.Enabled = false;
                SearchArgs args = new SearchArgs(new List<int>(), searchPanelSettings, SearchRetrieve.AllFeatues_ViewLookup, SearchLimiter.BySearchString);
                onSearch(args);
                if (args.Handled)
                {
                    XElement searchResultRoot = XElement.Parse(args.SearchResultXml);
                    var docElements = searchResultRoot
                        .Elements(args.SearchPanelSettings.BaseFeatureChoice.Value)
                        .Select(docElement => docElement);
                    var dataTable = new DataTable();
                    dataTable.Columns.Add("Value");
                    // ID is an int primary key so Rows.Find(currentID) works. The id attribute
                    // text is converted to int when assigned.
                    var idColumn = dataTable.Columns.Add("ID", typeof(int));
                    dataTable.PrimaryKey = new System.Data.DataColumn[] { idColumn };

                    foreach (XElement docElement in docElements)
                    {
                        var row = dataTable.NewRow();                        
                        row["ID"] = docElement.Attribute("id").Value;
                        foreach (XElement featureValue in docElement.Elements().OrderBy(fv=>fv.AttributeValueAsIntOrDefault("viewOrder",int.MaxValue)))
                        {
                            var langAttr = featureValue.Attribute("language");
                            if (langAttr != null && langAttr.Value != args.SearchPanelSettings.ViewLangChoice.Value)
                                continue;
                            // Feature columns are added the first time they are seen, so rows
                            // lacking that feature keep DBNull in it.
                            if (!dataTable.Columns.Contains(featureValue.Name.LocalName))
                                dataTable.Columns.Add(featureValue.Name.LocalName);
                            row[featureValue.Name.LocalName] = featureValue.Value;
                        }
                        dataTable.Rows.Add(row);
                    }
                    searchList.BeginSort();
                    try
                    {
                        BSrcSearch.DataSource = dataTable;
                        searchList.Columns.Clear();
                        // An empty result unbinds the list instead of showing a bare header.
                        searchList.DataSource = dataTable.Rows.Count == 0 ? null : BSrcSearch;
                        searchList.PopulateColumns();
                        foreach (TreeListColumn c in searchList.Columns)
                        {
                            c.OptionsColumn.AllowMove = false;
                        }
                        sizeTreeColumns(searchList);
                        applyOrders(searchList);
                    }
                    finally
                    {
                        searchList.EndSort();
                    }
                    styleControls();
                    searchButtonCtrl.Enabled = true;  
                }
            }
        }

        /// <summary>
        /// Sorts ascending on the Value column when the list has one.
        /// </summary>
        private void applyOrders(TreeList treeList)
        {
            var valueColumn = treeList.Columns["Value"];
            if (valueColumn != null) valueColumn.SortOrder = SortOrder.Ascending;
        }

        private void searchButtonCtrl_Click(object sender, EventArgs e)
        {
            applySearch();
        }

        private void delayedSetupTimer_Tick(object sender, EventArgs e)
        {
            // Stopped before setUp so setup runs exactly once.
            delayedSetupTimer.Stop();
            setUp();
        }

        /// <summary>
        /// Handles current-row changes of both the results and the selected list. A position below
        /// 0 changes nothing. A row view loads its item's properties; anything else clears the
        /// property table.
        /// </summary>
        private void currentItemChanged(object sender, EventArgs e)
        {
            if (WebServiceIsValid)
            {
                var sendBind = sender as BindingSource;
                if (sendBind?.Position < 0)
                    return;

                if ((sendBind?.CurrencyManager.Current as DataRowView) is DataRowView dataRowView)
                {
                    currentID = (int)dataRowView.Row["ID"];
                    updatePropertyTable();
                }
                else
                {
                    clearPropertyTable();
                }
            }
        }

        private void btnMaximise_CheckedChanged(object sender, EventArgs e)
        {
            styleControls();
        }

        private void teFilterFeatures_EditValueChanged(object sender, EventArgs e)
        {
            applyFeatureFilter();
        }

        private void searchList_DoubleClick(object sender, EventArgs e)
        {
            addSelectedToShoppingCart();
        }

        private void searchList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                addSelectedToShoppingCart();

            if (e.Control && e.KeyCode == Keys.F)
                searchCtrl.Focus();
        }

        /// <summary>
        /// Shared by all three tree lists. A row becomes tall if any of its values parses as a GUID
        /// through TryGetGuid.
        /// </summary>
        private void propertyTableList_CalcNodeHeight(object sender, DevExpress.XtraTreeList.CalcNodeHeightEventArgs e)
        {
            if (sender is TreeList tree && tree.GetDataRecordByNode(e.Node) is DataRowView row)
            {
                foreach(var value in row.Row.ItemArray)
                {
                    if (Copy.TryGetGuid(value?.ToString() ?? "", out var _))
                    {
                        e.NodeHeight = IMAGE_NODE_HEIGHT;
                        break;
                    }
                }
            }
        }

        private void btnClearSelected_Click(object sender, EventArgs e)
        {
            clearSelected();
        }

        /// <summary>
        /// Removes rows only; the columns stay for the next selection.
        /// </summary>
        private void clearSelected()
        {
            if (BSrcSelected?.DataSource is DataTable selected)
            {
                selected.Rows.Clear();
                styleControls();
            };
        }

        /// <summary>
        /// Does not restyle; baseFeatureChanged calls styleControls afterwards.
        /// </summary>
        private void clearSearchResult()
        {
            if (BSrcSearch == null) return;
            DataTable dtSearch = BSrcSearch.DataSource as DataTable;
            dtSearch?.Rows.Clear();
        }

        /// <summary>
        /// Fetches one queued image per tick and redraws the lists when it arrives. The timer stops
        /// once RetrieveNext returns false or there is no cache.
        /// </summary>
        private void imageLoadTimer_Tick(object sender, EventArgs e)
        {
            if (ImageCache != null && ImageCache.RetrieveNext())
            {
                propertyTableList.InvalidateNodes();
                searchList.InvalidateNodes();
                selectedList.InvalidateNodes();
            }
            else
            {
                imageLoadTimer.Stop();
            }
        }

        /// <summary>
        /// Handles only cells whose text parses as a GUID. A cached image is scaled to fit the
        /// column width by IMAGE_NODE_HEIGHT. A cached null shows blank text. An uncached image is
        /// queued, the load timer is started and the cell reads "loading...". Default drawing is
        /// suppressed for every such cell.
        /// </summary>
        private void customDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if (e.CellValue != null && ImageCache != null && Copy.TryGetGuid(e.CellValue?.ToString() ?? "", out var guid))
            {
                if (ImageCache.TryGetImageFromCache(guid, IMAGESIZE_DISPLAY, out Image img))
                {
                    if (img != null)
                    {
                        var newSize = PImageCalc.CalcFitSize(img.Size, new Size(e.Column.Width, IMAGE_NODE_HEIGHT));
                        e.Graphics.DrawImage(img, new Rectangle(e.Bounds.Location, newSize));
                    }
                    else
                        e.CellText = "";
                }
                else
                {
                    ImageCache.QueueForRetrieval(guid, IMAGESIZE_DISPLAY);
                    imageLoadTimer.Start();
                    e.CellText = "loading...";
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears the set choice on every click. If the form is already visible, only the item IDs
        /// and position are refreshed. Otherwise a new TableBuilder is always created and set up,
        /// and the form is reused unless it has been disposed. Errors are traced and shown, and the
        /// button is re-enabled in every case.
        /// </summary>
        private void btnTableBuilder_Click(object sender, EventArgs e)
        {
            btnTableBuilder.Enabled = false;
            try
            {
                searchPanelSettings.SetChoice = "";
                searchPanelSettings.Sets.ActivateSet(searchPanelSettings.SetChoice);

                if (frm.Visible)
                {
                    tableBuilder.SetItemIDs(getSelectedItemIDs());
                    smartPositionForm(frm);
                    return;
                }

                if (frm.IsDisposed)
                    frm = new Form();
                tableBuilder = new TableBuilder();

                // Runs after the new TableBuilder is created, so it receives the current image
                // size.
                applyImageSize();

                tableBuilder.SearchPanelSettings = searchPanelSettings;
                frm.KeyPreview = true;
                frm.Size = new Size(1024, 368);
                frm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                tableBuilder.Dock = DockStyle.Fill;
                var features = onFeaturesRequired();
                tableBuilder.SetFeatureList(features);
                tableBuilder.OfficeApplication = OfficeApplication;
                // Searches from the table builder are forwarded to this panel's SearchItems
                // handlers.
                tableBuilder.Search += tableBuilder_Search;
                tableBuilder.ImageCache = ImageCache;
                tableBuilder.SetItemIDs(getSelectedItemIDs());
                frm.Controls.Clear();
                frm.Controls.Add(tableBuilder);
                // Removing each handler before adding it keeps a reused form from firing the
                // handler twice.
                frm.KeyPress -= frm_KeyPress;
                frm.KeyPress += frm_KeyPress;
                frm.FormClosing -= frm_FormClosing;
                frm.FormClosing += frm_FormClosing;
                smartPositionForm(frm);
                frm.Show(this);
            }
            catch (Exception ee)
            {
                var errormessage = "Error caught in the Renraro Office AddIn: " + ee.Message + "\r\n" + ee.StackTrace + " ";
                Trace.WriteLine(errormessage);
                MessageBox.Show(errormessage);
            }
            finally
            {
                btnTableBuilder.Enabled = true;
            }
        }

        /// <summary>
        /// Places the form at the mouse. If its right edge passes the working area of the panel's
        /// screen, it moves left by its own width, never below 0. With an area 1920 wide, x 1500
        /// and width 1024, the edge at 2524 overflows, so x becomes 476. Manual start position
        /// keeps this location when the form is shown.
        /// </summary>
        private void smartPositionForm(Form frm)
        {
            frm.Location = Control.MousePosition;
            Screen screen = Screen.FromControl(this);
            Rectangle r = screen.WorkingArea;

            if (frm.Location.X + frm.Size.Width > r.Left + r.Width)
                frm.Location = new Point(Math.Max(frm.Location.X - frm.Width, 0), frm.Location.Y);

            frm.StartPosition = FormStartPosition.Manual;
        }

        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview lets the form see Escape (character 27) from any child control and close.
            if (e.KeyChar == 27)
                ((Form)sender).Close();
        }

        /// <summary>
        /// When the set has unsaved changes, Yes accepts and saves them, and No rejects them.
        /// </summary>
        private void frm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (searchPanelSettings.Sets.HasChanges())
            {
                if (MessageBox.Show("Save Changes?", "Set Modified", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    searchPanelSettings.Sets.AcceptChanges();
                    uiToData();
                }
                else
                {
                    searchPanelSettings.Sets.RejectChanges();
                }
            }
        }

        private void tableBuilder_Search(object sender, SearchArgs e)
        {
            onSearch(e);
        }

        /// <summary>
        /// A single selection inserts the clicked cell at the input focus. A larger selection
        /// inserts a table with one row per selected node and 2 columns, filled cell by cell at
        /// 1-based positions: GUIDs become images at the chosen size and other values become text.
        /// Values come from pasteRow, so the data language is inserted. The selection is cleared
        /// afterwards.
        /// </summary>
        private void propertyTableList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (propertyTableList.Selection.Count == 1)
            {                
                var hit = propertyTableList.CalcHitInfo(e.Location);
                if (hit.Node != null && hit.Column != null)
                {
                    var row = propertyTableList.GetDataRecordByNode(hit.Node) as DataRowView;
                    insertRenraroDataAtInputFocus(pasteRow(row?.Row), hit.Column);
                }
            }
            if (propertyTableList.Selection.Count > 1)
            {
                var helper = officeHelper as IOfficeTableHelper;
                var table = helper?.InsertTable(propertyTableList.Selection.Count, 2);
                int r = 0;
                foreach (TreeListNode node in propertyTableList.Selection)
                {
                    if (!(propertyTableList.GetDataRecordByNode(node) is DataRowView row))
                    {
                        continue;
                    }

                    var source = pasteRow(row.Row);
                    for (int c = 0; c < propertyTableList.VisibleColumns.Count; c++)
                    {                        
                        var column = propertyTableList.VisibleColumns[c];
                        var v = source[column.FieldName]?.ToString() ?? "";
                        if (Copy.TryGetGuid(v, out var guid))
                        {
                            var img = imageCache.GetImage(guid, leImageSize.EditValue?.ToString() ?? "");
                            table?.InsertImage(r + 1, c + 1, img, Size.Empty);
                        }
                        else
                        {
                            table?.InsertObject(r + 1, c + 1, v);
                        }
                    }
                    r++;
                }
            }
            propertyTableList.Selection.Clear();
        }

        /// <summary>
        /// The row of tableWithPasteDetails (data language) matching a row of the grid: the same feature, at the same place
        /// among that feature's rows. The grid's row where the data language has none.
        /// </summary>
        private DataRow pasteRow(DataRow row)
        {
            // Before any property table is built, or with no row, the grid's own row is used.
            if (row == null || tableWithPasteDetails == null) return row;
            Func<DataTable, IEnumerable<DataRow>> same = t => t.Rows.Cast<DataRow>().Where(r => Equals(r["ID"], row["ID"]));
            // For example, if the grid holds two Color rows and the clicked one is the second, the
            // second Color row of the data table is returned; if that table has only one, the grid
            // row is used.
            return same(tableWithPasteDetails).ElementAtOrDefault(same(row.Table).ToList().IndexOf(row)) ?? row;
        }

        /// <summary>
        /// A field missing from the row counts as empty text. A GUID is inserted as a picture at
        /// the chosen image size through a file made by ActionAsFile. Any other value goes in as
        /// text. With no helper, or no image, nothing is inserted.
        /// </summary>
        private void insertRenraroDataAtInputFocus(DataRow row, DevExpress.XtraTreeList.Columns.TreeListColumn column)
        {
            var feature = row.Table.Columns.Contains(column.FieldName) ? row[column.FieldName]?.ToString() ?? "" : "";
            var helper = officeHelper as IOfficeTableHelper;
            if (Renraro.COMLib.ClipboardCopy.TryGetGuid(feature, out var guid))
            {
                Image image = imageCache.GetImage(guid, leImageSize.EditValue?.ToString() ?? "");

                image?.ActionAsFile(filename =>
                {
                    helper?.InsertPictureAtInputFocus(filename, image.Size);
                });
            }
            else
            {
                helper?.InsertValueAtInputFocus(feature);
            }
        }
        
        private void searchCtrl_DragOver(object sender, DragEventArgs e)
        {
            // Only string data is accepted, as a copy.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetData(typeof(string)) != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void searchCtrl_DragDrop(object sender, DragEventArgs e)
        {
            // Dropped text is treated as a committed edit, so it enters the search history.
            var s = e.Data.GetData(typeof(string))?.ToString() ?? "";
            if (!string.IsNullOrEmpty(s))
            {
                searchCtrl.Text = s;
                somethingChanged(ChangeType.Changed);
            }
        }

        /// <summary>
        /// Missing or unreadable stored settings leave the defaults in place. The view language
        /// defaults to EN for English cultures and otherwise to the culture's three-letter Windows
        /// name (de-DE gives DEU); the data language defaults to the view language. The base
        /// feature starts with ID 100 and no Value, which SetFeatureList later fills in by ID.
        /// </summary>
        private void loadData()
        {
            string data = RegHlp.Get("SearchPanelSettings");
            var storedSettings = SearchPanelSettings.DeserializeFromXml(data);
            if (storedSettings != null)
            {
                searchPanelSettings = storedSettings;
            }

            if (string.IsNullOrEmpty(searchPanelSettings.ViewLangChoice.Value))
            {
                var culture = Thread.CurrentThread.CurrentCulture;
                searchPanelSettings.ViewLangChoice.Value = culture.Parent.Name == "en" ? "EN" : Thread.CurrentThread.CurrentCulture.ThreeLetterWindowsLanguageName;
                searchPanelSettings.ViewLangChoice.Display = Thread.CurrentThread.CurrentCulture.NativeName;
            }
            if (string.IsNullOrEmpty(searchPanelSettings.DataLangChoice.Value))
            {
                searchPanelSettings.DataLangChoice.Value = searchPanelSettings.ViewLangChoice.Value; ;
                searchPanelSettings.DataLangChoice.Display = searchPanelSettings.ViewLangChoice.Display;
            }
            if (string.IsNullOrEmpty(searchPanelSettings.BaseFeatureChoice.Value))
            {
                searchPanelSettings.BaseFeatureChoice.ID = 100;
                searchPanelSettings.BaseFeatureChoice.Display = "Product";
            }
        }
        
        /// <summary>
        /// The connection and search text are captured first and restored last, because changing
        /// the bound histories can change the combos' selection and text. On a committed change
        /// with no connection or empty search, the saved entry is removed from its history and
        /// nothing is added.
        /// </summary>
        private void updateHistory(ChangeType changeType)
        {
            WebServiceConnection cnn = connection;
            string srch = search;

            // update history before updating UI //
            if (changeType == ChangeType.Changed)
            {
                if (connection == null)
                {
                    searchPanelSettings.ConnectionHistory.Remove(wsData);
                    return;
                }
                if (search == "")
                {
                    searchPanelSettings.SearchHistory.Remove(searchData);
                    return;
                }
            }

            searchPanelSettings.ConnectionHistory.Add(connection);
            searchPanelSettings.SearchHistory.Add(search);

            connection = cnn;
            search = srch;
        }

        /// <summary>
        /// Runs inside BeginBinding so the assignments do not re-enter somethingChanged. Data
        /// sources are set first so the saved values can be found in the lists.
        /// </summary>
        private void dataToUI()
        {
            BeginBinding();
            try
            {
                webServicesCtrl.DataSource = searchPanelSettings.ConnectionHistory.History;
                searchCtrl.DataSource = searchPanelSettings.SearchHistory.History;
                connection = wsData;
                dataLanguage = dataLanguageData;
                viewLanguage = viewLanguageData;
                baseFeature = baseFeatureData;
                search = searchData;
            }
            finally
            {
                EndBinding();
            }
        }

        /// <summary>
        /// Every call also saves the whole settings object through RegHlp.
        /// </summary>
        private void uiToData()
        {
            wsData = connection;
            dataLanguageData = dataLanguage;
            viewLanguageData = viewLanguage;
            baseFeatureData = baseFeature;
            searchData = search;

            RegHlp.Set("SearchPanelSettings", Serializer.SerializeToXml(searchPanelSettings));
        }

        private void connectionTimer_Tick(object sender, EventArgs e)
        {
            // The bar cycles from 1 up to Maximum and back to 0 before incrementing again, e.g.
            // 100 then 1.
            if (progBar.Value == progBar.Maximum)
            {
                progBar.Value = 0;
            }
            progBar.Value++;
        }

        /// <summary>
        /// Wired to the image-size editor's EditValueChanged event.
        /// </summary>
        private void bSrcImageSize_CurrentChanged(object sender, EventArgs e)
        {
            applyImageSize();
        }

        private void applyImageSize()
        {
            // Passes the Size value, such as 640x640, or an empty string when nothing is chosen.
            tableBuilder.SetImageSize(leImageSize.EditValue?.ToString() ?? "");
        }

        private void btnClose_Click(object sender, EventArgs e)
        { 
            // The popup ignores lost focus and outside clicks, so this button is how it closes.
            defaultsEdit.ClosePopup();
        }

        /// <summary>
        /// When the dialog returns OK, an unchanged connection is ignored. An edited connection
        /// with the same name replaces the old entry. A new name is added beside it. Either way the
        /// result becomes the selected connection.
        /// </summary>
        private void btnManageWebServiceUrls_Click(object sender, EventArgs e)
        {
            using (var connectionForm = new WebReferenceConnectionForm())
            {
                connectionForm.ConnectionDetails = connection;
                var res = connectionForm.ShowDialog();
                if (res == DialogResult.OK)
                {
                    var conn = connectionForm.ConnectionDetails;
                    if (connection != null) // if it actually have something
                    {
                        if (conn.Equals(connection))
                        {
                            return;
                        }

                        if (connection.Name == conn.Name)
                        {
                            // if names are equal delete the changed entry - this will make the new modified
                            // connection behave like renaming the same row.
                            searchPanelSettings.ConnectionHistory.Remove(connection);
                        }
                    }

                    searchPanelSettings.ConnectionHistory.Add(conn);
                    connection = conn;
                }
            }
        }

        /// <summary>
        /// Read by somethingChanged so control events raised during disposal are ignored.
        /// </summary>
        bool _disposing = false;
        protected override void Dispose(bool disposing)
        {
            _disposing = disposing;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The main table's rows hold, in order, the summary popup, the search
        /// box, the tabs, the property table and a link; styleControls resizes rows 2 and 3. The
        /// popup holds the address, language and base-feature combos. The results and selected
        /// BindingSources both feed currentItemChanged, and the three tree lists share node height
        /// and cell drawing.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            dataLangCtrl = new ComboBox();
            BSrcDataLanguages = new BindingSource(components);
            BSrcViewLanguages = new BindingSource(components);
            baseFeatureCtrl = new ComboBox();
            BSrcFeatures = new BindingSource(components);
            searchCtrl = new ComboBox();
            webServicesCtrl = new ComboBox();
            defaultLookAndFeel1 = new DefaultLookAndFeel(components);
            labelControl2 = new LabelControl();
            labelControl1 = new LabelControl();
            tableLayoutPanel1 = new TableLayoutPanel();
            btnManageWebServiceUrls = new Button();
            viewLangCtrl = new ComboBox();
            labelControl3 = new LabelControl();
            labelControl6 = new LabelControl();
            btnClose = new Button();
            defaultsEdit = new PopupContainerEdit();
            pccDefaultsControl = new PopupContainerControl();
            searchButtonCtrl = new SimpleButton();
            searchTable = new TableLayoutPanel();
            bSrcImageSize = new BindingSource(components);
            searchList = new TreeList();
            tableLayoutPanel2 = new TableLayoutPanel();
            btnTableBuilder = new SimpleButton();
            selectedList = new TreeList();
            btnClearSelected = new SimpleButton();
            BSrcSearch = new BindingSource(components);
            propertyTable = new TableLayoutPanel();
            propertyTableList = new TreeList();
            teFilterFeatures = new TextEdit();
            leImageSize = new LookUpEdit();
            btnMaximise = new CheckButton();
            BSrcSelected = new BindingSource(components);
            BSrcPropertySheet = new BindingSource(components);
            imageLoadTimer = new System.Windows.Forms.Timer(components);
            tableLayout = new TableLayoutPanel();
            hyperLinkEdit2 = new HyperLinkEdit();
            Tabs = new TabControl();
            resultsTab = new TabPage();
            selectedTab = new TabPage();
            delayedSetupTimer = new System.Windows.Forms.Timer(components);
            progBar = new ProgressBar();
            connectionTimer = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)BSrcDataLanguages).BeginInit();
            ((ISupportInitialize)BSrcViewLanguages).BeginInit();
            ((ISupportInitialize)BSrcFeatures).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)defaultsEdit.Properties).BeginInit();
            ((ISupportInitialize)pccDefaultsControl).BeginInit();
            pccDefaultsControl.SuspendLayout();
            searchTable.SuspendLayout();
            ((ISupportInitialize)bSrcImageSize).BeginInit();
            ((ISupportInitialize)searchList).BeginInit();
            tableLayoutPanel2.SuspendLayout();
            ((ISupportInitialize)selectedList).BeginInit();
            ((ISupportInitialize)BSrcSearch).BeginInit();
            propertyTable.SuspendLayout();
            ((ISupportInitialize)propertyTableList).BeginInit();
            ((ISupportInitialize)teFilterFeatures.Properties).BeginInit();
            ((ISupportInitialize)leImageSize.Properties).BeginInit();
            ((ISupportInitialize)BSrcSelected).BeginInit();
            ((ISupportInitialize)BSrcPropertySheet).BeginInit();
            tableLayout.SuspendLayout();
            ((ISupportInitialize)hyperLinkEdit2.Properties).BeginInit();
            Tabs.SuspendLayout();
            resultsTab.SuspendLayout();
            selectedTab.SuspendLayout();
            SuspendLayout();
            // 
            // dataLangCtrl
            // 
            tableLayoutPanel1.SetColumnSpan(dataLangCtrl, 2);
            dataLangCtrl.DataSource = BSrcDataLanguages;
            dataLangCtrl.DisplayMember = "Display";
            dataLangCtrl.Dock = DockStyle.Fill;
            dataLangCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            dataLangCtrl.FormattingEnabled = true;
            dataLangCtrl.Location = new Point(79, 42);
            dataLangCtrl.Margin = new Padding(0);
            dataLangCtrl.Name = "dataLangCtrl";
            dataLangCtrl.Size = new Size(279, 21);
            dataLangCtrl.TabIndex = 27;
            dataLangCtrl.ValueMember = "Value";
            dataLangCtrl.SelectedIndexChanged += ctrl_SelectedValueChanged;
            // 
            // BSrcDataLanguages
            // 
            BSrcDataLanguages.DataMember = "Languages";
            BSrcDataLanguages.DataSource = typeof(LanguageList);
            // 
            // BSrcViewLanguages
            // 
            BSrcViewLanguages.DataMember = "Languages";
            BSrcViewLanguages.DataSource = typeof(LanguageList);
            // 
            // baseFeatureCtrl
            // 
            tableLayoutPanel1.SetColumnSpan(baseFeatureCtrl, 2);
            baseFeatureCtrl.DataSource = BSrcFeatures;
            baseFeatureCtrl.DisplayMember = "Display";
            baseFeatureCtrl.Dock = DockStyle.Fill;
            baseFeatureCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            baseFeatureCtrl.FormattingEnabled = true;
            baseFeatureCtrl.Location = new Point(79, 63);
            baseFeatureCtrl.Margin = new Padding(0);
            baseFeatureCtrl.Name = "baseFeatureCtrl";
            baseFeatureCtrl.Size = new Size(279, 21);
            baseFeatureCtrl.TabIndex = 27;
            baseFeatureCtrl.ValueMember = "Value";
            baseFeatureCtrl.SelectedIndexChanged += ctrl_SelectedValueChanged;
            baseFeatureCtrl.KeyUp += ctrl_KeyUp;
            // 
            // BSrcFeatures
            // 
            BSrcFeatures.DataMember = "Features";
            BSrcFeatures.DataSource = typeof(FeatureList);
            // 
            // searchCtrl
            // 
            searchCtrl.AllowDrop = true;
            searchCtrl.DisplayMember = "Value";
            searchCtrl.Dock = DockStyle.Top;
            searchCtrl.FormattingEnabled = true;
            searchCtrl.Location = new Point(1, 1);
            searchCtrl.Margin = new Padding(1);
            searchCtrl.Name = "searchCtrl";
            searchCtrl.Size = new Size(499, 21);
            searchCtrl.TabIndex = 0;
            searchCtrl.Text = "Search";
            searchCtrl.ValueMember = "Value";
            searchCtrl.SelectedValueChanged += ctrl_SelectedValueChanged;
            searchCtrl.TextChanged += ctrl_TextChanged;
            searchCtrl.DragDrop += searchCtrl_DragDrop;
            searchCtrl.DragOver += searchCtrl_DragOver;
            searchCtrl.KeyUp += searchCtrl_KeyUp;
            // 
            // webServicesCtrl
            // 
            webServicesCtrl.DisplayMember = "Name";
            webServicesCtrl.Dock = DockStyle.Fill;
            webServicesCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            webServicesCtrl.FormattingEnabled = true;
            webServicesCtrl.Location = new Point(79, 0);
            webServicesCtrl.Margin = new Padding(0);
            webServicesCtrl.Name = "webServicesCtrl";
            webServicesCtrl.Size = new Size(249, 21);
            webServicesCtrl.TabIndex = 22;
            webServicesCtrl.ValueMember = "Value";
            webServicesCtrl.SelectedValueChanged += ctrl_SelectedValueChanged;
            webServicesCtrl.KeyUp += ctrl_KeyUp;
            // 
            // defaultLookAndFeel1
            // 
            defaultLookAndFeel1.LookAndFeel.SkinName = "Office 2010 Blue";
            // 
            // labelControl2
            // 
            labelControl2.Dock = DockStyle.Fill;
            labelControl2.Location = new Point(3, 24);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(73, 15);
            labelControl2.TabIndex = 1;
            labelControl2.Text = "View Language";
            // 
            // labelControl1
            // 
            labelControl1.Dock = DockStyle.Fill;
            labelControl1.Location = new Point(3, 3);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(73, 15);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Address";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(btnManageWebServiceUrls, 2, 0);
            tableLayoutPanel1.Controls.Add(viewLangCtrl, 1, 1);
            tableLayoutPanel1.Controls.Add(labelControl3, 0, 2);
            tableLayoutPanel1.Controls.Add(labelControl6, 0, 3);
            tableLayoutPanel1.Controls.Add(webServicesCtrl, 1, 0);
            tableLayoutPanel1.Controls.Add(labelControl1, 0, 0);
            tableLayoutPanel1.Controls.Add(labelControl2, 0, 1);
            tableLayoutPanel1.Controls.Add(dataLangCtrl, 1, 2);
            tableLayoutPanel1.Controls.Add(baseFeatureCtrl, 1, 3);
            tableLayoutPanel1.Controls.Add(btnClose, 1, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(358, 121);
            tableLayoutPanel1.TabIndex = 31;
            // 
            // btnManageWebServiceUrls
            // 
            btnManageWebServiceUrls.Dock = DockStyle.Fill;
            btnManageWebServiceUrls.Location = new Point(329, 0);
            btnManageWebServiceUrls.Margin = new Padding(1, 0, 2, 0);
            btnManageWebServiceUrls.Name = "btnManageWebServiceUrls";
            btnManageWebServiceUrls.Size = new Size(27, 21);
            btnManageWebServiceUrls.TabIndex = 33;
            btnManageWebServiceUrls.Text = "...";
            btnManageWebServiceUrls.UseVisualStyleBackColor = true;
            btnManageWebServiceUrls.Click += btnManageWebServiceUrls_Click;
            // 
            // viewLangCtrl
            // 
            tableLayoutPanel1.SetColumnSpan(viewLangCtrl, 2);
            viewLangCtrl.DataSource = BSrcViewLanguages;
            viewLangCtrl.DisplayMember = "Display";
            viewLangCtrl.Dock = DockStyle.Fill;
            viewLangCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            viewLangCtrl.FormattingEnabled = true;
            viewLangCtrl.Location = new Point(79, 21);
            viewLangCtrl.Margin = new Padding(0);
            viewLangCtrl.Name = "viewLangCtrl";
            viewLangCtrl.Size = new Size(279, 21);
            viewLangCtrl.TabIndex = 31;
            viewLangCtrl.ValueMember = "Value";
            viewLangCtrl.SelectedIndexChanged += ctrl_SelectedValueChanged;
            // 
            // labelControl3
            // 
            labelControl3.Dock = DockStyle.Fill;
            labelControl3.Location = new Point(3, 45);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new Size(73, 15);
            labelControl3.TabIndex = 30;
            labelControl3.Text = "Data Language";
            // 
            // labelControl6
            // 
            labelControl6.Dock = DockStyle.Fill;
            labelControl6.Location = new Point(3, 66);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new Size(73, 15);
            labelControl6.TabIndex = 29;
            labelControl6.Text = "Search For";
            // 
            // btnClose
            // 
            tableLayoutPanel1.SetColumnSpan(btnClose, 2);
            btnClose.Dock = DockStyle.Right;
            btnClose.Location = new Point(280, 87);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(75, 31);
            btnClose.TabIndex = 32;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // defaultsEdit
            // 
            defaultsEdit.Dock = DockStyle.Fill;
            defaultsEdit.Location = new Point(1, 1);
            defaultsEdit.Margin = new Padding(1);
            defaultsEdit.Name = "defaultsEdit";
            defaultsEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            defaultsEdit.Properties.CloseOnLostFocus = false;
            defaultsEdit.Properties.CloseOnOuterMouseClick = false;
            defaultsEdit.Properties.PopupControl = pccDefaultsControl;
            defaultsEdit.Properties.PopupSizeable = false;
            defaultsEdit.Properties.ShowPopupCloseButton = false;
            defaultsEdit.Size = new Size(526, 20);
            defaultsEdit.TabIndex = 10;
            defaultsEdit.TabStop = false;
            // 
            // pccDefaultsControl
            // 
            pccDefaultsControl.Controls.Add(tableLayoutPanel1);
            pccDefaultsControl.Location = new Point(100, 800);
            pccDefaultsControl.Name = "pccDefaultsControl";
            pccDefaultsControl.Size = new Size(358, 121);
            pccDefaultsControl.TabIndex = 33;
            // 
            // searchButtonCtrl
            // 
            searchButtonCtrl.ImageOptions.Image = AddInResources.search;
            searchButtonCtrl.Location = new Point(502, 1);
            searchButtonCtrl.Margin = new Padding(1);
            searchButtonCtrl.Name = "searchButtonCtrl";
            searchButtonCtrl.Size = new Size(25, 20);
            searchButtonCtrl.TabIndex = 1;
            searchButtonCtrl.TabStop = false;
            searchButtonCtrl.Click += searchButtonCtrl_Click;
            // 
            // searchTable
            // 
            searchTable.ColumnCount = 2;
            searchTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            searchTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 27F));
            searchTable.Controls.Add(searchCtrl, 0, 0);
            searchTable.Controls.Add(searchButtonCtrl, 1, 0);
            searchTable.Dock = DockStyle.Fill;
            searchTable.Location = new Point(0, 22);
            searchTable.Margin = new Padding(0);
            searchTable.Name = "searchTable";
            searchTable.RowCount = 2;
            searchTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            searchTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            searchTable.Size = new Size(528, 27);
            searchTable.TabIndex = 0;
            // 
            // searchList
            // 
            searchList.Dock = DockStyle.Fill;
            searchList.Location = new Point(0, 0);
            searchList.Margin = new Padding(0);
            searchList.Name = "searchList";
            searchList.OptionsBehavior.AutoNodeHeight = false;
            searchList.OptionsBehavior.Editable = false;
            searchList.OptionsMenu.EnableColumnMenu = false;
            searchList.OptionsMenu.EnableFooterMenu = false;
            searchList.OptionsSelection.EnableAppearanceFocusedCell = false;
            searchList.OptionsView.AutoWidth = false;
            searchList.OptionsView.ShowIndicator = false;
            searchList.OptionsView.ShowRoot = false;
            searchList.Size = new Size(520, 438);
            searchList.TabIndex = 0;
            searchList.CalcNodeHeight += propertyTableList_CalcNodeHeight;
            searchList.CustomDrawNodeCell += customDrawNodeCell;
            searchList.DoubleClick += searchList_DoubleClick;
            searchList.KeyDown += searchList_KeyDown;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Controls.Add(btnTableBuilder, 1, 0);
            tableLayoutPanel2.Controls.Add(selectedList, 0, 1);
            tableLayoutPanel2.Controls.Add(btnClearSelected, 0, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(520, 438);
            tableLayoutPanel2.TabIndex = 3;
            // 
            // btnTableBuilder
            // 
            btnTableBuilder.ImageOptions.Image = AddInResources.Table;
            btnTableBuilder.Location = new Point(35, 3);
            btnTableBuilder.Name = "btnTableBuilder";
            btnTableBuilder.Size = new Size(26, 22);
            btnTableBuilder.TabIndex = 8;
            btnTableBuilder.TabStop = false;
            btnTableBuilder.ToolTip = "Show Table Builder";
            btnTableBuilder.Click += btnTableBuilder_Click;
            // 
            // selectedList
            // 
            tableLayoutPanel2.SetColumnSpan(selectedList, 2);
            selectedList.Dock = DockStyle.Fill;
            selectedList.Location = new Point(0, 28);
            selectedList.Margin = new Padding(0);
            selectedList.Name = "selectedList";
            selectedList.OptionsBehavior.AutoNodeHeight = false;
            selectedList.OptionsBehavior.Editable = false;
            selectedList.OptionsMenu.EnableColumnMenu = false;
            selectedList.OptionsMenu.EnableFooterMenu = false;
            selectedList.OptionsView.AutoWidth = false;
            selectedList.OptionsView.ShowIndicator = false;
            selectedList.OptionsView.ShowRoot = false;
            selectedList.Size = new Size(520, 390);
            selectedList.TabIndex = 0;
            selectedList.CalcNodeHeight += propertyTableList_CalcNodeHeight;
            selectedList.CustomDrawNodeCell += customDrawNodeCell;
            selectedList.KeyDown += selectedList_KeyDown;
            // 
            // btnClearSelected
            // 
            btnClearSelected.ImageOptions.Image = AddInResources.ClearResults;
            btnClearSelected.Location = new Point(3, 3);
            btnClearSelected.Name = "btnClearSelected";
            btnClearSelected.Size = new Size(26, 22);
            btnClearSelected.TabIndex = 7;
            btnClearSelected.TabStop = false;
            btnClearSelected.ToolTip = "Clear Comparisons";
            btnClearSelected.Click += btnClearSelected_Click;
            // 
            // BSrcSearch
            // 
            BSrcSearch.CurrentItemChanged += currentItemChanged;
            // 
            // propertyTable
            // 
            propertyTable.ColumnCount = 2;
            propertyTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            propertyTable.ColumnStyles.Add(new ColumnStyle());
            propertyTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            propertyTable.Controls.Add(propertyTableList, 0, 2);
            propertyTable.Controls.Add(teFilterFeatures, 0, 1);
            propertyTable.Controls.Add(leImageSize, 0, 0);
            propertyTable.Controls.Add(btnMaximise, 1, 1);
            propertyTable.Dock = DockStyle.Fill;
            propertyTable.Location = new Point(0, 513);
            propertyTable.Margin = new Padding(0);
            propertyTable.Name = "propertyTable";
            propertyTable.RowCount = 5;
            propertyTable.RowStyles.Add(new RowStyle());
            propertyTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            propertyTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            propertyTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            propertyTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            propertyTable.Size = new Size(528, 464);
            propertyTable.TabIndex = 2;
            // 
            // propertyTableList
            // 
            propertyTable.SetColumnSpan(propertyTableList, 2);
            propertyTableList.Dock = DockStyle.Fill;
            propertyTableList.Location = new Point(1, 41);
            propertyTableList.Margin = new Padding(1);
            propertyTableList.Name = "propertyTableList";
            propertyTableList.OptionsBehavior.AutoNodeHeight = false;
            propertyTableList.OptionsBehavior.Editable = false;
            propertyTableList.OptionsMenu.EnableColumnMenu = false;
            propertyTableList.OptionsMenu.EnableFooterMenu = false;
            propertyTableList.OptionsSelection.EnableAppearanceFocusedCell = false;
            propertyTableList.OptionsSelection.MultiSelect = true;
            propertyTableList.OptionsView.ShowIndicator = false;
            propertyTableList.OptionsView.ShowRoot = false;
            propertyTable.SetRowSpan(propertyTableList, 3);
            propertyTableList.Size = new Size(526, 422);
            propertyTableList.TabIndex = 0;
            propertyTableList.TabStop = false;
            propertyTableList.CalcNodeHeight += propertyTableList_CalcNodeHeight;
            propertyTableList.CustomDrawNodeCell += customDrawNodeCell;
            propertyTableList.MouseDoubleClick += propertyTableList_MouseDoubleClick;
            // 
            // teFilterFeatures
            // 
            teFilterFeatures.Dock = DockStyle.Fill;
            teFilterFeatures.Location = new Point(1, 21);
            teFilterFeatures.Margin = new Padding(1);
            teFilterFeatures.Name = "teFilterFeatures";
            teFilterFeatures.Properties.NullValuePrompt = "Find Feature";
            teFilterFeatures.Size = new Size(510, 20);
            teFilterFeatures.TabIndex = 0;
            teFilterFeatures.EditValueChanged += teFilterFeatures_EditValueChanged;
            // 
            // leImageSize
            // 
            propertyTable.SetColumnSpan(leImageSize, 2);
            leImageSize.Dock = DockStyle.Fill;
            leImageSize.Location = new Point(0, 0);
            leImageSize.Margin = new Padding(0);
            leImageSize.Name = "leImageSize";
            leImageSize.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            leImageSize.Properties.Columns.AddRange(new LookUpColumnInfo[]
            {
                new LookUpColumnInfo("Name", "Name"),
                new LookUpColumnInfo("Size", "Size")
            });
            leImageSize.Properties.DataSource = bSrcImageSize;
            leImageSize.Properties.DisplayMember = "Name";
            leImageSize.Properties.NullText = "";
            leImageSize.Properties.ValueMember = "Size";
            leImageSize.Size = new Size(528, 20);
            leImageSize.TabIndex = 36;
            leImageSize.TabStop = false;
            leImageSize.EditValueChanged += bSrcImageSize_CurrentChanged;
            // 
            // btnMaximise
            // 
            btnMaximise.Location = new Point(512, 20);
            btnMaximise.Margin = new Padding(0);
            btnMaximise.Name = "btnMaximise";
            btnMaximise.Size = new Size(16, 20);
            btnMaximise.TabIndex = 2;
            btnMaximise.Text = "↑";
            btnMaximise.CheckedChanged += btnMaximise_CheckedChanged;
            // 
            // BSrcSelected
            // 
            BSrcSelected.CurrentItemChanged += currentItemChanged;
            // 
            // imageLoadTimer
            // 
            imageLoadTimer.Tick += imageLoadTimer_Tick;
            // 
            // tableLayout
            // 
            tableLayout.ColumnCount = 1;
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout.Controls.Add(defaultsEdit, 0, 0);
            tableLayout.Controls.Add(searchTable, 0, 1);
            tableLayout.Controls.Add(propertyTable, 0, 3);
            tableLayout.Controls.Add(hyperLinkEdit2, 0, 4);
            tableLayout.Controls.Add(Tabs, 0, 2);
            tableLayout.Dock = DockStyle.Fill;
            tableLayout.Location = new Point(0, 0);
            tableLayout.Margin = new Padding(0);
            tableLayout.Name = "tableLayout";
            tableLayout.RowCount = 5;
            tableLayout.RowStyles.Add(new RowStyle());
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            tableLayout.Size = new Size(528, 995);
            tableLayout.TabIndex = 39;
            // 
            // hyperLinkEdit2
            // 
            hyperLinkEdit2.Dock = DockStyle.Top;
            hyperLinkEdit2.EditValue = "www.productdata.example";
            hyperLinkEdit2.Location = new Point(1, 978);
            hyperLinkEdit2.Margin = new Padding(1);
            hyperLinkEdit2.MaximumSize = new Size(0, 18);
            hyperLinkEdit2.Name = "hyperLinkEdit2";
            hyperLinkEdit2.Properties.Appearance.BackColor = Color.Transparent;
            hyperLinkEdit2.Properties.Appearance.Options.UseBackColor = true;
            hyperLinkEdit2.Properties.Appearance.Options.UseTextOptions = true;
            hyperLinkEdit2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            hyperLinkEdit2.Properties.BorderStyle = BorderStyles.NoBorder;
            hyperLinkEdit2.Properties.Image = AddInResources.Renraro53x14;
            hyperLinkEdit2.Size = new Size(526, 18);
            hyperLinkEdit2.TabIndex = 39;
            hyperLinkEdit2.TabStop = false;
            // 
            // Tabs
            // 
            Tabs.Controls.Add(resultsTab);
            Tabs.Controls.Add(selectedTab);
            Tabs.Dock = DockStyle.Fill;
            Tabs.Location = new Point(0, 49);
            Tabs.Margin = new Padding(0);
            Tabs.Name = "Tabs";
            Tabs.SelectedIndex = 0;
            Tabs.Size = new Size(528, 464);
            Tabs.TabIndex = 40;
            // 
            // resultsTab
            // 
            resultsTab.Controls.Add(searchList);
            resultsTab.Location = new Point(4, 22);
            resultsTab.Margin = new Padding(0);
            resultsTab.Name = "resultsTab";
            resultsTab.Size = new Size(520, 438);
            resultsTab.TabIndex = 0;
            resultsTab.Text = "Results";
            resultsTab.UseVisualStyleBackColor = true;
            // 
            // selectedTab
            // 
            selectedTab.Controls.Add(tableLayoutPanel2);
            selectedTab.Location = new Point(4, 22);
            selectedTab.Margin = new Padding(0);
            selectedTab.Name = "selectedTab";
            selectedTab.Size = new Size(520, 438);
            selectedTab.TabIndex = 1;
            selectedTab.Text = "Selected";
            selectedTab.UseVisualStyleBackColor = true;
            // 
            // delayedSetupTimer
            // 
            delayedSetupTimer.Interval = 50;
            delayedSetupTimer.Tick += delayedSetupTimer_Tick;
            // 
            // progBar
            // 
            progBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progBar.Location = new Point(0, 0);
            progBar.Name = "progBar";
            progBar.Size = new Size(528, 21);
            progBar.Step = 1;
            progBar.Style = ProgressBarStyle.Continuous;
            progBar.TabIndex = 37;
            // 
            // connectionTimer
            // 
            connectionTimer.Interval = 10;
            connectionTimer.Tick += connectionTimer_Tick;
            // 
            // SearchPanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pccDefaultsControl);
            Controls.Add(tableLayout);
            Controls.Add(progBar);
            Name = "SearchPanel";
            Size = new Size(528, 995);
            ((ISupportInitialize)BSrcDataLanguages).EndInit();
            ((ISupportInitialize)BSrcViewLanguages).EndInit();
            ((ISupportInitialize)BSrcFeatures).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)defaultsEdit.Properties).EndInit();
            ((ISupportInitialize)pccDefaultsControl).EndInit();
            pccDefaultsControl.ResumeLayout(false);
            pccDefaultsControl.PerformLayout();
            searchTable.ResumeLayout(false);
            ((ISupportInitialize)bSrcImageSize).EndInit();
            ((ISupportInitialize)searchList).EndInit();
            tableLayoutPanel2.ResumeLayout(false);
            ((ISupportInitialize)selectedList).EndInit();
            ((ISupportInitialize)BSrcSearch).EndInit();
            propertyTable.ResumeLayout(false);
            ((ISupportInitialize)propertyTableList).EndInit();
            ((ISupportInitialize)teFilterFeatures.Properties).EndInit();
            ((ISupportInitialize)leImageSize.Properties).EndInit();
            ((ISupportInitialize)BSrcSelected).EndInit();
            ((ISupportInitialize)BSrcPropertySheet).EndInit();
            tableLayout.ResumeLayout(false);
            ((ISupportInitialize)hyperLinkEdit2.Properties).EndInit();
            Tabs.ResumeLayout(false);
            resultsTab.ResumeLayout(false);
            selectedTab.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
