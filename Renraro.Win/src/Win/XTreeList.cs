/*
 * Extends the tree list control with lookup selection, F2-only editing of one column, widening of
 * columns to fit their content, mouse and keyboard selection rules, and a disposable helper that
 * saves and later restores expansion, selection, focus and scroll position. The constructor hooks
 * the key, editor, paint, cell-change and validation handlers, then sets initialized so that later
 * DataSource assignments run initBehavior. Double-clicks in lookup mode and the Return key both
 * lead to SelectLookupNode, which finds the enclosing popup or lookup form once and writes the
 * chosen node's value into that form's editor. A derived test component turns the MouseDownHit
 * event into separate select and edit events.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Renraro;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;


namespace Renraro.Win
{
  [ToolboxBitmap(typeof(DevExpress.XtraTreeList.TreeList))]
  public class XTreeList : TreeList
  {
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Set only after the constructor has wired its handlers; the DataSource setter checks it so
    /// initBehavior never runs on a half-built control.
    /// </summary>
    private bool initialized = false;
    /// <summary>
    /// Guards TreeLoaded so it is raised once, on the first Validated event.
    /// </summary>
    private bool loaded = false;

    private bool autoFocusControl = false;
    
    private bool endCurrentEditImmediately = false;

    private bool columnsAutoWidth = false;
    private int columnsAutoWidthMax = 150;

    /// <summary>
    /// Set by F2 or ShowCellEditor and consumed by the next ShowingEditor for the F2 column, so
    /// that column opens its editor only on request.
    /// </summary>
    private bool f2WasPressed = false;
    private string f2EditFieldName = "";

    /// <summary>
    /// This field and the three after it are filled once by initializeLookup and read through the
    /// lazy properties below.
    /// </summary>
    private ILookupForm _lookupForm = null;
    private ILookupEditor _lookupEditor = null;
    private bool initializedLookup = false;
    private bool lookupMode = false;
    /// <summary>
    /// Name of the node field whose value SelectLookupNode writes into the owning editor.
    /// </summary>
    private string lookupValueMember = "ID";

    private PopupBaseForm _popupForm = null;
    private PopupBaseEdit _ownerEdit = null;
    
    public XTreeList() 
    {
      InitializeComponent();
      
      this.ShowingEditor += new CancelEventHandler(this.XTreeList_ShowingEditor);
      this.KeyDown += new KeyEventHandler(this.XTreeList_KeyDown);
      
      this.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;

      this.Paint += new PaintEventHandler(this.XTreeList_Paint);

      this.CellValueChanging += new CellValueChangedEventHandler(this.XTreeList_CellValueChanging);

      this.Validated += new EventHandler(this.XTreeList_Validated);
      
      // Must come after the handler wiring: from here on, assigning DataSource reruns
      // initBehavior.
      initialized = true;

      this.OptionsFind.AllowFindPanel = false;
      this.OptionsMenu.ShowExpandCollapseItems = false;

      if (this.DataSource != null) initBehavior();
    }

    /// <summary>
    /// The first successful validation marks the tree as loaded and raises TreeLoaded; later
    /// validations do nothing.
    /// </summary>
    private void XTreeList_Validated(object sender, EventArgs e)
    {
      if (!loaded)
      {
        loaded = true;
        onTreeLoaded();
      }
    }

    /// <summary>
    /// Runs when a data source is set: creates columns if none exist yet, and in a read-only tree
    /// makes every column unfocusable.
    /// </summary>
    private void initBehavior()
    {
      if (this.Columns.Count == 0)
      {
        this.PopulateColumns();

        foreach (TreeListColumn col in this.Columns)
        {
          // Starting at 1 pixel leaves the widths to the ColumnsAutoWidth drawing handlers, which
          // only ever widen a column.
          col.Width = 1;
        }
      }

      if (!this.OptionsBehavior.Editable)
      {
        foreach (TreeListColumn col in this.Columns)
        {
          col.OptionsColumn.AllowFocus = false;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // XTreeList
      // 
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

    }

    /// <summary>
    /// Applies the control's own click rules first, then raises MouseDownHit, and only after that
    /// lets the base control handle the press.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      TreeListHitInfo hitInfo = this.CalcHitInfo(new Point(e.X, e.Y));

      TreeListNode node = hitInfo.Node;
      // A press on empty space closes any editor, commits the pending edit, resets the
      // focused-cell appearance and clears the selection.
      if (node == null)
      {
        //Tomt klick
        this.CloseEditor();
        this.EndCurrentEdit();
        appearReset();
        this.Selection.Clear();
      }
      else
      {
        // A left double-click adds the node to the selection and focuses it if it was not
        // selected, then picks it when in lookup mode.
        if ((e.Button == System.Windows.Forms.MouseButtons.Left) && (e.Clicks == 2))
        {
          if (!Selection.Contains(node))
          {
            Selection.Add(node);
            FocusedNode = node;
          }

          if (LookupMode) SelectLookupNode(node);
        }
        else if ((e.Button == System.Windows.Forms.MouseButtons.Right) && (e.Clicks == 1))
        {
          // A single right-click also selects and focuses the node first, so whatever follows the
          // click acts on the node under the cursor.
          if (!Selection.Contains(node))
          {
            Selection.Add(node);
            FocusedNode = node;
          }
        }
      }

      // The hit info is passed on, so handlers can tell a node, a header or empty space apart; on
      // empty space the node in it is null.
      OnMouseDownHit(new XTreeMouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta, hitInfo));

      base.OnMouseDown(e);
    }

    /// <summary>
    /// With AutoFocusControl on, hovering focuses the tree, but only while no in-place editor is
    /// active, leaving an open editor alone.
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      if (AutoFocusControl)
      {
        BaseEdit editor = this.EditorHelper.ActiveEditor;
        if (editor == null) this.Focus();
      }
    }

    #region CUSTOM_MEMBERS

    /// <summary>
    /// Hides the base property so that setting a source also reruns initBehavior once the control
    /// is constructed.
    /// </summary>
    [Category("Data"), DefaultValue((string)null), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
    public new object DataSource
    {
      get { return base.DataSource; }
      set
      {
        base.DataSource = value;
        if (initialized) initBehavior();
      }
    }

    #endregion CUSTOM_MEMBERS

    #region AUTO_FOCUS
    
    [Category("AddedExtensions")]
    [DefaultValue(false)]
    [Description("If true the TreeList control AutoFocuses itself when the Mouse enters it (eg. enabling the use of a Mouse Scroll Wheel wihtout clicking on the control first)")]
    public bool AutoFocusControl
    {
      get { return autoFocusControl; }
      set 
      {
        if (autoFocusControl == value) return;
        autoFocusControl = value;
      }
    }
    #endregion AUTO_FOCUS

    #region MOUSE_EVENT
    /// <summary>
    /// Raised by OnMouseDown before the base control processes the press; override OnMouseDownHit
    /// to react without subscribing.
    /// </summary>
    public delegate void MouseDownHitEventHandler(object sender, XTreeMouseEventArgs e);
    [Category("Mouse")]
    public event MouseDownHitEventHandler MouseDownHit;
    protected virtual void OnMouseDownHit(XTreeMouseEventArgs e)
    {
      if(MouseDownHit != null) MouseDownHit(this, e);
    }
    #endregion MOUSE_EVENT

    #region TREE_STATE
    public event EventHandler<EventArgs> TreeLoaded;
    private void onTreeLoaded(){
      // The event is raised with null arguments, not EventArgs.Empty.
      if(TreeLoaded != null) TreeLoaded(this, null);
    }

    /// <summary>
    /// nodeId is the tree's internal node Id, not a data field; topNodeIndex becomes the first
    /// visible row.
    /// </summary>
    public void FocusNodeAndMakeVisible(int nodeId, int topNodeIndex)
    {
      FocusedNode = FindNodeByID(nodeId);
      TopVisibleNodeIndex = topNodeIndex;
    }
    public void SelectNodes(TreeListNode[] selectedNodesList, int topNodeIndex)
    {
      // An empty array leaves both the selection and the scroll position untouched.
      if (selectedNodesList.Length == 0) return;

      Selection.Clear();
      Selection.Add(selectedNodesList);

      TopVisibleNodeIndex = topNodeIndex;
    }

    /// <summary>
    /// A positive itemsID selects the node whose ID field matches; zero or less moves focus to the
    /// last node instead. If nothing is found, nothing changes.
    /// </summary>
    public void SelectItemByID(int itemsID, int topNodeIndex)
    {
      //Focus item in list
      TreeListNode node = itemsID > 0
                            ? FindNodeByFieldValue("ID", itemsID)
                            : MoveLast();

      if (node != null) FocusNodeAndMakeVisible(node.Id, topNodeIndex);
    }

    /// <summary>
    /// Picks a neighbour of the selected block, such as a row to focus once the selection is
    /// removed. With selected rows at visible indices 3, 4 and 5, minNode is row 3 and maxNode row
    /// 5; the result is the ID of row 5's next sibling, else row 3's previous sibling, else the
    /// next sibling of row 5's parent, else -1. An empty selection leaves both nodes null and
    /// returns -1.
    /// </summary>
    public int GetNextItemID_OutSideCurrentSelection()
    {
      int minIndex = Int32.MaxValue;
      int maxIndex = Int32.MinValue;
      TreeListNode minNode = null;
      TreeListNode maxNode = null;

      foreach (TreeListNode node in this.Selection)
      {
        int vi = GetVisibleIndexByNode(node);
        if (vi < minIndex)
        {
          minIndex = vi;
          minNode = node;
        }

        if (vi > maxIndex)
        {
          maxIndex = vi;
          maxNode = node;
        }
      }

      // The ID field is cast straight to int, so it must hold boxed int values.
      if (maxNode?.NextNode != null) return (int)maxNode.NextNode["ID"];
      if (minNode?.PrevNode != null) return (int)minNode.PrevNode["ID"];
      if (maxNode?.ParentNode?.NextNode != null) return (int)maxNode.ParentNode.NextNode["ID"];
      return -1;
    }

    #endregion TREE_STATE

    #region ENDCURRENTEDITIMMEDIATELY

    /// <summary>
    /// With the option on, every changing value is written into the node as it changes, not only
    /// when the editor is closed or focus moves.
    /// </summary>
    private void XTreeList_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      if(this.EndCurrentEditImmediately) e.Node[e.Column.FieldName] = e.Value;
    }

    [Category("AddedExtensions")]
    [DefaultValue(false)]
    [Description("If true the TreeList immediately propagates changes to the underlying DataSource, eg. when a PopupControl closes instead of waiting until the user focuses another row or column in the list (which is not always possible to do)")]
    public bool EndCurrentEditImmediately
    {
      get { return endCurrentEditImmediately; }
      set 
      {
        if (endCurrentEditImmediately == value) return;
        endCurrentEditImmediately = value;
      }
    }
    #endregion ENDCURRENTEDITIMMEDIATELY

    #region CUSTOM_CDN

    /// <summary>
    /// The equality guard keeps the two draw handlers from being added twice or removed when
    /// absent.
    /// </summary>
    [Category("AddedExtensions")]
    [DefaultValue(false)]
    public bool ColumnsAutoWidth
    {
      get { return columnsAutoWidth; }
      set
      {
        if (value == columnsAutoWidth) return;
        columnsAutoWidth = value;

        if (value)
        {
          this.CustomDrawNodeCell += new CustomDrawNodeCellEventHandler(XTreeList_CustomDrawNodeCell);
          this.CustomDrawColumnHeader += new CustomDrawColumnHeaderEventHandler(this.XTreeList_CustomDrawColumnHeader);
        }
        else
        {
          this.CustomDrawNodeCell -= new CustomDrawNodeCellEventHandler(XTreeList_CustomDrawNodeCell);
          this.CustomDrawColumnHeader -= new CustomDrawColumnHeaderEventHandler(this.XTreeList_CustomDrawColumnHeader);
        }
      }
    }

    /// <summary>
    /// Upper bound in pixels: content wider than this never widens a column.
    /// </summary>
    [Category("AddedExtensions")]
    [DefaultValue(150)]
    public int ColumnsAutoWidthMax
    {
      get { return columnsAutoWidthMax; }
      set { columnsAutoWidthMax = value; }
    }

    /// <summary>
    /// Widens the column while drawing if the cell text plus 4 pixels of padding no longer fits.
    /// For example, text measured at 60.4 pixels gives 64; a 50-pixel column becomes 64 wide, while
    /// a need of 200 with the default maximum of 150 leaves the column as it is.
    /// </summary>
    private void XTreeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      int cellWidth = 4 + (int)e.Graphics.MeasureString(Convert.ToString(e.Node[e.Column]), e.Appearance.Font).Width;
      if ((e.Column.Width < cellWidth) && (cellWidth <= this.columnsAutoWidthMax)) e.Column.Width = cellWidth; 
    }

    private void XTreeList_CustomDrawColumnHeader(object sender, CustomDrawColumnHeaderEventArgs e)
    {
      // Header areas not tied to a column are ignored; headers get 8 pixels of padding instead of
      // 4.
      if (e.Column == null) return;

      int cellWidth = 8 + (int)e.Graphics.MeasureString(e.Caption, e.Appearance.Font).Width;
      if ((e.Column.Width < cellWidth) && (cellWidth <= this.columnsAutoWidthMax)) e.Column.Width = cellWidth; 
    }
    #endregion CUSTOM_CDN

    #region EDIT_CELL_ON_F2

    /*https://www.devexpress.com/Support/Center/Question/Details/Q229914/how-to-restrict-entering-edit-mode-dblclick
     * Restrict automatic entering into edit mode for F2-Field.
     */

    private void appearReset()
    {
      // Clears any custom focused-cell appearance, used when the user clicks empty space.
      this.Appearance.FocusedCell.Reset();
    }

    /// <summary>
    /// Field name of the column that opens its editor only on F2 or ShowCellEditor; an empty string
    /// turns this off.
    /// </summary>
    [Category("AddedExtensions")]
    [DefaultValue("")]
    public string F2EditFieldName
    {
      get { return f2EditFieldName; }
      set { f2EditFieldName = value; }
    }

    /// <summary>
    /// Sets the F2 flag first, so ShowingEditor lets the editor open even for the F2 column.
    /// </summary>
    public void ShowCellEditor(TreeListColumn column)
    {
      this.FocusedColumn = column;
      f2WasPressed = true;
      this.ShowEditor();
    }

    /// <summary>
    /// Only the F2 column is affected: its editor is cancelled unless the flag is set, and the flag
    /// is cleared either way so each F2 opens the editor just once.
    /// </summary>
    private void XTreeList_ShowingEditor(object sender, CancelEventArgs e)
    {
      if (f2EditFieldName != "" && this.FocusedColumn == this.Columns[f2EditFieldName])
      {
        e.Cancel = !f2WasPressed;
        f2WasPressed = false;
      }
    }

    private void XTreeList_KeyDown(object sender, KeyEventArgs e)
    {
      if (f2EditFieldName != "")
      {
        // Any other key clears the flag, so a double-click or typing after F2 cannot open the F2
        // column.
        f2WasPressed = (this.State == TreeListState.None && e.KeyData == Keys.F2);
        if (f2WasPressed)
        {
          this.FocusedColumn = this.Columns[f2EditFieldName];
        }
      }

      // Ctrl+A adds the root-level node collection to the selection; nodes already selected stay
      // selected.
      if (this.OptionsSelection.MultiSelect && e.KeyData == (Keys.A | Keys.Control))
      {
        foreach (TreeListNode node in this.Nodes) this.Selection.Add(node);
      }

      // Return, Right and Left are handled only while the tree is idle, not while an editor is
      // open.
      if (this.State == TreeListState.None)
      {
        switch (e.KeyData)
        {
          case Keys.Return:
            // Return tries a lookup pick without checking LookupMode; with no popup or lookup form
            // around, SelectLookupNode only raises LookupNodeSelecting.
            if (this.FocusedNode != null && this.Selection.Count > 0) SelectLookupNode(this.FocusedNode);
            break;
          case Keys.Right:
            if (this.FocusedNode != null) this.FocusedNode.Expanded = true;
            break;
          case Keys.Left:
            if (this.FocusedNode != null) this.FocusedNode.Expanded = false;
            break;
        }
      }

    }
    #endregion

    #region LOOKUP_MODE

    /// <summary>
    /// The lazy properties below call initializeLookup before returning, so the form search happens
    /// on first use rather than in the constructor.
    /// </summary>
    private ILookupForm lookupForm
    {
      get { initializeLookup(); return _lookupForm; }
    }

    private ILookupEditor lookupEditor
    {
      get { initializeLookup(); return _lookupEditor; }
    }

    /// <summary>
    /// Searched once and cached, so a control later moved to a different form keeps the first
    /// result.
    /// </summary>
    private void initializeLookup()
    {
      if (initializedLookup) return; //Performance

      Form form = FindForm();
      // Walks up from the containing form through ParentForm until it meets a popup form or a
      // lookup form, or runs out of parents.
      while ((form != null) && (!isPopup(form)) && (!isLookup(form)))
      {
        form = form.ParentForm;
      }

      // A popup form wins over a lookup form; only one of the two pairs of fields is ever filled.
      if (isPopup(form))
      {
        _popupForm = (PopupBaseForm)form;
        _ownerEdit = _popupForm.OwnerEdit;
      }
      else if (isLookup(form))
      {
        _lookupForm = (ILookupForm)form;
        _lookupEditor = _lookupForm.LookupEditor;
      }

      initializedLookup = true;
    }

    private static bool isPopup(Form form)
    {
      return (form != null) && (form is PopupBaseForm);
    }

    private static bool isLookup(Form form)
    {
      return (form != null) && (form is ILookupForm);
    }

    [Category("AddedExtensions")]
    [DefaultValue("ID")]
    public string LookupValueMember
    {
      get { return lookupValueMember; }
      set 
      {
        if (lookupValueMember == value) return;
        lookupValueMember = value;
      }
    }


    [Category("AddedExtensions")]
    [DefaultValue(false)]
    public bool LookupMode
    {
      get { return lookupMode; }
      set 
      {
        if (lookupMode == value) return;
        lookupMode = value;
      }
    }

    private PopupBaseForm popupForm
    {
      get { initializeLookup(); return _popupForm; }
    }

    private PopupBaseEdit ownerEdit
    {
      get { initializeLookup(); return _ownerEdit; }
    }


    /// <summary>
    /// Raises the cancellable LookupNodeSelecting first; if nobody cancels, the value from
    /// LookupValueMember goes to the popup's owner editor, or else to the lookup form's editor, and
    /// LookupNodeSelected follows. A null node does nothing.
    /// </summary>
    public void SelectLookupNode(TreeListNode node)
    {
      if (node != null)
      {
        XTreeNodeCancelEventArgs e = new XTreeNodeCancelEventArgs(node);
        OnLookupNodeSelecting(node, e);

        if (!e.Cancel)
        {
          if (ownerEdit != null)
          {
            ownerEdit.EditValue = node[LookupValueMember];
            // The popup closes only after its owner's value is set.
            ownerEdit.ClosePopup();
            OnLookupNodeSelected(node);
          }
          else if (lookupEditor != null)
          {
            // The editor gets the whole data record before the value itself.
            lookupEditor.EditItem = GetDataRecordByNode(node);
            lookupEditor.EditValue = node[LookupValueMember];
            OnLookupNodeSelected(node);
          }
        }
      }
    }


    /// <summary>
    /// Delegate for LookupNodeSelected, which passes the node directly rather than an args object.
    /// </summary>
    public delegate void XTreeNodeEventHandler(object sender, TreeListNode node);
    public event XTreeNodeCancelEventHandler LookupNodeSelecting;
    protected void OnLookupNodeSelecting(TreeListNode node, XTreeNodeCancelEventArgs e)
    {
      if (LookupNodeSelecting != null) LookupNodeSelecting(this, e);
    }

    public event XTreeNodeEventHandler LookupNodeSelected;
    protected void OnLookupNodeSelected(TreeListNode node)
    {
      if (LookupNodeSelected != null) LookupNodeSelected(this, node);
    }

    #endregion

    #region OCE

    private void XTreeList_Paint(object sender, PaintEventArgs e)
    {
      // Every repaint moves the focused column back to the first column.
      this.FocusedColumn = this.Columns[0];
    }
    #endregion
    
    
    
    /// <summary>
    /// Captures the current view state; disposing the returned object restores it, so the usual
    /// form is a using block around a reload of the data.
    /// </summary>
    public TreeListViewState AutoRestoreState()
    {
      return TreeListViewState.Create(this);
    }

    /// <summary>
    /// Remembers expanded, collapsed and selected nodes and the focused node by key field value,
    /// plus the focused row's offset from the top, so they can be found again after nodes are
    /// recreated.
    /// </summary>
    public class TreeListViewState : IDisposable
    {
      private bool disposed = false;
      private ArrayList expanded;
      private ArrayList contracted;
      private ArrayList selected;
      private object focused;
      private int topIndex;
      private TreeList treeList;

      /// <summary>
      /// A finalizer pass calls Dispose(false), which never restores state; only an explicit
      /// Dispose does.
      /// </summary>
      ~TreeListViewState()
      {
        Dispose(false);
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      protected virtual void Dispose(bool disposing)
      {
        // The disposed flag makes restoring happen at most once, even if Dispose is called again.
        if (!this.disposed)
        {
          if (disposing == true)
          {
            this.LoadState();
          }

        }
        this.disposed = true;
      }

      /// <summary>
      /// Collects the key values of every expanded node that has children as the node iterator
      /// visits them.
      /// </summary>
      private class OperationSaveExpanded : TreeListOperation
      {
        private readonly ArrayList al = new ArrayList();
        public override void Execute(TreeListNode node)
        {
          if (node.HasChildren && node.Expanded)
          {
            al.Add(node.GetValue(node.TreeList.KeyFieldName));
          }
        }
        public ArrayList Nodes
        {
          get
          {
            return this.al;
          }
        }
      }
      /// <summary>
      /// Same walk as OperationSaveExpanded, for collapsed nodes that have children.
      /// </summary>
      private class OperationSaveContracted : TreeListOperation
      {
        private readonly ArrayList al = new ArrayList();
        public override void Execute(TreeListNode node)
        {
          if (node.HasChildren && !node.Expanded)
          {
            al.Add(node.GetValue(node.TreeList.KeyFieldName));
          }
        }
        public ArrayList Nodes
        {
          get
          {
            return this.al;
          }
        }
      }
      public ArrayList Expanded
      {
        get { return expanded; }
        set { expanded = value; }
      }
      public ArrayList Contracted
      {
        get { return contracted; }
        set { contracted = value; }
      }

      public ArrayList Selected
      {
        get { return selected; }
        set { selected = value; }
      }
      public object Focused
      {
        get { return focused; }
        set { focused = value; }
      }
      public int TopIndex
      {
        get { return topIndex; }
        set { topIndex = value; }
      }
      /// <summary>
      /// Private: instances come from Create, and state is captured at construction time.
      /// </summary>
      private TreeListViewState(TreeList treeList)
      {
        this.treeList = treeList;
        this.expanded = new ArrayList();
        this.selected = new ArrayList();
        this.contracted = new ArrayList();
        SaveState();
      }
      public static TreeListViewState Create(TreeList treeList)
      {
        return new TreeListViewState(treeList);
      }

      /// <summary>
      /// Empties all saved lists and resets focus and offset; also called when the TreeList is
      /// replaced.
      /// </summary>
      public void Clear()
      {
        this.expanded.Clear();
        this.selected.Clear();
        this.contracted.Clear();
        this.focused = null;
        this.topIndex = 0;
      }
      private ArrayList GetExpanded()
      {
        OperationSaveExpanded op = new OperationSaveExpanded();
        this.TreeList.NodesIterator.DoOperation(op);
        return op.Nodes;
      }
      private ArrayList GetSelected()
      {
        ArrayList ar = new ArrayList();
        foreach (TreeListNode node in this.TreeList.Selection)
        {
          ar.Add(node.GetValue(this.TreeList.KeyFieldName));
        }
        return ar;
      }
      private ArrayList GetContracted()
      {
        OperationSaveContracted op = new OperationSaveContracted();
        this.TreeList.NodesIterator.DoOperation(op);
        return op.Nodes;
      }
      /// <summary>
      /// Looks each saved key up again and lists only the nodes whose state differs; then, if there
      /// is any work, applies it inside one BeginUpdate/EndUpdate pair so the tree redraws once.
      /// </summary>
      private void LoadState()
      {
        List<TreeListNode> expNodes = new List<TreeListNode>();
        List<TreeListNode> cntNodes = new List<TreeListNode>();
        List<TreeListNode> selNodes = new List<TreeListNode>();

        foreach (object key in expanded)
        {
          TreeListNode node = this.TreeList.FindNodeByKeyID(key);
          if (node != null && !node.Expanded)
            expNodes.Add(node);
        }

        foreach (object key in contracted)
        {
          TreeListNode node = this.TreeList.FindNodeByKeyID(key);
          if (node != null && node.Expanded)
            cntNodes.Add(node);
        }
                
        foreach (object key in selected)
        {
          TreeListNode node =  this.TreeList.FindNodeByKeyID(key);
          // Restoring only adds nodes to the selection; nodes selected since saving stay selected.
          if (node != null && !this.TreeList.Selection.Contains(node))
            selNodes.Add(node);
        }

        // Focus counts as different when the current focused node is not the node found for the
        // saved key, or when nothing is focused but a key was saved.
        bool focus_is_diff = false;
        if (this.TreeList.FocusedNode != null)
        {
          if (!this.TreeList.FocusedNode.Equals(this.TreeList.FindNodeByKeyID(this.focused)))
            focus_is_diff = true;
        }
        else if (this.focused != null)
        {
          focus_is_diff = true;
          // A saved key of long 0 with nothing focused counts as unchanged.
          if (this.focused is long && (long)this.focused == 0)
          { 
            focus_is_diff = false;
          }
        }

        

        if ((expNodes.Count > 0) || (contracted.Count > 0) || (selected.Count > 0) || focus_is_diff)
        {
          this.TreeList.BeginUpdate();
          try
          {
            foreach (TreeListNode node in expNodes)
            {
              node.Expanded = true;
            }

            foreach (TreeListNode node in cntNodes)
            {
              node.Expanded = false;
            }

            foreach (TreeListNode node in selNodes)
            {
              this.TreeList.Selection.Add(node);
            }

            if (this.TreeList.FocusedNode != this.TreeList.FindNodeByKeyID(this.focused))
            {
              this.TreeList.FocusedNode = this.TreeList.FindNodeByKeyID(this.focused);
            }
          }
          finally
          {
            // EndUpdate sits in finally so the tree is released from update mode even if a step
            // throws.
            this.TreeList.EndUpdate();
          }
        }
        // Runs in every case, keeping the focused row the same distance from the top. Example:
        // saved at visible index 12 with top row 8 gives topIndex 4; if the node is now at index
        // 15, the top row becomes 11.
        this.TreeList.TopVisibleNodeIndex = this.TreeList.GetVisibleIndexByNode(this.TreeList.FocusedNode) - topIndex;
      }
      /// <summary>
      /// Saves only when a node is focused; without one every list is emptied and restoring has
      /// nothing to bring back.
      /// </summary>
      private void SaveState()
      {
        if (this.TreeList.FocusedNode != null)
        {
          this.expanded = GetExpanded();
          this.selected = GetSelected();
          this.contracted = GetContracted();
          this.focused = this.TreeList.FocusedNode[this.TreeList.KeyFieldName];
          // Stored as an offset from the top visible row rather than an absolute index, so it
          // holds after rows shift.
          this.topIndex = this.TreeList.GetVisibleIndexByNode(this.TreeList.FocusedNode) - this.TreeList.TopVisibleNodeIndex;
        }
        else
        {
          Clear();
        }
      }

      /// <summary>
      /// Replacing the tree discards all saved state.
      /// </summary>
      public TreeList TreeList
      {
        get { return this.treeList; }
        set
        {
          this.treeList = value;
          Clear();
        }
      }
    }
  }

  /// <summary>
  /// Test subclass that turns MouseDownHit into SelectNodeEvent and EditNode and sets the same
  /// focus-cell options as the base constructor.
  /// </summary>
  public class XTreeListTestComponent : XTreeList
  {
    private System.ComponentModel.Container components = null;

    public XTreeListTestComponent()
    {
      InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region COMPONENT_DESIGNER_GENERATED_CODE
    private void InitializeComponent()
    {
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      // 
      // XTreeListTestComponent
      //
      this.Name = "XTreeListTestComponent";
      this.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
    }
    #endregion

    private bool inLookupMode = false;

    [Category("_Xtensions"), DefaultValue(false)]
    public bool InLookupMode
    {
      get { return inLookupMode; }
      set { inLookupMode = value; }
    }

    public class NodeActionEventArgs : EventArgs
    {
      public TreeListNode Node;
      public NodeActionEventArgs(TreeListNode node)
      {
        Node = node;
      }
    }
    public delegate void NodeActionHandler(object sender, NodeActionEventArgs ea);

    [Category("_Xtensions")]
    public event NodeActionHandler EditNode;
    private void onEditNode(TreeListNode node)
    {
      // Not raised for a null node, so clicks on empty space produce no event.
      if (EditNode != null && node != null) EditNode(this, new NodeActionEventArgs(node));
    }

    [Category("_Xtensions")]
    public event NodeActionHandler SelectNodeEvent;
    private void onSelectNode(TreeListNode node)
    {
      if (SelectNodeEvent != null && node != null) SelectNodeEvent(this, new NodeActionEventArgs(node));
    }


    /// <summary>
    /// A single left click selects; a double left click selects when InLookupMode is set and edits
    /// otherwise. The base MouseDownHit event is raised afterwards in every case.
    /// </summary>
    protected override void OnMouseDownHit(XTreeMouseEventArgs e)
    {
      if (e.Button == System.Windows.Forms.MouseButtons.Left)
      {
        if (e.Clicks == 1)
        {
          onSelectNode(e.Node);
        }
        else if (e.Clicks == 2)
        {
          if (InLookupMode) onSelectNode(e.Node); else onEditNode(e.Node);
        }
      }

      base.OnMouseDownHit(e);
    }


  }
}
