/*
 * Holds the search panel's saved choices and histories, written to and read from XML through
 * Serializer. GetLanguages builds the language list used in queries, and DeserializeFromXml moves
 * URL-only history entries into ConnectionHistory, returning null on any failure.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Renraro.Formatters;

namespace Renraro.AddIn.Office.SearchPanel {
    [Serializable]
	public class SearchPanelSettings {

		/// <summary>
		/// Emptied into ConnectionHistory whenever settings are loaded, so it stays empty
		/// afterward.
		/// </summary>
		public HistoryList<String> WebServicesHistory { get; set; } = new HistoryList<String>("WebSerivcesHistory", true);
		public HistoryList<WebServiceConnection> ConnectionHistory { get; set; } = new HistoryList<WebServiceConnection>("ConnectionHistory", true);

        public String WebServiceChoice { get; set; }
		public HistoryList<String> SetHistory { get; set; } = new HistoryList<String>("SetHistory", false);
		[XmlIgnore]
		public String SetChoice { get; set; } = "";
		public HistoryList<String> SearchHistory { get; set; } = new HistoryList<String>("SearchHistory", true);
		/// <summary>
		/// OptionalField lets runtime deserialization accept data that lacks these fields.
		/// </summary>
		[OptionalField(VersionAdded = 2)]
        public Language ViewLangChoice = new Language();
		[OptionalField(VersionAdded = 2)]
		public Language DataLangChoice = new Language();
		public Feature BaseFeatureChoice { get; set; } = new Feature();
        public String SearchChoice { get; set; } = "";
        public SetList Sets { get; set; } = new SetList();
		
        /// <summary>
        /// Equal languages give a single code, e.g. en-US; different ones give en-US,sv-SE.
        /// </summary>
        public String GetLanguages() {
            String result = ViewLangChoice.Value;
            if (DataLangChoice.Value != ViewLangChoice.Value) {
                result = result + "," + DataLangChoice.Value;
            }

            return result;
        }

        internal static SearchPanelSettings DeserializeFromXml(String xml) {
            try {
                SearchPanelSettings result = Serializer.DeserializeFromXml(xml, typeof(SearchPanelSettings)) as SearchPanelSettings;

                //Convert old web servcies history to connections.
                if (result != null) {
                    // Each URL becomes a connection whose name is the URL. The list is then
                    // cleared, so saving and reloading does not convert the entries twice.
                    foreach (string connectionUrl in result.WebServicesHistory.History) {
                        result.ConnectionHistory.Add(new WebServiceConnection() { Name = connectionUrl, Url = connectionUrl });
                    }
                    result.WebServicesHistory.History.Clear();
                }

                return result;
            }
            catch (Exception) {

            }

            return null;
        }

	}

    internal static class SearchPanelSettingsExtensions {
        internal static String SerializeToXml(this SearchPanelSettings searchPanelSettings) {
            if (searchPanelSettings == null) throw new ArgumentNullException("searchPanelSettings");

            return Serializer.SerializeToXml(searchPanelSettings);
        }
    }





}
