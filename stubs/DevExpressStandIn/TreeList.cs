// Stand-in for the commercial control library (not served), written for running this project here.
// A self-drawn tree list on a plain WinForms Control: shows the rows of its data source as nodes
// (parents found through KeyFieldName and the ParentID field), with columns, sorting, selection, a focused
// node kept in step with the binding position, check boxes, state images and an in-place text editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control, ISupportInitialize
    {
        const int HeaderHeight = 20, RowHeight = 18, Indent = 16;

        object dataSource;
        string dataMember = "", keyFieldName = "ID";
        /// <summary>
        /// DevExpress has a settable ParentFieldName property whose default is "ParentID"; this
        /// stub fixes the parent field to that name.
        /// </summary>
        const string parentFieldName = "ParentID";
        IList list;
        IBindingList[] watched = new IBindingList[0];
        PropertyDescriptorCollection props;
        Dictionary<object, TreeListNode> nodeByRecord = new Dictionary<object, TreeListNode>(RefComparer.Instance);
        TreeListNode focusedNode;
        TreeListColumn focusedColumn, dragColumn;
        TextEdit editor;
        int initCount, updateCount, sortCount, topIndex;
        readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right, Visible = false };

        public TreeList()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            Columns = new TreeListColumnCollection(this);
            Selection = new TreeListMultiSelection(this);
            NodesIterator = new TreeListNodesIterator(this);
            scrollBar.ValueChanged += (s, e) => TopVisibleNodeIndex = scrollBar.Value;
            Controls.Add(scrollBar);
        }

        #region data

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; bind(); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value ?? ""; bind(); }
        }

        public string KeyFieldName
        {
            get { return keyFieldName; }
            set { keyFieldName = value ?? ""; LoadNodes(); }
        }

        void bind()
        {
            foreach (IBindingList b in watched) b.ListChanged -= listChanged;
            list = resolveList();
            props = list == null ? null : ListBindingHelper.GetListItemProperties(list);
            watched = new[] { dataSource, list }.OfType<IBindingList>().Distinct().ToArray();
            foreach (IBindingList b in watched) b.ListChanged += listChanged;
            if (initCount == 0 && Columns.Count == 0 && props != null) PopulateColumns();
            LoadNodes();
        }

        // a data member that does not resolve yet (the source is still a type) binds no list until it does
        IList resolveList()
        {
            try { return dataSource == null ? null : ListBindingHelper.GetList(dataSource, dataMember) as IList; }
            catch (ArgumentException) { return null; }
        }

        void listChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.Reset && sender == dataSource && list != resolveList()) bind();
            else
            {
                if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.Reset)
                    props = list == null ? null : ListBindingHelper.GetListItemProperties(list);
                LoadNodes();
            }
        }

        /// <summary>
        /// Rebuilds the nodes from the list, keeping the node object (and its expanded, checked and
        /// selected state) of every record still present. Put off while initialising; while sorting is held
        /// the nodes keep the list's order and a focus that is gone moves to the first node only at EndSort.
        /// </summary>
        internal void LoadNodes()
        {
            if (initCount > 0) return;
            var old = nodeByRecord;
            nodeByRecord = new Dictionary<object, TreeListNode>(RefComparer.Instance);
            var all = new List<TreeListNode>();
            for (int i = 0; list != null && i < list.Count; i++)
            {
                object record = list[i];
                if (record == null || nodeByRecord.ContainsKey(record)) continue;
                TreeListNode node;
                if (!old.TryGetValue(record, out node)) node = new TreeListNode(this) { Record = record };
                node.Id = i;
                node.ParentNode = null;
                node.Nodes.List.Clear();
                nodeByRecord[record] = node;
                all.Add(node);
            }

            var roots = new List<TreeListNode>();
            PropertyDescriptor key = prop(keyFieldName), parent = prop(parentFieldName);
            var byKey = new Dictionary<object, TreeListNode>();
            if (key != null && parent != null)
                foreach (TreeListNode n in all)
                {
                    object k = key.GetValue(n.Record);
                    if (k != null && k != DBNull.Value && !byKey.ContainsKey(k)) byKey[k] = n;
                }
            foreach (TreeListNode n in all)
            {
                TreeListNode p = null;
                object pv = parent?.GetValue(n.Record);
                if (pv != null && byKey.TryGetValue(pv, out p) && p != n) { n.ParentNode = p; p.Nodes.List.Add(n); }
                else roots.Add(n);
            }
            Nodes.List.Clear();
            Nodes.List.AddRange(roots);
            var by = Columns.Where(c => c.SortOrder != SortOrder.None).ToList();
            if (by.Count > 0 && sortCount == 0) sort(Nodes.List, by);

            Selection.RemoveAll(n => !nodeByRecord.ContainsValue(n));
            TreeListNode focus = focusedNode != null && nodeByRecord.ContainsValue(focusedNode) ? focusedNode : sortCount > 0 ? null : Nodes.List.FirstOrDefault();
            if (focus != focusedNode) FocusedNode = focus;
            OnLayoutChanged();
        }

        static void sort(List<TreeListNode> nodes, List<TreeListColumn> by)
        {
            var ordered = nodes.OrderBy(n => n, Comparer<TreeListNode>.Create((a, b) =>
            {
                foreach (TreeListColumn c in by)
                {
                    int r = compare(a[c], b[c]);
                    if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
                }
                return 0;
            })).ToList();
            nodes.Clear();
            nodes.AddRange(ordered);
            foreach (TreeListNode n in nodes) sort(n.Nodes.List, by);
        }

        static int compare(object a, object b)
        {
            bool na = a == null || a == DBNull.Value, nb = b == null || b == DBNull.Value;
            if (na || nb) return na == nb ? 0 : na ? -1 : 1;
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        PropertyDescriptor prop(string name) { return props == null || string.IsNullOrEmpty(name) ? null : props.Find(name, true); }

        PropertyDescriptor prop(object columnId)
        {
            if (columnId is TreeListColumn c) return prop(c.FieldName);
            return prop(columnId as string);
        }

        internal object GetNodeValue(TreeListNode node, object columnId)
        {
            return prop(columnId)?.GetValue(node.Record);
        }

        /// <summary>Writes the value into the record and ends the record's edit, so the list sees it at once.</summary>
        internal void SetNodeValue(TreeListNode node, object columnId, object value)
        {
            PropertyDescriptor p = prop(columnId);
            if (p == null) return;
            p.SetValue(node.Record, value);
            (node.Record as IEditableObject)?.EndEdit();
        }

        public object GetDataRecordByNode(TreeListNode node) { return node?.Record; }

        /// <summary>One visible column per field, except the key and parent fields; nothing happens while unbound.</summary>
        public void PopulateColumns()
        {
            if (props == null) return;
            Columns.Clear();
            foreach (PropertyDescriptor p in props)
            {
                if (p.Name == keyFieldName || p.Name == parentFieldName) continue;
                var c = new TreeListColumn { FieldName = p.Name, Caption = p.DisplayName, Name = "col" + p.Name };
                Columns.Add(c);
                c.Visible = true;
            }
        }

        #endregion

        #region nodes, columns, focus, selection

        public TreeListNodes Nodes { get; } = new TreeListNodes();
        public TreeListColumnCollection Columns { get; }
        public TreeListMultiSelection Selection { get; }
        public TreeListNodesIterator NodesIterator { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public TreeListEditorHelper EditorHelper { get; } = new TreeListEditorHelper();
        public TreeListAppearanceCollection Appearance { get; } = new TreeListAppearanceCollection();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
        /// <summary>An ImageList whose images GetStateImage picks by index.</summary>
        public object StateImageList { get; set; }
        public TreeListState State { get { return editor != null ? TreeListState.Editing : TreeListState.None; } }

        public List<TreeListColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList(); }
        }

        internal void MoveColumn(TreeListColumn column, int index)
        {
            var visible = VisibleColumns;
            visible.Remove(column);
            if (index >= 0) visible.Insert(Math.Min(index, visible.Count), column);
            else column.SetVisibleIndex(-1);
            for (int i = 0; i < visible.Count; i++) visible[i].SetVisibleIndex(i);
        }

        public event ColumnChangedEventHandler ColumnChanged;
        internal void OnColumnChanged(TreeListColumn column)
        {
            ColumnChanged?.Invoke(this, new ColumnChangedEventArgs());
            Invalidate();
        }

        /// <summary>Focusing a node moves the binding position of the data source to its record.</summary>
        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (value == focusedNode) return;
                CloseEditor();
                focusedNode = value;
                if (!OptionsSelection.MultiSelect || Selection.Count == 0) Selection.Set(value);
                if (value != null) makeVisible(value);
                if (value != null && dataSource != null && BindingContext != null)
                {
                    var cm = BindingContext[dataSource, dataMember] as CurrencyManager;
                    if (cm != null && cm.List == list && cm.Position != value.Id) cm.Position = value.Id;
                }
                FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(value));
                Invalidate();
            }
        }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;

        public TreeListColumn FocusedColumn
        {
            get { return focusedColumn; }
            set { if (focusedColumn != value) { CloseEditor(); focusedColumn = value; Invalidate(); } }
        }

        List<TreeListNode> visibleNodes()
        {
            var result = new List<TreeListNode>();
            addVisible(Nodes, result);
            return result;
        }

        static void addVisible(TreeListNodes nodes, List<TreeListNode> result)
        {
            foreach (TreeListNode n in nodes)
            {
                result.Add(n);
                if (n.Expanded) addVisible(n.Nodes, result);
            }
        }

        public int VisibleNodesCount { get { return visibleNodes().Count; } }

        public TreeListNode GetNodeByVisibleIndex(int index)
        {
            var v = visibleNodes();
            return index >= 0 && index < v.Count ? v[index] : null;
        }

        public int GetVisibleIndexByNode(TreeListNode node) { return node == null ? -1 : visibleNodes().IndexOf(node); }

        public int TopVisibleNodeIndex
        {
            get { return topIndex; }
            set
            {
                int max = Math.Max(0, VisibleNodesCount - pageRows());
                int v = Math.Max(0, Math.Min(value, max));
                if (v == topIndex) return;
                topIndex = v;
                if (scrollBar.Visible && scrollBar.Value != v) scrollBar.Value = v;
                Invalidate();
            }
        }

        int pageRows() { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); }

        void makeVisible(TreeListNode node)
        {
            for (TreeListNode p = node.ParentNode; p != null; p = p.ParentNode) p.Expanded = true;
            int i = GetVisibleIndexByNode(node);
            if (i < topIndex) TopVisibleNodeIndex = i;
            else if (i >= topIndex + pageRows()) TopVisibleNodeIndex = i - pageRows() + 1;
        }

        internal void OnLayoutChanged()
        {
            if (updateCount > 0) return;
            int count = VisibleNodesCount, page = pageRows();
            scrollBar.Visible = count > page;
            scrollBar.Maximum = Math.Max(0, count - 1);
            scrollBar.LargeChange = page;
            TopVisibleNodeIndex = topIndex;
            Invalidate();
        }

        TreeListNode find(Func<TreeListNode, bool> match)
        {
            return nodeByRecord.Values.Where(match).OrderBy(n => n.Id).FirstOrDefault();
        }

        public TreeListNode FindNodeByID(int nodeID) { return find(n => n.Id == nodeID); }
        public TreeListNode FindNodeByKeyID(object keyID) { return FindNodeByFieldValue(keyFieldName, keyID); }
        public TreeListNode FindNodeByFieldValue(string fieldName, object value) { return find(n => Equals(n[fieldName], value)); }

        public TreeListNode MoveLast()
        {
            var v = visibleNodes();
            if (v.Count > 0) FocusedNode = v[v.Count - 1];
            return FocusedNode;
        }

        public void BeginSort() { sortCount++; }
        public void EndSort() { if (sortCount > 0 && --sortCount == 0) LoadNodes(); }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (updateCount > 0 && --updateCount == 0) OnLayoutChanged(); }
        public void BeginInit() { initCount++; }
        public void EndInit() { if (initCount > 0 && --initCount == 0) bind(); }
        public void InvalidateNodes() { Invalidate(); }

        #endregion

        #region editing

        public event CancelEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanging;

        /// <summary>Opens a text editor over the focused cell, unless the tree, the column or ShowingEditor forbids it.</summary>
        public void ShowEditor()
        {
            TreeListNode node = focusedNode;
            TreeListColumn column = focusedColumn;
            if (editor != null || node == null || column == null || !OptionsBehavior.Editable || !column.OptionsColumn.AllowEdit) return;
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            if (e.Cancel) return;
            Rectangle bounds = cellBounds(node, column);
            if (bounds.IsEmpty) return;
            // This stub always opens a plain TextEdit, whereas DevExpress uses the repository
            // editor assigned to the column when one is set.
            editor = new TextEdit { Bounds = bounds, EditValue = node[column] };
            editor.EditValueChanged += (s, a) => CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(node, column, editor.EditValue));
            editor.KeyDown += (s, a) =>
            {
                if (a.KeyCode == Keys.Enter) { CloseEditor(); Focus(); }
                else if (a.KeyCode == Keys.Escape) { hideEditor(); Focus(); }
            };
            EditorHelper.ActiveEditor = editor;
            Controls.Add(editor);
            editor.Focus();
        }

        /// <summary>Closes the editor and writes its value to the focused cell.</summary>
        public void CloseEditor()
        {
            if (editor == null) return;
            object value = editor.EditValue;
            TreeListNode node = focusedNode;
            TreeListColumn column = focusedColumn;
            hideEditor();
            if (node != null && column != null && !Equals(Convert.ToString(node[column]), Convert.ToString(value))) node[column] = value;
        }

        void hideEditor()
        {
            TextEdit e = editor;
            editor = null;
            EditorHelper.ActiveEditor = null;
            Controls.Remove(e);
            e.Dispose();
        }

        public void EndCurrentEdit()
        {
            CloseEditor();
            (focusedNode?.Record as IEditableObject)?.EndEdit();
        }

        #endregion

        #region layout, drawing, hit test

        public event CalcNodeHeightEventHandler CalcNodeHeight;
        public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
        public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
        public event GetStateImageEventHandler GetStateImage;
        public event NodeEventHandler AfterCheckNode;

        int nodeHeight(TreeListNode node)
        {
            var e = new CalcNodeHeightEventArgs(node, RowHeight);
            CalcNodeHeight?.Invoke(this, e);
            return Math.Max(1, e.NodeHeight);
        }

        ImageList stateImages { get { return StateImageList as ImageList; } }

        /// <summary>Left of the cells: indent, expand button, check box, state image.</summary>
        void nodeParts(TreeListNode node, out int button, out int check, out int image, out int cells)
        {
            int x = node.Level * Indent;
            button = OptionsView.ShowRoot || node.Level > 0 ? x : -1;
            if (button >= 0) x += Indent;
            check = OptionsView.ShowCheckBoxes ? x : -1;
            if (check >= 0) x += Indent;
            image = stateImages != null ? x : -1;
            if (image >= 0) x += stateImages.ImageSize.Width + 2;
            cells = x;
        }

        List<KeyValuePair<TreeListColumn, int>> columnWidths()
        {
            var cols = VisibleColumns;
            var widths = cols.Select(c => c.Width).ToList();
            int total = widths.Sum(), room = ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0) - Indent;
            if (OptionsView.AutoWidth && total > 0 && room > 0)
                widths = widths.Select(w => Math.Max(1, w * room / total)).ToList();
            return cols.Select((c, i) => new KeyValuePair<TreeListColumn, int>(c, widths[i])).ToList();
        }

        /// <summary>Rows on screen from TopVisibleNodeIndex down, with their bounds.</summary>
        IEnumerable<KeyValuePair<TreeListNode, Rectangle>> rows()
        {
            var v = visibleNodes();
            int y = HeaderHeight;
            for (int i = topIndex; i < v.Count && y < ClientSize.Height; i++)
            {
                int h = nodeHeight(v[i]);
                yield return new KeyValuePair<TreeListNode, Rectangle>(v[i], new Rectangle(0, y, ClientSize.Width, h));
                y += h;
            }
        }

        Rectangle cellBounds(TreeListNode node, TreeListColumn column)
        {
            foreach (var row in rows())
                if (row.Key == node)
                {
                    nodeParts(node, out int b, out int c, out int img, out int x);
                    foreach (var cw in columnWidths())
                    {
                        if (cw.Key == column) return new Rectangle(x, row.Value.Y, cw.Value, row.Value.Height);
                        x += cw.Value;
                    }
                }
            return Rectangle.Empty;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            var widths = columnWidths();
            int x = Indent;
            foreach (var cw in widths)
            {
                var bounds = new Rectangle(x, 0, cw.Value, HeaderHeight);
                var a = new CustomDrawColumnHeaderEventArgs(cw.Key, g, new AppearanceObject { Font = Font });
                CustomDrawColumnHeader?.Invoke(this, a);
                ControlPaint.DrawButton(g, bounds, ButtonState.Normal);
                TextRenderer.DrawText(g, a.Caption, a.Appearance.Font, bounds, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                x += cw.Value;
            }

            foreach (var row in rows())
            {
                TreeListNode node = row.Key;
                Rectangle r = row.Value;
                bool selected = Selection.Contains(node);
                if (selected) g.FillRectangle(SystemBrushes.Highlight, r);
                nodeParts(node, out int button, out int check, out int image, out int cellX);
                if (button >= 0 && node.HasChildren)
                {
                    var b = new Rectangle(button + 4, r.Y + (r.Height - 9) / 2, 9, 9);
                    g.DrawRectangle(SystemPens.ControlDark, b);
                    g.DrawLine(SystemPens.ControlText, b.X + 2, b.Y + 4, b.Right - 2, b.Y + 4);
                    if (!node.Expanded) g.DrawLine(SystemPens.ControlText, b.X + 4, b.Y + 2, b.X + 4, b.Bottom - 2);
                }
                if (check >= 0)
                    ControlPaint.DrawCheckBox(g, new Rectangle(check + 1, r.Y + (r.Height - 13) / 2, 13, 13), node.Checked ? ButtonState.Checked : ButtonState.Normal);
                if (image >= 0)
                {
                    var a = new GetStateImageEventArgs(node);
                    GetStateImage?.Invoke(this, a);
                    if (a.NodeImageIndex >= 0 && a.NodeImageIndex < stateImages.Images.Count)
                        g.DrawImage(stateImages.Images[a.NodeImageIndex], image, r.Y + (r.Height - stateImages.ImageSize.Height) / 2);
                }
                foreach (var cw in widths)
                {
                    var bounds = new Rectangle(cellX, r.Y, cw.Value, r.Height);
                    var a = new CustomDrawNodeCellEventArgs(node, cw.Key, node[cw.Key], g, bounds, new AppearanceObject { Font = Font });
                    CustomDrawNodeCell?.Invoke(this, a);
                    if (!a.Handled)
                        TextRenderer.DrawText(g, a.CellText, a.Appearance.Font, bounds, selected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    cellX += cw.Value;
                }
                if (node == focusedNode && OptionsView.FocusRectStyle != DrawFocusRectStyle.None && Focused)
                    ControlPaint.DrawFocusRectangle(g, r);
            }
        }

        public TreeListHitInfo CalcHitInfo(Point pt)
        {
            if (pt.Y < HeaderHeight)
                return new TreeListHitInfo(HitInfoType.Column, null, columnAt(pt.X, Indent));
            foreach (var row in rows())
            {
                if (!row.Value.Contains(pt)) continue;
                TreeListNode node = row.Key;
                nodeParts(node, out int button, out int check, out int image, out int cellX);
                if (button >= 0 && pt.X >= button && pt.X < button + Indent) return new TreeListHitInfo(node.HasChildren ? HitInfoType.Button : HitInfoType.None, node, null);
                if (check >= 0 && pt.X >= check && pt.X < check + Indent) return new TreeListHitInfo(HitInfoType.NodeCheckBox, node, null);
                if (image >= 0 && pt.X >= image && pt.X < cellX) return new TreeListHitInfo(HitInfoType.StateImage, node, null);
                TreeListColumn column = columnAt(pt.X, cellX);
                return new TreeListHitInfo(column != null ? HitInfoType.Cell : HitInfoType.None, node, column);
            }
            return new TreeListHitInfo(HitInfoType.Empty, null, null);
        }

        TreeListColumn columnAt(int x, int start)
        {
            foreach (var cw in columnWidths())
            {
                if (x >= start && x < start + cw.Value) return cw.Key;
                start += cw.Value;
            }
            return null;
        }

        #endregion

        #region mouse and keys

        /// <summary>
        /// Left click focuses and selects the node (Ctrl adds or removes it with MultiSelect); a click
        /// on the focused cell opens the editor. Right click keeps a selection that holds the node.
        /// A header dragged onto another header moves the column there.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused) Focus();
            TreeListHitInfo hit = CalcHitInfo(e.Location);
            TreeListNode node = hit.Node;
            // A left click on a header here only starts a column drag; in DevExpress it also sorts
            // by that column.
            if (hit.HitInfoType == HitInfoType.Column && e.Button == MouseButtons.Left) dragColumn = hit.Column;
            else if (node != null && e.Button == MouseButtons.Left && hit.HitInfoType == HitInfoType.Button) node.Expanded = !node.Expanded;
            else if (node != null && e.Button == MouseButtons.Left && hit.HitInfoType == HitInfoType.NodeCheckBox) toggleCheck(node);
            else if (node != null && e.Clicks == 1)
            {
                bool wasFocused = node == focusedNode && hit.Column != null && hit.Column == focusedColumn;
                // Only Ctrl is handled here. Shift+click, which selects a range of nodes in
                // DevExpress, here selects just the clicked node.
                if (e.Button == MouseButtons.Left && OptionsSelection.MultiSelect && (ModifierKeys & Keys.Control) != 0)
                {
                    if (Selection.Contains(node)) Selection.Remove(node); else Selection.Add(node);
                }
                else if (e.Button == MouseButtons.Left || !Selection.Contains(node)) Selection.Set(node);
                FocusedNode = node;
                if (hit.Column != null && hit.Column.OptionsColumn.AllowFocus) FocusedColumn = hit.Column;
                if (wasFocused && e.Button == MouseButtons.Left) ShowEditor();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            TreeListColumn target = dragColumn == null ? null : CalcHitInfo(e.Location).Column;
            if (target != null && target != dragColumn && dragColumn.OptionsColumn.AllowMove) dragColumn.VisibleIndex = target.VisibleIndex;
            dragColumn = null;
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            TopVisibleNodeIndex -= e.Delta / 120 * 3;
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.Enter: return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>KeyDown handlers run first; then Up, Down, Home, End move the focus and F2 opens the editor.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || State != TreeListState.None) return;
            var v = visibleNodes();
            int i = v.IndexOf(focusedNode);
            switch (e.KeyCode)
            {
                case Keys.Up: if (i > 0) FocusedNode = v[i - 1]; break;
                case Keys.Down: if (i + 1 < v.Count) FocusedNode = v[i + 1]; break;
                case Keys.Home: if (v.Count > 0) FocusedNode = v[0]; break;
                case Keys.End: MoveLast(); break;
                case Keys.F2: ShowEditor(); break;
                case Keys.Space: if (OptionsView.ShowCheckBoxes && focusedNode != null) toggleCheck(focusedNode); break;
                // PageUp and PageDown, which move the focus by a page in DevExpress, do nothing in
                // this stub.
                default: return;
            }
            if (!OptionsSelection.MultiSelect || (e.Modifiers & Keys.Shift) == 0) Selection.Set(focusedNode);
            else Selection.Add(focusedNode);
        }

        void toggleCheck(TreeListNode node)
        {
            node.Checked = !node.Checked;
            AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            OnLayoutChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) foreach (IBindingList b in watched) b.ListChanged -= listChanged;
            base.Dispose(disposing);
        }

        #endregion

        sealed class RefComparer : IEqualityComparer<object>
        {
            public static readonly RefComparer Instance = new RefComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
