/*
 * Shows the search results for a list of item IDs as a table with one column per feature, and
 * pastes that table into an Office document. SetItemIDs and the user's edits both lead to
 * updateTable, which raises Search, parses the returned XML and builds two DataTables: one in the
 * view language for display and one in the data language for pasting. The user's choices are
 * stored as named sets inside SearchPanelSettings. somethingChanged compares the UI-side copies
 * (features, setName) with the data-side ones (featuresData, setNameData), moves changes across
 * and saves the settings through RegHlp. Cells whose text is a GUID are image references, and a
 * timer loads them through ImageCache one per tick. Programmatic updates are wrapped in
 * BeginBinding/EndBinding so that the control events they raise are ignored.
 */
using Renraro.Formatters;
using Renraro.Lib;
using Renraro.Win.CmdMgr;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Command = Renraro.Win.CmdMgr.Command;

namespace Renraro.AddIn.Office.SearchPanel
{
    using Copy = Renraro.COMLib.ClipboardCopy;

    /// <summary>
    /// SearchPanelSettings must be assigned before the control loads outside design mode. OnLoad
    /// calls setUp, and dataToUI reads the settings without a null check.
    /// </summary>
    public class TableBuilder : UserControl, ITableBuilder
    {
        /// <summary>
        /// The kind of edit passed to somethingChanged. Changing only restyles the buttons.
        /// Selected and Changed update the history, copy UI state into the settings, re-query when
        /// needed, and save.
        /// </summary>
        private enum ChangeType
        {
            Selected,
            Changed,
            Changing
        }

        /// <summary>
        /// Thumbnail size drawn in the grid. It is also the row height that
        /// tableList_CalcNodeHeight sets for rows holding images.
        /// </summary>
        private static readonly Size IMAGESIZE_DISPLAY = new Size(64, 64);
        /// <summary>
        /// Size key for ImageCache lookups at display size; with the size above it reads "64x64".
        /// </summary>
        private static readonly string IMAGESIZE_DISPLAY_STR = IMAGESIZE_DISPLAY.Width.ToString() + "x" + IMAGESIZE_DISPLAY.Height.ToString();
        /// <summary>
        /// Size passed to InsertImage for each picture pasted into the Office table.
        /// </summary>
        private static readonly Size IMAGESIZE_OFFICEINSERT = new Size(110, 110);
        /// <summary>
        /// Name of the built-in set that, while it has no features chosen, retrieves every feature.
        /// dataToUI re-adds it to the history when it is missing, and styleControls disables
        /// deletion while it is the current set.
        /// </summary>
        private static readonly string VIEWLIST = "";

        /// <summary>
        /// Set in OnLoad; somethingChanged ignores every event until then.
        /// </summary>
        private bool loaded = false;
        /// <summary>
        /// Its count is read by styleControls to hold back the insert buttons.
        /// </summary>
        private Stack<Guid> imagesToResolve = new Stack<Guid>();
        private object officeApplication = null;
        /// <summary>
        /// Created from officeApplication by the OfficeApplication setter; while it is null,
        /// styleControls keeps both insert buttons disabled.
        /// </summary>
        private object officeHelper = null;
        /// <summary>
        /// Item IDs in the order buildTable creates rows; each row gets its Order value in this
        /// sequence.
        /// </summary>
        private List<int> itemIDs = new List<int>();
        /// <summary>
        /// Nesting depth of BeginBinding calls; any non-zero value means a programmatic update is
        /// in progress.
        /// </summary>
        private int bindingCount = 0;
        /// <summary>
        /// Features resolved from the last search result in the view language. buildTable uses it
        /// to type columns, and buildTableResults uses it for header text.
        /// </summary>
        private FeatureList allFeatures;
        /// <summary>
        /// Cache size key used for images pasted into Office; SetImageSize replaces it.
        /// </summary>
        private string imageSize = "320x320";
        /// <summary>
        /// Holds the same rows as the displayed table, with values in the data language and ID as
        /// the primary key. buildTableResults reads pasted values from it rather than from the
        /// grid.
        /// </summary>
        private DataTable pasteTable = null;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList tableList;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.SimpleButton btnInsertResultsRotated;
        private DevExpress.XtraEditors.SimpleButton btnInsertResults;
        private BindingSource bSrcResults;
        private System.Windows.Forms.Timer imageLoadTimer;
        private TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.PopupContainerEdit featuresCtrl;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private FeatureSelector featureSelector;
        private ComboBox setsCtrl;
        private DevExpress.XtraEditors.SimpleButton btnSaveSet;
        private DevExpress.XtraEditors.SimpleButton btnDeleteSet;
        private Renraro.Win.CmdMgr.CommandManager cmdMgr;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem mnuMoveUp;
        private ToolStripMenuItem mnuMoveDown;
        private ToolStripMenuItem mnuSortAsc;
        private ToolStripMenuItem mnuSortDesc;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuDelete;

		/// <summary>
		/// The command manager is set up after InitializeComponent because it attaches the menu
		/// items that InitializeComponent creates.
		/// </summary>
		public TableBuilder()
        {
            InitializeComponent();
            this.initializeCommandManager();
            this.SearchPanelSettings = null;
        }

        /// <summary>
        /// Replaces the ID list and re-queries at once; the order of ids becomes the initial row
        /// order.
        /// </summary>
        public void SetItemIDs(List<int> ids)
        {
            this.itemIDs.Clear();
            this.itemIDs.AddRange(ids);

            this.updateTable();
        }

        /// <summary>
        /// Closes the hosting form if there is one; it does nothing while the control sits on no
        /// form.
        /// </summary>
        public void Close()
        {
            Form form = this.FindForm();
            if (form != null) form.Close();
        }

        /// <summary>
        /// Gives the feature selector the supplied features plus any feature of the current set
        /// that the list lacks. The additions go into the DeepCopy result, not into
        /// featureListDataSource.
        /// </summary>
        public void SetFeatureList(FeatureList featureListDataSource)
        {
            this.BeginBinding();
            FeatureList clone = featureListDataSource.DeepCopy();
            foreach (Feature feature in this.featuresData.Features)
            {
                if (!clone.Features.Contains(feature))
                    clone.Add(feature.ID, feature.Value, feature.Display, feature.DisplayAlt, feature.DataType);
            }

            this.featureSelector.BSrc.DataSource = clone;
            this.EndBinding();
        }

        public object OfficeApplication
        {
            get
            {
                return this.officeApplication;
            }

            // Assigning an application also builds the helper through POfficeHelperFactory;
            // insertIntoTable does nothing unless that helper is an IOfficeTableHelper.
            set
            {
                this.officeApplication = value;
                this.officeHelper = POfficeHelperFactory.Create(value);
            }
        }

        public ImageCache ImageCache { get; set; }

        public SearchPanelSettings SearchPanelSettings { get; set; }

        /// <summary>
        /// Begin/End calls nest. For example, two Begin calls followed by one End leave the count
        /// at 1, so events are still ignored.
        /// </summary>
        public void BeginBinding()
        {
            this.bindingCount++;
        }

        /// <summary>
        /// Throws when an End call has no matching Begin, that is, when the count drops below zero.
        /// </summary>
        public void EndBinding()
        {
            this.bindingCount--;
            if (this.bindingCount < 0)
                throw new PDeveloperException("EndBinding() called without first calling BeginBinding().");
        }

        private bool binding
        {
            get { return this.bindingCount != 0; }
        }

        /// <summary>
        /// loaded is set before base.OnLoad so that events raised during Load already pass the
        /// check in somethingChanged. setUp is skipped in the designer.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            this.loaded = true;
            base.OnLoad(e);

            if (!this.DesignMode)
                this.setUp();
        }

        /// <summary>
        /// updateTable reads args.SearchResultXml only after a handler has set Handled. With no
        /// subscriber, Handled stays unset and the table is left as it was.
        /// </summary>
        private void onSearch(SearchArgs args)
        {
            if (this.Search != null)
            {
                this.Search.Invoke(this, args);
            }
        }

        public event EventHandler<SearchArgs> Search;


        /// <summary>
        /// Retrieves at most one queued image per tick and repaints, so "loading..." cells fill in
        /// one by one. The timer stops when there is no cache or RetrieveNext reports nothing left.
        /// Buttons are restyled on every tick.
        /// </summary>
        private void imageLoadTimer_Tick(object sender, EventArgs e)
        {
            // try to load the next image
            if (this.ImageCache != null && this.ImageCache.RetrieveNext())
            {
                this.tableList.InvalidateNodes();
            }
            // stop the timer if nothing more to load 
            else
            {
                this.imageLoadTimer.Stop();
            }
            this.styleControls();
        }

        private void ctrl_Validated(object sender, EventArgs e)
        {
            this.somethingChanged(ChangeType.Changed);
        }

        private void ctrl_SelectedValueChanged(object sender, EventArgs e)
        {
            this.somethingChanged(ChangeType.Selected);
        }

        /// <summary>
        /// Return or Delete in the set combo commits the typed name at once instead of waiting for
        /// focus to leave the control.
        /// </summary>
        private void ctrl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Delete)
            {
                Control ctrl = sender as Control;
                this.validateControl(ctrl);
            }
        }

        /// <summary>
        /// Typing only restyles the buttons; Save becomes enabled as soon as the text differs from
        /// the current set's name.
        /// </summary>
        private void setsCtrl_TextChanged(object sender, EventArgs e)
        {
            this.somethingChanged(ChangeType.Changing);
        }

        /// <summary>
        /// Pre-checks the features currently shown so that the selector opens with them selected.
        /// </summary>
        private void featuresCtrl_Popup(object sender, EventArgs e)
        {
            this.featureSelector.SetChosenFeatures(features);
        }

        /// <summary>
        /// The chosen features are sorted by the Value order of the features already shown, so
        /// existing columns keep their positions. The result then goes through the normal Selected
        /// change path.
        /// </summary>
        private void featuresCtrl_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            e.AcceptValue = true;

            FeatureList fl = featureSelector.GetChosenFeatures();
            List<string> values = new List<string>();
            foreach (Feature f in features.Features)
            {
                values.Add(f.Value);
            }
            fl.Sort(values);
            features = fl;

            this.somethingChanged(ChangeType.Selected);
        }

        /// <summary>
        /// Accepts pending set edits, saves the whole settings object, and restyles so that Save
        /// reflects the accepted state.
        /// </summary>
        private void btnSaveSet_Click(object sender, EventArgs e)
        {
            this.SearchPanelSettings.Sets.AcceptChanges();
            RegHlp.Set("SearchPanelSettings", Serializer.SerializeToXml(SearchPanelSettings));
            this.styleControls();
        }

        /// <summary>
        /// The name is cleared under binding so that TextChanged stays quiet. The following Changed
        /// event reaches updateHistory, which treats an empty name as a request to remove the
        /// current set.
        /// </summary>
        private void btnDeleteSet_Click(object sender, EventArgs e)
        {
            this.BeginBinding();
            this.setName = "";
            this.EndBinding();

            this.somethingChanged(ChangeType.Changed);
        }

        private void btnInsertResults_Click(object sender, EventArgs e)
        {
            this.insertIntoTable(false);
        }

        private void btnInsertResultsRotated_Click(object sender, EventArgs e)
        {
            this.insertIntoTable(true);
        }

        /// <summary>
        /// For a GUID cell with a cached image, the image is drawn at its own size from the cell's
        /// top-left corner, clipped to the cell, and the default drawing is suppressed. A cached
        /// null image falls back to default drawing. An uncached one shows placeholder text until
        /// the timer loads it.
        /// </summary>
        private void tableList_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
        {
            if (e.CellValue != null)
            {
                Guid id = Guid.Empty;

                if (this.ImageCache != null && Copy.TryGetGuid(e.CellValue?.ToString() ?? "", out id))
                {
                    Image img;
                    if (this.ImageCache.TryGetImageFromCache(id, IMAGESIZE_DISPLAY_STR, out img))
                    {                        
                        if (img != null)
                        {
                            e.Graphics.DrawImageUnscaledAndClipped(img, new Rectangle(e.Bounds.Location, img.Size));
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        // if the image is not cached, show a loading text until the image is loaded
                        e.CellText = "loading...";
                    }
                }
            }
        }

        /// <summary>
        /// A row with any cell whose text parses as a GUID is made as tall as a thumbnail. Other
        /// rows keep the default height, because AutoNodeHeight is off.
        /// </summary>
        private void tableList_CalcNodeHeight(object sender, DevExpress.XtraTreeList.CalcNodeHeightEventArgs e)
        {
            var tree = sender as DevExpress.XtraTreeList.TreeList;
            var data = tree?.GetDataRecordByNode(e.Node) as DataRowView;

            if (data != null)
            {
                foreach (object cellValue in data.Row.ItemArray)
                {
                    Guid id = Guid.Empty;
                    if (Copy.TryGetGuid(cellValue?.ToString() ?? "", out id))
                    {
                        e.NodeHeight = IMAGESIZE_DISPLAY.Height;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// When a column changes outside binding, the UI feature list is reordered to match the
        /// visible column order. Hidden columns (VisibleIndex -1, such as Order) are left out, and
        /// the SortedDictionary yields ascending index order. The "Value" caption maps back to the
        /// base feature.
        /// </summary>
        private void tableList_ColumnChanged(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
        {
            if (this.binding) return;

            SortedDictionary<int, DevExpress.XtraTreeList.Columns.TreeListColumn> cols = new SortedDictionary<int, DevExpress.XtraTreeList.Columns.TreeListColumn>();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.tableList.Columns)
            {
                if (col.VisibleIndex > -1)
                {
                    cols.Add(col.VisibleIndex, col);
                }
            }

            List<string> values = new List<string>();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in cols.Values)
            {
                string value = col.Caption;
                if (value == "Value")
                {
                    value = SearchPanelSettings.BaseFeatureChoice.Value;
                }
                values.Add(value);
            }
            this.features.Sort(values);
            this.somethingChanged(ChangeType.Changed);
        }

        /// <summary>
        /// A right-click focuses the node and column under the pointer, so that context menu
        /// commands such as Sort and Delete act on them.
        /// </summary>
        private void tableList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point clickPoint = tableList.PointToClient(e.Location);
                DevExpress.XtraTreeList.TreeListHitInfo hitInfo = tableList.CalcHitInfo(e.Location);
                if (hitInfo != null)
                {
                    tableList.FocusedNode = hitInfo.Node;
                    tableList.FocusedColumn = hitInfo.Column;

                    if (hitInfo.Node == null && hitInfo.Column != null)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// UI-side feature list, stored in featuresCtrl.Tag. The getter returns the stored
        /// instance, so in-place calls like Sort change it, and it returns a new empty list when
        /// Tag holds none. The setter stores value.DeepCopy() rather than value itself.
        /// </summary>
        private FeatureList features
        {
            get
            {
                FeatureList fl = this.featuresCtrl.Tag as FeatureList;
                return fl == null ? new FeatureList() : fl;
            }
            set
            {
                this.featuresCtrl.Tag = value.DeepCopy();
            }
        }

        /// <summary>
        /// Data-side feature list of the current set in the settings. The setter stores the
        /// DeepCopy result, and both accessors need SearchPanelSettings to be non-null.
        /// </summary>
        private FeatureList featuresData
        {
            get
            {
                return this.SearchPanelSettings.Sets.Current.Features;
            }
            set
            {
                this.SearchPanelSettings.Sets.Current.Features = value.DeepCopy();
            }
        }

        /// <summary>
        /// UI-side set name, read from and written to the combo text.
        /// </summary>
        private string setName
        {
            get
            {
                return this.setsCtrl.Text;
            }
            set
            {
                this.setsCtrl.Text = value;
            }
        }

        /// <summary>
        /// Data-side name of the current set, compared with setName to detect a set switch.
        /// </summary>
        private string setNameData
        {
            get
            {
                return this.SearchPanelSettings.Sets.Current.Name;
            }
            set
            {
                this.SearchPanelSettings.Sets.Current.Name = value;
            }
        }

        private void setUp()
        {
            this.dataToUI();
            this.styleControls();
        }

        /// <summary>
        /// Each command pairs an execute handler with an update handler that sets Enabled, and each
        /// command is attached to its context menu item.
        /// </summary>
        private void initializeCommandManager()
        {
            // Initializes a command manager object.
            cmdMgr = new CommandManager();

            // Instantiates the commands that make up the UI.
            cmdMgr.Commands.Add(new Command("MoveUp",
                new Command.ExecuteHandler(this.onMoveUp),
                new Command.UpdateHandler(this.updateMoveUpCommand)));
            cmdMgr.Commands.Add(new Command("MoveDown",
                new Command.ExecuteHandler(this.onMoveDown),
                new Command.UpdateHandler(this.updateMoveDownCommand)));
            cmdMgr.Commands.Add(new Command("SortAsc",
                new Command.ExecuteHandler(this.onSortAsc),
                new Command.UpdateHandler(this.updateSortAscCommand)));
            cmdMgr.Commands.Add(new Command("SortDesc",
                new Command.ExecuteHandler(this.onSortDesc),
                new Command.UpdateHandler(this.updateSortDescCommand)));
            cmdMgr.Commands.Add(new Command("Delete",
                new Command.ExecuteHandler(this.onDelete),
                new Command.UpdateHandler(this.updateDeleteCommand)));

            // Creates command instances.
            cmdMgr.Commands["MoveUp"].CommandInstances.Add(this.mnuMoveUp);
            cmdMgr.Commands["MoveDown"].CommandInstances.Add(this.mnuMoveDown);
            cmdMgr.Commands["SortAsc"].CommandInstances.Add(this.mnuSortAsc);
            cmdMgr.Commands["SortDesc"].CommandInstances.Add(this.mnuSortDesc);
            cmdMgr.Commands["Delete"].CommandInstances.Add(this.mnuDelete);
        }

        /// <summary>
        /// Rows are displayed sorted ascending by the hidden Order column, so moving a row swaps
        /// Order values and EndSort re-sorts. Example: the focused row at index 2 has Order 200 and
        /// the row above has 150. After the swap the focused row has 150 and moves to index 1. The
        /// first row does not move.
        /// </summary>
        private void onMoveUp(Command cmd)
        {
            int currentIndex = this.tableList.GetVisibleIndexByNode(tableList.FocusedNode);
            if (currentIndex > 0)
            {
                var replacingNode = this.tableList.GetNodeByVisibleIndex(currentIndex - 1);
                this.tableList.BeginSort();
                float order = (float)replacingNode["Order"];
                replacingNode["Order"] = this.tableList.FocusedNode["Order"];
                this.tableList.FocusedNode["Order"] = order;
                this.tableList.EndSort();
            }
        }

        /// <summary>
        /// Disabled only while the focused row is at visible index 0.
        /// </summary>
        private void updateMoveUpCommand(Command cmd)
        {
            int currentIndex = this.tableList.GetVisibleIndexByNode(tableList.FocusedNode);
            cmd.Enabled = currentIndex != 0;
        }

        /// <summary>
        /// Mirror of onMoveUp. Nothing happens on the last row or when GetVisibleIndexByNode
        /// returns a negative index.
        /// </summary>
        private void onMoveDown(Command cmd)
        {
            int currentIndex = this.tableList.GetVisibleIndexByNode(tableList.FocusedNode);
            if (currentIndex >= 0 && currentIndex != this.tableList.VisibleNodesCount - 1)
            {
                var replacingNode = this.tableList.GetNodeByVisibleIndex(currentIndex + 1);
                this.tableList.BeginSort();
                float order = (float)replacingNode["Order"];
                replacingNode["Order"] = this.tableList.FocusedNode["Order"];
                this.tableList.FocusedNode["Order"] = order;
                this.tableList.EndSort();
            }
        }

        /// <summary>
        /// Disabled only while the focused row is the last visible one.
        /// </summary>
        private void updateMoveDownCommand(Command cmd)
        {
            int currentIndex = this.tableList.GetVisibleIndexByNode(tableList.FocusedNode);
            cmd.Enabled = currentIndex != this.tableList.VisibleNodesCount - 1;
        }

        private void onSortAsc(Command cmd)
        {
            if (tableList.FocusedColumn != null)
                this.sort(tableList.FocusedColumn.FieldName, true);
        }

        private void updateSortAscCommand(Command cmd)
        {
            cmd.Enabled = true;
        }

        private void onSortDesc(Command cmd)
        {
            if (tableList.FocusedColumn != null)
                this.sort(tableList.FocusedColumn.FieldName, false);
        }

        private void updateSortDescCommand(Command cmd)
        {
            cmd.Enabled = true;
        }

        /// <summary>
        /// Removes the row only from the displayed table. pasteTable keeps it, but
        /// buildTableResults looks up only the nodes still shown.
        /// </summary>
        private void onDelete(Command cmd)
        {
            DataTable dt = bSrcResults.DataSource as DataTable;
            DataRowView row = (DataRowView)tableList.GetDataRecordByNode(tableList.FocusedNode);
            if (row != null)
                dt?.Rows.Remove(row.Row);
        }

        private void updateDeleteCommand(Command cmd)
        {
            cmd.Enabled = true;
        }

        /// <summary>
        /// Sorts the DefaultView by the column, then rewrites Order in that view order starting at
        /// 100 in steps of 50; for example, three rows get 100, 150 and 200. Since the tree sorts
        /// by Order, this makes the new order stick. Focus is restored after EndSort.
        /// </summary>
        private void sort(string column, bool ascending)
        {
            DataTable dt = bSrcResults.DataSource as DataTable;

            var curCol = this.tableList.FocusedColumn;
            var curNode = this.tableList.FocusedNode;

            this.tableList.BeginSort();

            if (dt != null)
            {
                dt.DefaultView.Sort = column + " " + (ascending ? "asc" : "desc");

                float cur = 100;
                foreach (DataRowView row in dt.DefaultView)
                {
                    row.Row["Order"] = cur;
                    cur += 50f;
                }
            }
            this.tableList.EndSort();

            this.tableList.FocusedColumn = curCol;
            this.tableList.FocusedNode = curNode;
        }

        /// <summary>
        /// Copies settings into the controls under binding, so the combo and Tag assignments do not
        /// reach somethingChanged. VIEWLIST is added to the history before the combo is bound to
        /// it.
        /// </summary>
        private void dataToUI()
        {
            this.BeginBinding();

            if (!this.SearchPanelSettings.SetHistory.History.Contains(VIEWLIST))
            {
                this.SearchPanelSettings.SetHistory.History.Add(VIEWLIST);
            }

            this.setsCtrl.DataSource = this.SearchPanelSettings.SetHistory.History;
            setName = this.SearchPanelSettings.SetChoice;
            this.features = this.featuresData;

            this.EndBinding();
        }

        /// <summary>
        /// The reverse of dataToUI. It writes only to the settings, so it needs no binding guard.
        /// </summary>
        private void uiToData()
        {
            this.SearchPanelSettings.SetChoice = this.setName; 
            this.setNameData = this.setName;
            this.featuresData = this.features;
        }

        /// <summary>
        /// Central change handler. It returns early while disposing, during programmatic updates,
        /// or before OnLoad.
        /// </summary>
        private void somethingChanged(ChangeType changeType)
        {
            if (this._disposing || this.binding || !this.loaded)
                return;

            if (changeType == ChangeType.Changing)
            {
                this.styleControls();
                return;
            }

            // Set when the set name or the feature list differs in a way that requires a new
            // search rather than only a settings update.
            bool updateSearch = false;

            // update history
            this.updateHistory(changeType);

            // handle changes
            if (this.setName != setNameData)
            {
                this.setNameChanged();
                updateSearch = true;
            }
            // A difference under EqualTo(..., true) triggers a re-query. A difference only under
            // EqualTo(..., false) updates the settings without searching again.
            if (!this.features.EqualTo(this.featuresData, true))
            {
                this.featuresChanged();
                updateSearch = true;
            }
            else if (!this.features.EqualTo(this.featuresData, false))
            {
                this.featuresChanged();
            }

            if (updateSearch)
            {
                this.updateTable();
            }

            // save the searchSettings
            RegHlp.Set(this.SearchPanelSettings.GetType().Name, Serializer.SerializeToXml(this.SearchPanelSettings));
        }

        private void updateTable()
        {
            // Retrieves every feature only for the VIEWLIST set with no chosen features; otherwise
            // only the set's features are retrieved.
            SearchRetrieve retrieve = SearchRetrieve.SpecifiedFeatures;
            if (this.setNameData == VIEWLIST && featuresData.Features.Count == 0)
            {
                retrieve = SearchRetrieve.AllFeatues_ViewList;
            }
            
            SearchArgs args = new SearchArgs(this.itemIDs, this.SearchPanelSettings, retrieve, SearchLimiter.ByItemIDs);
            this.onSearch(args);
            if (!args.Handled) return;

            // Features are resolved in the view language, so allFeatures carries display texts for
            // that language.
            XElement results = XElement.Parse(args.SearchResultXml);
            this.allFeatures = new FeatureList();
            foreach (Feature feature in SearchPanel.ResolveFeatures(results, args.SearchPanelSettings.ViewLangChoice.Value).Values)
            {
                this.allFeatures.Features.Add(feature);
            }
             
            // In all-features mode, each newly seen feature is merged into the set's features and
            // mirrored into the UI list.
            if (this.setNameData == VIEWLIST && retrieve != SearchRetrieve.SpecifiedFeatures)
            {
                foreach (Feature featureData in this.allFeatures.Features)
                {
                    if (!this.featuresData.Features.Contains(featureData))
                    {
                        this.featuresData.Features.Add(featureData);
                    }
                }
                this.features = this.featuresData;
            }

            // Result elements are those named after the base feature choice; buildTable matches
            // each of them to an item through its id attribute.
            IEnumerable<XElement> specifiedResultElements = from docElement in results.Elements((XName)SearchPanelSettings.BaseFeatureChoice.Value) select docElement;

            DataTable dt = this.buildTable(specifiedResultElements, retrieve, SearchPanelSettings.ViewLangChoice.Value);
            // Built from the same elements as the displayed table, but with the data language's
            // values, for pasting.
            this.pasteTable = this.buildTable(specifiedResultElements, retrieve, SearchPanelSettings.DataLangChoice.Value);

            // Binding covers the reorder and the rebind, so the ColumnChanged events raised by
            // PopulateColumns are ignored.
            this.BeginBinding();
            List<string> values = new List<string>();
            foreach (DataColumn col in dt.Columns)
            {
                // The base feature's column is named "Value" by addTableColumn, so it is mapped
                // back before the feature list is sorted into column order.
                values.Add(col.ColumnName == "Value" ? SearchPanelSettings.BaseFeatureChoice.Value : col.ColumnName);
            }
            this.featuresData.Sort(values);
            this.features = this.featuresData;

            this.bSrcResults.DataSource = dt;
            this.tableList.DataSource = bSrcResults;
            this.tableList.PopulateColumns();
            foreach (DevExpress.XtraTreeList.Columns.TreeListColumn col in this.tableList.Columns)
            {
                Feature colFeature = this.featuresData.Find(col.FieldName, SearchPanelSettings.BaseFeatureChoice.Value);
                col.Caption = colFeature == null ? col.FieldName : colFeature.Display;
                col.OptionsColumn.AllowSort = false;
                // The hidden Order column is the only sortable one and is sorted ascending; the
                // move and sort commands depend on this.
                if (col.Name == "colOrder")
                {
                    col.SortOrder = System.Windows.Forms.SortOrder.Ascending;
                    col.VisibleIndex = -1;
                    col.OptionsColumn.AllowEdit = true;
                    col.OptionsColumn.AllowSort = true;
                }
            }
            this.EndBinding();
        }



        /// <summary>
        /// Builds one row per item ID: ID and Order columns first, then feature columns. The
        /// language filter chooses between the display and paste variants.
        /// </summary>
        private DataTable buildTable(IEnumerable<XElement> elements, SearchRetrieve searchRetrieve, string language)
        {
            DataTable dt = new DataTable();

            // ID becomes the primary key that pasteTable.Rows.Find relies on; Order starts at 100
            // and grows by 50 per row.
            var colID = dt.Columns.Add("ID", typeof(int));
            var colOrder = dt.Columns.Add("Order", typeof(float));

            // In SpecifiedFeatures mode, there is one column per feature of the current set that
            // is found in allFeatures. Otherwise only the base column is created up front, and the
            // rest are added as they appear.
            if (searchRetrieve == SearchRetrieve.SpecifiedFeatures)
            {
                foreach (Feature f in this.featuresData.Features)
                {
                    var feature = allFeatures.Find(f.Value, this.SearchPanelSettings.BaseFeatureChoice.Value);
                    if(feature != null)
                        addTableColumn(dt, feature);
                }
            }
            else
            {
                addTableColumn(dt, this.SearchPanelSettings.BaseFeatureChoice);
            }

            float order = 100;

            dt.PrimaryKey = new DataColumn[] { colID };

            foreach (int itemID in itemIDs)
            {
                // Every element needs a numeric id attribute, since int.Parse throws on a missing
                // or non-numeric one.
                var docElement = elements == null ? null : from e in elements where int.Parse(e.Attribute("id").Value) == itemID select e;

                var row = dt.NewRow();
                // First throws InvalidOperationException when no element matches the item ID.
                var docElem = docElement?.First();
                row["ID"] = docElem?.Attribute((XName)"id").Value;
                row["Order"] = order;

                // Create custom features order
                var orderedFeatures = from fv in docElem.Elements() orderby fv.AttributeValueAsIntOrDefault("viewOrder", Int32.MaxValue) select fv;
                // Elements without viewOrder sort as Int32.MaxValue, so they come last, and
                // orderby keeps their document order among equals.
                foreach (var fv in orderedFeatures)
                {
                    Feature featureData = this.allFeatures.Find(fv.Name.LocalName, this.SearchPanelSettings.BaseFeatureChoice.Value);
                    // In SpecifiedFeatures mode, elements without a column are dropped; otherwise
                    // a column is added from allFeatures' entry.
                    if (!dt.Columns.Contains(fv.Name.LocalName))
                    {
                        if (searchRetrieve == SearchRetrieve.SpecifiedFeatures)
                        {
                            continue;
                        }
                        addTableColumn(dt, featureData);
                    }

                    XAttribute langAttr = fv.Attribute((XName)"language");
                    // Elements without a language attribute apply to every language; elements
                    // tagged with another language are skipped, even though their column may
                    // already exist.
                    if (langAttr != null && langAttr.Value != language) continue;

                    object value = fv.Value;
                    // A Number value that fails to parse is left empty.
                    // addTableColumn gives Number features a double column, so the DataRow would
                    // reject the raw string.
                    if (featureData.DataType == "Number")
                    {
                        double d;
                        if (SearchPanel.TryParseNumber(fv.Value, out d))
                        {
                            value = d;
                        }
                        else
                        {
                            value = DBNull.Value;
                        }
                    }
                    row[fv.Name.LocalName] = value;
                }

                // After the row is added, its cells are scanned for image GUIDs.
                dt.Rows.Add(row);

                // set up the notifier to load images in the background wherever necessary
                foreach (var item in row.ItemArray)
                {
                    var id = Guid.Empty;
                    if (Copy.TryGetGuid(item?.ToString() ?? "", out id))
                    {
                        // Uncached images are queued and the timer is started. Unlike the draw
                        // handler, this path needs ImageCache to be non-null.
                        if (!this.ImageCache.IsCached(id, IMAGESIZE_DISPLAY_STR))
                        {
                            this.ImageCache.QueueForRetrieval(id, IMAGESIZE_DISPLAY_STR);
                            this.imageLoadTimer.Start();
                        }
                    }
                }

                order += 50f;
            }

            return dt;
        }

        /// <summary>
        /// A feature whose DataType is "number" in any letter case gets a double column; every
        /// other type gets a string column. The base feature's column is named "Value", and an
        /// existing column name is never added twice.
        /// </summary>
        private void addTableColumn(DataTable table, Feature feature)
        {
            Type t = typeof(string);
            switch (feature.DataType.ToLower())
            {
                case "number":
                    t = typeof(double);
                    break;
            }
            string value = feature.Value == this.SearchPanelSettings.BaseFeatureChoice.Value ? "Value" : feature.Value;
            if (!table.Columns.Contains(value))
            {
                table.Columns.Add(value, t);
            }
        }

        /// <summary>
        /// updateUI is decided before uiToData, because that call copies setName into setNameData
        /// and would make them equal. The named set is then activated and its data loaded into the
        /// controls.
        /// </summary>
        private void setNameChanged()
        {
            bool updateUI = false;
            if(this.setNameData != this.setName)
            {
                updateUI = true;
            }
            this.uiToData();
            if (updateUI)
            {
                this.SearchPanelSettings.Sets.ActivateSet(setName);
                this.dataToUI();
            }
            this.styleControls();
        }

        /// <summary>
        /// Copies the UI feature list into the current set and restyles.
        /// </summary>
        private void featuresChanged()
        {
            this.uiToData();
            this.styleControls();
        }

        /// <summary>
        /// On Changed with an empty name while a set other than VIEWLIST is current, the set is
        /// removed from the history and from Sets, and the method returns. Otherwise the name is
        /// added to the history.
        /// </summary>
        private void updateHistory(ChangeType changeType)
        {
            string oldViewlistName = this.setName;

            if (changeType == ChangeType.Changed)
            {
                if (setName == "" && this.setNameData != VIEWLIST)
                {
                    this.BeginBinding();
                    this.SearchPanelSettings.SetHistory.Remove(this.setNameData);
                    this.SearchPanelSettings.Sets.Remove(new Set{ Name = this.setNameData });
                    this.EndBinding();

                    return;
                }
            }

            this.SearchPanelSettings.SetHistory.Add(setName);

            // setsCtrl.DataSource is this history list, so the text read before SetHistory.Add is
            // written back afterwards.
            this.setName = oldViewlistName;
        }

        /// <summary>
        /// Insert buttons need an Office helper and no pending images. Save follows pending set
        /// changes or an edited name. Delete is off for VIEWLIST.
        /// </summary>
        private void styleControls()
        {
            bool loadingImages = this.ImageCache != null && this.imagesToResolve.Count > 0;
            this.btnInsertResults.Enabled = !loadingImages && this.officeHelper != null;
            this.btnInsertResultsRotated.Enabled = !loadingImages && this.officeHelper != null;
            this.btnSaveSet.Enabled = this.SearchPanelSettings.Sets.HasChanges();

            if (this.setName != setNameData)
            {
                this.btnSaveSet.Enabled = true;
            }
            this.btnDeleteSet.Enabled = this.SearchPanelSettings.Sets.Current.Name != VIEWLIST;
        }

        private void validateControl(Control control)
        {
            Type type = control.GetType();
            // Return or Delete in the combo forces validation the way the control's non-public
            // PerformControlValidation does (absent under Mono): Validating, then, unless cancelled,
            // Validated, which commits the change.
            var validating = new CancelEventArgs();
            type.InvokeMember("OnValidating", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance, null, control, new object[] { validating });
            if (!validating.Cancel) type.InvokeMember("OnValidated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Instance, null, control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Example: 3 visible columns and 4 nodes give 5 rows by 3 columns, or 3 rows by 5 columns
        /// when rotated. Rotation swaps each cell's x and y before the row-first
        /// InsertImage/InsertObject calls.
        /// </summary>
        private void insertIntoTable(bool rotated)
        {
            IOfficeTableHelper helper = this.officeHelper as IOfficeTableHelper;
            int rows = rotated ? tableList.VisibleColumns.Count : tableList.Nodes.Count + 1;
            int cols = rotated ? tableList.Nodes.Count + 1 : tableList.VisibleColumns.Count;
            if (helper != null)
            {
                IOfficeTable officeTable = helper.InsertTable(rows, cols);
                Dictionary<Point, object> officeTableResults = this.buildTableResults(officeTable);
                foreach (KeyValuePair<Point, object> cell in officeTableResults)
                {
                    int x = rotated ? cell.Key.Y : cell.Key.X;
                    int y = rotated ? cell.Key.X : cell.Key.Y;
                    if (cell.Value is Image) officeTable.InsertImage(y, x, (Image)cell.Value, IMAGESIZE_OFFICEINSERT);
                    else officeTable.InsertObject(y, x, cell.Value);
                }
            }
        }

        /// <summary>
        /// Maps 1-based cell points (x is the column, y is the row) to values. Row 1 holds the
        /// headers, and data rows start at row 2 in node order.
        /// </summary>
        private Dictionary<Point, object> buildTableResults(IOfficeTable table)
        {
            Dictionary<Point, object> officeTableResults = new Dictionary<Point, object>();
            int y = 1, x = 1;
            for (int i = 0; i < tableList.VisibleColumns.Count; i++)
            {
                string colFieldName = tableList.VisibleColumns[i].FieldName == "Value" ? this.SearchPanelSettings.BaseFeatureChoice.Value : tableList.VisibleColumns[i].FieldName;
                var feature = this.allFeatures.Find(colFieldName, this.SearchPanelSettings.BaseFeatureChoice.Value);
                // Header text is each feature's DisplayAlt from allFeatures; the grid column
                // "Value" is looked up as the base feature.
                officeTableResults.Add(new Point(x++, y), feature.DisplayAlt);
            }
            y++;
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in tableList.Nodes)
            {
                x = 1;
                for (int i = 0; i < tableList.VisibleColumns.Count; i++)
                {
                    Point p = new Point(x, y);
                    if (!officeTableResults.ContainsKey(p))
                    {
                        officeTableResults.Add(p, null);
                    }
                    var column = tableList.VisibleColumns[i];
                    string value = node[column.FieldName]?.ToString() ?? "";
                    Guid id = Guid.Empty;

                    // find the node referencing the id
                    int nodeId = (int)node["ID"];
                    // Values come from pasteTable's row with the same ID, so the paste uses the
                    // data language even though the grid shows the view language.
                    DataRow row = pasteTable.Rows.Find(nodeId);
                    var sourceValue = row[column.FieldName];

                    // A GUID becomes the image fetched at imageSize; any other value is passed
                    // through as it is.
                    if (Copy.TryGetGuid(sourceValue?.ToString() ?? "", out id))
                    {
                        officeTableResults[p] = this.ImageCache.GetImage(id, this.imageSize);
                    }
                    else
                    {
                        officeTableResults[p] = sourceValue;
                    }
                    x++;
                }
                y++;
            }
            return officeTableResults;
        }

        /// <summary>
        /// Sets the cache size key for images in later insertions; rows already displayed are
        /// unaffected.
        /// </summary>
        public void SetImageSize(string imageSize)
        {
            this.imageSize = imageSize;
        }

        private bool _disposing = false;
        protected override void Dispose(bool disposing)
        {
            // Recorded so that somethingChanged ignores control events raised during teardown.
            this._disposing = disposing;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. AutoNodeHeight is off so that tableList_CalcNodeHeight
        /// governs row height, and the grid is read-only so that edits go only through the
        /// commands.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableList = new DevExpress.XtraTreeList.TreeList();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSortAsc = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSortDesc = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.bSrcResults = new System.Windows.Forms.BindingSource(this.components);
            this.btnInsertResultsRotated = new DevExpress.XtraEditors.SimpleButton();
            this.btnInsertResults = new DevExpress.XtraEditors.SimpleButton();
            this.imageLoadTimer = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.btnDeleteSet = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.featuresCtrl = new DevExpress.XtraEditors.PopupContainerEdit();
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.featureSelector = new Renraro.AddIn.Office.SearchPanel.FeatureSelector();
            this.setsCtrl = new System.Windows.Forms.ComboBox();
            this.btnSaveSet = new DevExpress.XtraEditors.SimpleButton();
            this.cmdMgr = new Renraro.Win.CmdMgr.CommandManager();
            ((System.ComponentModel.ISupportInitialize)(this.tableList)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bSrcResults)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.featuresCtrl.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.popupContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableList
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.tableList, 9);
            this.tableList.ContextMenuStrip = this.contextMenuStrip;
            this.tableList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableList.Location = new System.Drawing.Point(3, 32);
            this.tableList.Name = "tableList";
            this.tableList.OptionsBehavior.AutoNodeHeight = false;
            this.tableList.OptionsBehavior.Editable = false;
            this.tableList.OptionsBehavior.ImmediateEditor = false;
            this.tableList.OptionsMenu.EnableColumnMenu = false;
            this.tableList.OptionsMenu.EnableFooterMenu = false;
            this.tableList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tableList.OptionsView.AutoWidth = false;
            this.tableList.OptionsView.ShowIndicator = false;
            this.tableList.OptionsView.ShowRoot = false;
            this.tableList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.tableList.Size = new System.Drawing.Size(723, 617);
            this.tableList.TabIndex = 0;
            this.tableList.ColumnChanged += new DevExpress.XtraTreeList.ColumnChangedEventHandler(this.tableList_ColumnChanged);
            this.tableList.CalcNodeHeight += new DevExpress.XtraTreeList.CalcNodeHeightEventHandler(this.tableList_CalcNodeHeight);
            this.tableList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.tableList_CustomDrawNodeCell);
            this.tableList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tableList_MouseDown);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuMoveUp,
            this.mnuMoveDown,
            this.toolStripMenuItem1,
            this.mnuSortAsc,
            this.mnuSortDesc,
            this.toolStripMenuItem2,
            this.mnuDelete});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(200, 126);
            // 
            // mnuMoveUp
            // 
            this.mnuMoveUp.Name = "mnuMoveUp";
            this.mnuMoveUp.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Up)));
            this.mnuMoveUp.Size = new System.Drawing.Size(199, 22);
            this.mnuMoveUp.Text = "Move Up";
            // 
            // mnuMoveDown
            // 
            this.mnuMoveDown.Name = "mnuMoveDown";
            this.mnuMoveDown.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Down)));
            this.mnuMoveDown.Size = new System.Drawing.Size(199, 22);
            this.mnuMoveDown.Text = "Move Down";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(196, 6);
            // 
            // mnuSortAsc
            // 
            this.mnuSortAsc.Name = "mnuSortAsc";
            this.mnuSortAsc.Size = new System.Drawing.Size(199, 22);
            this.mnuSortAsc.Text = "Sort Ascending";
            // 
            // mnuSortDesc
            // 
            this.mnuSortDesc.Name = "mnuSortDesc";
            this.mnuSortDesc.Size = new System.Drawing.Size(199, 22);
            this.mnuSortDesc.Text = "Sort Descending";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(196, 6);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.mnuDelete.Size = new System.Drawing.Size(199, 22);
            this.mnuDelete.Text = "Delete";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // btnInsertResultsRotated
            // 
            this.btnInsertResultsRotated.Image = global::Renraro.AddIn.Office.Properties.AddInResources.insertTable90;
            this.btnInsertResultsRotated.Location = new System.Drawing.Point(34, 3);
            this.btnInsertResultsRotated.Name = "btnInsertResultsRotated";
            this.btnInsertResultsRotated.Size = new System.Drawing.Size(25, 22);
            this.btnInsertResultsRotated.TabIndex = 4;
            this.btnInsertResultsRotated.ToolTip = "Insert Comparisons into word rotated 90 degrees.";
            this.btnInsertResultsRotated.Click += new System.EventHandler(this.btnInsertResultsRotated_Click);
            // 
            // btnInsertResults
            // 
            this.btnInsertResults.Image = global::Renraro.AddIn.Office.Properties.AddInResources.insertTable;
            this.btnInsertResults.Location = new System.Drawing.Point(3, 3);
            this.btnInsertResults.Name = "btnInsertResults";
            this.btnInsertResults.Size = new System.Drawing.Size(25, 22);
            this.btnInsertResults.TabIndex = 3;
            this.btnInsertResults.ToolTip = "Insert Comparisons into word.";
            this.btnInsertResults.Click += new System.EventHandler(this.btnInsertResults_Click);
            // 
            // imageLoadTimer
            // 
            this.imageLoadTimer.Tick += new System.EventHandler(this.imageLoadTimer_Tick);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 9;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btnDeleteSet, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnInsertResults, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnInsertResultsRotated, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelControl1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.featuresCtrl, 8, 0);
            this.tableLayoutPanel1.Controls.Add(this.setsCtrl, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnSaveSet, 5, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(729, 652);
            this.tableLayoutPanel1.TabIndex = 7;
            // 
            // btnDeleteSet
            // 
            this.btnDeleteSet.Image = global::Renraro.AddIn.Office.Properties.AddInResources.ClearResults1;
            this.btnDeleteSet.Location = new System.Drawing.Point(622, 3);
            this.btnDeleteSet.Name = "btnDeleteSet";
            this.btnDeleteSet.Size = new System.Drawing.Size(24, 23);
            this.btnDeleteSet.TabIndex = 14;
            this.btnDeleteSet.Click += new System.EventHandler(this.btnDeleteSet_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(439, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(20, 13);
            this.labelControl1.TabIndex = 9;
            this.labelControl1.Text = "Set:";
            // 
            // featuresCtrl
            // 
            this.featuresCtrl.EditValue = "Features";
            this.featuresCtrl.Location = new System.Drawing.Point(660, 3);
            this.featuresCtrl.Name = "featuresCtrl";
            this.featuresCtrl.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
            this.featuresCtrl.Properties.PopupControl = this.popupContainerControl1;
            this.featuresCtrl.Size = new System.Drawing.Size(66, 20);
            this.featuresCtrl.TabIndex = 8;
            this.featuresCtrl.Popup += new System.EventHandler(this.featuresCtrl_Popup);
            this.featuresCtrl.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.featuresCtrl_CloseUp);
            this.featuresCtrl.Validated += new System.EventHandler(this.ctrl_Validated);
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Controls.Add(this.featureSelector);
            this.popupContainerControl1.Location = new System.Drawing.Point(52, 432);
            this.popupContainerControl1.Name = "popupContainerControl1";
            this.popupContainerControl1.Size = new System.Drawing.Size(319, 364);
            this.popupContainerControl1.TabIndex = 8;
            // 
            // featureSelector
            // 
            this.featureSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.featureSelector.Location = new System.Drawing.Point(0, 0);
            this.featureSelector.Name = "featureSelector";
            this.featureSelector.Size = new System.Drawing.Size(319, 364);
            this.featureSelector.TabIndex = 0;
            // 
            // setsCtrl
            // 
            this.setsCtrl.FormattingEnabled = true;
            this.setsCtrl.Location = new System.Drawing.Point(465, 3);
            this.setsCtrl.Name = "setsCtrl";
            this.setsCtrl.Size = new System.Drawing.Size(121, 21);
            this.setsCtrl.TabIndex = 11;
            this.setsCtrl.SelectedValueChanged += new System.EventHandler(this.ctrl_SelectedValueChanged);
            this.setsCtrl.TextChanged += new System.EventHandler(this.setsCtrl_TextChanged);
            this.setsCtrl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ctrl_KeyUp);
            this.setsCtrl.Validated += new System.EventHandler(this.ctrl_Validated);
            // 
            // btnSaveSet
            // 
            this.btnSaveSet.Image = global::Renraro.AddIn.Office.Properties.AddInResources.Save;
            this.btnSaveSet.Location = new System.Drawing.Point(592, 3);
            this.btnSaveSet.Name = "btnSaveSet";
            this.btnSaveSet.Size = new System.Drawing.Size(24, 23);
            this.btnSaveSet.TabIndex = 13;
            this.btnSaveSet.Click += new System.EventHandler(this.btnSaveSet_Click);
            // 
            // TableBuilder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupContainerControl1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TableBuilder";
            this.Size = new System.Drawing.Size(729, 652);
            ((System.ComponentModel.ISupportInitialize)(this.tableList)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bSrcResults)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.featuresCtrl.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.popupContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
