/*
 * Starts the Office add-in the way its host does, with a Word application and a window hosting its
 * task pane, and drives the search panel through its named controls. The panel talks to a local
 * web service serving catalogue.xml. Each test gets a fresh service on a free port and saves a
 * connection to it before start reads the settings. Controls run on the test thread, so start and
 * pumpUntil pump the message loop until asynchronous loads finish, and raise calls protected event
 * methods to fake keys, clicks and double-clicks.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using Microsoft.Office.Tools;
using Renraro.AddIn.Office;
using Renraro.AddIn.Office.SearchPanel;
using Renraro.Formatters;
using WebServiceStandIn;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;

namespace Renraro.Tests.Office
{
    /// <summary>
    /// The add-in started as the host starts it (ThisAddIn into a task pane of a window, Word stand-in as the Office
    /// application), talking to the web service stand-in. Needs an X display (xvfb-run).
    /// </summary>
    public class OfficeAddInTests : IDisposable
    {
        private readonly StandInServer service;
        private readonly Word.Application word = new Word.Application();
        private Form form;

        public OfficeAddInTests()
        {
            // A fixed culture makes number text in the test data read the same on any machine.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // Binding to port 0 makes the system assign a free port, which is read and then
            // released for the service to take.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            service = new StandInServer(new Catalogue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml")), ((IPEndPoint)port.LocalEndpoint).Port);
            port.Stop();
            service.Start();
            // Written before any test starts the add-in, so start finds this connection as the
            // chosen one.
            saveConnection(service.Url);
        }

        public void Dispose()
        {
            form?.Dispose();
            service.Dispose();
        }

        /// <summary>Stores the connections, named others first and then "Stand-in", all at the url; "Stand-in" is the choice.</summary>
        private static void saveConnection(string url, params string[] others)
        {
            var settings = new SearchPanelSettings { WebServiceChoice = "Stand-in" };
            foreach (var name in others.Concat(new[] { "Stand-in" })) settings.ConnectionHistory.Add(new WebServiceConnection { Name = name, Url = url });
            // Stored as serialized XML under SearchPanelSettings, where the add-in reads its
            // settings at startup.
            RegHlp.Set("SearchPanelSettings", Serializer.SerializeToXml(settings));
        }

        /// <summary>Starts the add-in in a new window and waits until the panel has connected and loaded its features.</summary>
        private SearchPanel start()
        {
            // Only one add-in window exists at a time; starting again disposes the previous one.
            form?.Dispose();
            form = new Form();
            var addIn = new ThisAddIn(word, new TaskPaneHost(form));
            addIn.ThisAddIn_Startup(addIn, EventArgs.Empty);
            form.Show();
            // The add-in must have created exactly one task pane, and that pane's control is the
            // search panel.
            var panel = (SearchPanel)addIn.CustomTaskPanes.Single().Control;
            Assert.True(addIn.Visible);
            // Stops waiting when the feature list has loaded or when the panel reports that it
            // could not connect, so a failed connection returns too.
            pumpUntil(() => panel.BSrcFeatures.DataSource is FeatureList || find<Control>(panel, "defaultsEdit").Text.Contains("could not"));
            return panel;
        }

        private static void pumpUntil(Func<bool> done)
        {
            // Fails the test after 30 seconds; DoEvents lets queued UI work and callbacks run
            // between checks.
            var until = DateTime.Now.AddSeconds(30);
            while (!done())
            {
                Assert.True(DateTime.Now < until, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Unlike the installer tests' find, this requires exactly one control with the name.
        /// </summary>
        private static T find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Looks up a non-public instance method by name whose single parameter is exactly the
        /// args' runtime type, such as OnKeyUp(KeyEventArgs), and calls it to fake the event.
        /// </summary>
        private static void raise(Control control, string onEvent, EventArgs args) =>
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });

        private static DataTable search(SearchPanel panel, string text)
        {
            var box = find<ComboBox>(panel, "searchCtrl");
            box.Text = text;
            // Releasing Return starts the search.
            raise(box, "OnKeyUp", new KeyEventArgs(Keys.Return));
            // The results are the DataTable behind the search list's BindingSource.
            return (DataTable)((BindingSource)find<TreeList>(panel, "searchList").DataSource).DataSource;
        }

        /// <summary>Finds TB-40, selects the property rows of the given features in that order, and double-clicks: the table inserted.</summary>
        private Word.Table insertProperties(SearchPanel panel, params string[] ids)
        {
            search(panel, "TB-40");
            var properties = find<TreeList>(panel, "propertyTableList");
            // Property rows load after the search, so this waits for the first node.
            pumpUntil(() => properties.Nodes.Count > 0);
            properties.Selection.Clear();
            // Nodes are added to the selection in the order of the ids, and the table rows follow
            // that order.
            foreach (var id in ids) properties.Nodes.Where(n => (string)n["ID"] == id).ToList().ForEach(properties.Selection.Add);
            raise(properties, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            // The document must then hold exactly one table.
            return word.ActiveDocument.Tables.Cast<Word.Table>().Single();
        }

        [Fact]
        public void ConnectsAndLoadsLanguagesAndFeatures()
        {
            var panel = start();

            Assert.Equal(new[] { "EN", "DEU" }, ((LanguageList)panel.BSrcViewLanguages.DataSource).Languages.Select(l => l.Value));
            // Only String, Text, Image and File features can be the base feature (not the Number feature Weight).
            Assert.Equal(new[] { "Colour", "Description", "Picture", "Product" }, ((FeatureList)panel.BSrcFeatures.DataSource).Features.Select(f => f.Value));
        }

        [Fact]
        public void UnreachableServiceIsReported()
        {
            // Shutting the service down first makes start end on the could-not message instead of
            // a feature list.
            service.Dispose();
            var panel = start();

            Assert.False(panel.WebServiceIsValid);
            Assert.Equal("Renraro service could not be found.", find<Control>(panel, "defaultsEdit").Text);
        }

        [Fact]
        public void TextSearchReturnsItems()
        {
            var results = search(start(), "cordless drill");

            // The values are sorted because the test does not pin the service's result order.
            Assert.Equal(new[] { "Cordless drill CD-12", "Cordless drill CD-18" }, results.Rows.Cast<DataRow>().Select(r => (string)r["Value"]).OrderBy(v => v));
        }

        [Fact]
        public void SearchesInARowEachShowTheirResults()
        {
            var panel = start();
            var list = find<TreeList>(panel, "searchList");
            // Repeating drill checks that a later search replaces the rows of an earlier one.
            foreach (var text in new[] { "drill", "box", "drill" })
            {
                var results = search(panel, text);
                // Refresh makes the tree list take up the new table's rows before its nodes are
                // compared.
                list.Refresh();
                Assert.Equal(results.Rows.Cast<DataRow>().Select(r => r["Value"]).OrderBy(v => v), list.Nodes.Select(n => n["Value"]));
            }
        }

        [Fact]
        public void SelectedPropertiesAreInsertedAsTable()
        {
            var table = insertProperties(start(), "Product", "Picture");

            // Word counts rows and cells from 1; column 1 holds the feature name and column 2 its
            // value.
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("Product", table.Rows[1].Cells[1].Range.Text);
            Assert.Equal("Tool box TB-40", table.Rows[1].Cells[2].Range.Text);
            Assert.Equal("Picture", table.Rows[2].Cells[1].Range.Text);
            // The picture value is inserted as an inline image, not as text.
            Assert.Equal(1, table.Rows[2].Cells[2].Range.InlineShapes.Count);
        }

        [Fact]
        public void PropertiesAreInsertedInTheDataLanguage()
        {
            var panel = start();
            // Choosing DEU as data language changes both the values and the feature names in the
            // inserted table.
            find<ComboBox>(panel, "dataLangCtrl").SelectedValue = "DEU";

            var table = insertProperties(panel, "Description", "Colour");

            Assert.Equal("Werkzeugkasten aus Stahl, 40 cm", table.Rows[1].Cells[2].Range.Text);
            Assert.Equal("Farbe", table.Rows[2].Cells[1].Range.Text);
        }

        [Fact]
        public void ValueInsertedAfterATableWithANumberFollowsTheTable()
        {
            IOfficeTableHelper helper = new PWordHelper(word);
            // Inserts a one-row, two-column table with the number 1.25 in row 1, column 2.
            helper.InsertTable(1, 2).InsertObject(1, 2, 1.25);

            helper.InsertValueAtInputFocus("Black");

            // The document content is compared item by item, table then text, so the value lands
            // after the table rather than in its cell.
            Assert.Equal(new object[] { word.ActiveDocument.Tables.Cast<Word.Table>().Single(), "Black" }, word.ActiveDocument.Content);
        }

        [Fact]
        public void PictureInsertedInExcelHasTheActiveCellAsItsTopLeftCellAndIsFittedOnce()
        {
            var excel = new Excel.Application();
            var sheet = (Excel.Worksheet)excel.ActiveSheet;
            // Row 4, column 2 becomes the active cell before the picture goes in.
            excel.ActiveWindow.ActiveCell = (Excel.Range)sheet.Cells[4, 2];

            ((IOfficeTableHelper)new PExcelHelper(excel)).InsertPictureAtInputFocus("picture.png", new System.Drawing.Size(140, 70));

            // Exactly one shape must exist; scaling 140 by 70 to fit keeps its 2:1 ratio and gives
            // 70 by 35.
            var shape = sheet.Shapes.Cast<Excel.Shape>().Single();
            Assert.Equal((4, 2), (shape.TopLeftCell.Row, shape.TopLeftCell.Column));
            Assert.Equal((70f, 35f), (shape.Width, shape.Height));   // fitted into the 70-point box
        }

        [Fact]
        public void TableBuilderShowsAnItemWithAnEmptyNumberValue()
        {
            // The base feature and languages are set directly, so no connection is needed.
            var settings = new SearchPanelSettings { BaseFeatureChoice = new Feature { ID = 100, Value = "Product", Display = "Product", DataType = "String" } };
            settings.ViewLangChoice.Value = "EN";
            settings.DataLangChoice.Value = "EN";
            const string xml = @"<Result>
  <Features><Product caption=""Product"" dataType=""String"" /><Weight caption=""Weight"" dataType=""Number"" /></Features>
  <Product id=""1""><Value>Cordless drill CD-18</Value><Weight>1.6</Weight></Product>
  <Product id=""2""><Value>Cordless drill CD-12</Value><Weight></Weight></Product>
</Result>";
            using (var builder = new TableBuilder { SearchPanelSettings = settings })
            {
                // Handling the Search event with fixed XML keeps the builder off the network, and
                // Handled tells it to use this result.
                builder.Search += (s, e) => { e.SearchResultXml = xml; e.Handled = true; };

                // Loading ids 1 and 2 triggers that search and fills the table.
                builder.SetItemIDs(new System.Collections.Generic.List<int> { 1, 2 });

                var table = (DataTable)((BindingSource)find<TreeList>(builder, "tableList").DataSource).DataSource;
                // Rows.Find looks up by the table's key, the item id, and a filled Number value
                // comes back as a double.
                Assert.Equal(1.6, table.Rows.Find(1)["Weight"]);
                // An empty Weight element becomes DBNull rather than zero or an error.
                Assert.Equal(DBNull.Value, table.Rows.Find(2)["Weight"]);
            }
        }

        [Fact]
        public void TableBuilderHeadsTheBaseFeatureColumnWithItsCaption()
        {
            var panel = start();
            search(panel, "TB-40");
            // Double-clicking the search list picks the found item before the table builder is
            // opened.
            raise(find<TreeList>(panel, "searchList"), "OnDoubleClick", EventArgs.Empty);

            raise(find<Button>(panel, "btnTableBuilder"), "OnClick", EventArgs.Empty);

            // The builder opens in its own form, so its tableList is searched across all open
            // forms.
            var table = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("tableList", true)).Cast<TreeList>().Single();
            // The base feature's value column is headed with the feature's caption, not with
            // Value.
            Assert.Equal("Product", table.Columns["Value"].Caption);
        }

        [Fact]
        public void ConnectionSwitchKeepsTheChoices()
        {
            saveConnection(service.Url, "Other");
            var panel = start();
            find<ComboBox>(panel, "dataLangCtrl").SelectedValue = "DEU";
            var connections = find<ComboBox>(panel, "webServicesCtrl");

            // Switching to Other, at the same url, must keep the base feature and both languages,
            // as the defaults text below shows.
            connections.SelectedItem = connections.Items.Cast<WebServiceConnection>().Single(c => c.Name == "Other");

            Assert.Equal("Product(EN,DEU) ", find<Control>(panel, "defaultsEdit").Text);
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            // Running a search in one add-in instance saves its settings.
            search(start(), "drill");

            // A second start builds a new add-in, which must read the saved search text and
            // connection back.
            var panel = start();

            Assert.Equal("drill", find<ComboBox>(panel, "searchCtrl").Text);
            Assert.Equal(service.Url, ((WebServiceConnection)find<ComboBox>(panel, "webServicesCtrl").SelectedItem).Url);
        }
    }
}
