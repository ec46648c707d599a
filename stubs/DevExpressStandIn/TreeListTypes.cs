// Stand-in for the commercial control library (not served), written for running this project here.
// Columns, nodes, selection, options and event arguments of the tree list in TreeList.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
    }

    /// <summary>A column showing one field. VisibleIndex -1 hides it; changes raise the tree's ColumnChanged.</summary>
    public class TreeListColumn
    {
        string caption, fieldName = "";
        int width = 75, visibleIndex = -1;
        SortOrder sortOrder = SortOrder.None;

        internal TreeList TreeList { get; set; }
        public string Name { get; set; } = "";
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();

        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; changed(); } }
        public string Caption { get { return caption ?? fieldName; } set { caption = value; changed(); } }
        public int Width { get { return width; } set { width = Math.Max(1, value); changed(); } }

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; changed(); TreeList?.LoadNodes(); }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set
            {
                if (TreeList == null) visibleIndex = value;
                else TreeList.MoveColumn(this, value);
                changed();
            }
        }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set { if (value != Visible) VisibleIndex = value ? (TreeList?.VisibleColumns.Count ?? 0) : -1; }
        }

        internal void SetVisibleIndex(int index) { visibleIndex = index; }
        void changed() { TreeList?.OnColumnChanged(this); }
    }

    public class TreeListColumnCollection : IEnumerable<TreeListColumn>
    {
        readonly List<TreeListColumn> list = new List<TreeListColumn>();
        readonly TreeList treeList;
        internal TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public int Count { get { return list.Count; } }
        public TreeListColumn this[int index] { get { return index >= 0 && index < list.Count ? list[index] : null; } }
        public TreeListColumn this[string fieldName] { get { return list.Find(c => c.FieldName == fieldName); } }

        public void Add(TreeListColumn column)
        {
            column.TreeList = treeList;
            list.Add(column);
            treeList.OnColumnChanged(column);
        }

        public void AddRange(TreeListColumn[] columns) { foreach (TreeListColumn c in columns) Add(c); }

        public void Clear()
        {
            foreach (TreeListColumn c in list) c.TreeList = null;
            list.Clear();
            treeList.Invalidate();
        }

        public IEnumerator<TreeListColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>One record of the data source. Values are read and written through the record's properties.</summary>
    public class TreeListNode
    {
        CheckState checkState;
        bool expanded;

        internal TreeListNode(TreeList treeList) { TreeList = treeList; Nodes = new TreeListNodes(); }

        internal object Record;
        public TreeList TreeList { get; }
        /// <summary>The record's index in the bound list.</summary>
        public int Id { get; internal set; }
        public TreeListNodes Nodes { get; }
        public TreeListNode ParentNode { get; internal set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        internal int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        TreeListNodes owner { get { return ParentNode != null ? ParentNode.Nodes : TreeList.Nodes; } }
        public TreeListNode NextNode { get { int i = owner.IndexOf(this); return i >= 0 && i + 1 < owner.Count ? owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { int i = owner.IndexOf(this); return i > 0 ? owner[i - 1] : null; } }

        public bool Expanded
        {
            get { return expanded; }
            set { if (expanded == value) return; expanded = value; TreeList.OnLayoutChanged(); }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; TreeList.Invalidate(); }
        }

        public bool Checked
        {
            get { return checkState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        /// <summary>A column or a field name.</summary>
        public object this[object columnId]
        {
            get { return GetValue(columnId); }
            set { TreeList.SetNodeValue(this, columnId, value); }
        }

        public object GetValue(object columnId) { return TreeList.GetNodeValue(this, columnId); }
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        internal readonly List<TreeListNode> List = new List<TreeListNode>();
        public int Count { get { return List.Count; } }
        public TreeListNode this[int index] { get { return List[index]; } }
        internal int IndexOf(TreeListNode node) { return List.IndexOf(node); }
        public IEnumerator<TreeListNode> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }
}

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
    }
}

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Column, Cell, Button, NodeCheckBox, StateImage }
    public enum TreeListState { None, Editing }
    public enum DrawFocusRectStyle { None, RowFocus, CellFocus }

    public class TreeListHitInfo
    {
        internal TreeListHitInfo(HitInfoType type, TreeListNode node, TreeListColumn column) { HitInfoType = type; Node = node; Column = column; }
        public HitInfoType HitInfoType { get; }
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
    }

    /// <summary>The selected nodes, in the order they were selected.</summary>
    public class TreeListMultiSelection : ICollection
    {
        readonly List<TreeListNode> list = new List<TreeListNode>();
        readonly TreeList treeList;
        internal TreeListMultiSelection(TreeList treeList) { this.treeList = treeList; }

        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }
        public bool Contains(TreeListNode node) { return list.Contains(node); }

        /// <summary>Without MultiSelect the selection holds one node.</summary>
        public void Add(TreeListNode node)
        {
            if (node == null || list.Contains(node)) return;
            if (!treeList.OptionsSelection.MultiSelect) list.Clear();
            list.Add(node);
            treeList.Invalidate();
        }

        public void Add(IEnumerable nodes) { foreach (TreeListNode n in nodes) Add(n); }

        public void Clear() { list.Clear(); treeList.Invalidate(); }

        internal void Set(TreeListNode node) { list.Clear(); Add(node); }
        internal void Remove(TreeListNode node) { list.Remove(node); treeList.Invalidate(); }
        internal void RemoveAll(Predicate<TreeListNode> match) { list.RemoveAll(match); }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public object SyncRoot { get { return this; } }
        public bool IsSynchronized { get { return false; } }
    }

    public class TreeListOptionsBehavior
    {
        public bool AutoNodeHeight { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool ImmediateEditor { get; set; } = true;
        public bool SmartMouseHover { get; set; } = true;
    }

    /// <summary>Kept as set: the stand-in has no column or footer menus.</summary>
    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool ShowExpandCollapseItems { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool MultiSelect { get; set; }
    }

    public class TreeListOptionsView
    {
        public bool AutoWidth { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowCheckBoxes { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
    }

    /// <summary>Kept as set: the stand-in has no find panel.</summary>
    public class TreeListOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    public class TreeListAppearanceCollection
    {
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    }

    public class TreeListEditorHelper
    {
        internal TreeListEditorHelper() { }
        public BaseEdit ActiveEditor { get; internal set; }
    }

    public class TreeListNodesIterator
    {
        readonly TreeList treeList;
        internal TreeListNodesIterator(TreeList treeList) { this.treeList = treeList; }

        /// <summary>Runs the operation on every node, parents before their children.</summary>
        public void DoOperation(Nodes.Operations.TreeListOperation operation) { visit(treeList.Nodes, operation); }

        /// <summary>
        /// Every child list is walked with no check, so an operation cannot skip a branch or stop
        /// the walk early, unlike the library, whose TreeListOperation lets a subclass override
        /// NeedsVisitChildren and CanContinueIteration to do so.
        /// </summary>
        static void visit(TreeListNodes nodes, Nodes.Operations.TreeListOperation operation)
        {
            foreach (TreeListNode n in nodes)
            {
                operation.Execute(n);
                visit(n.Nodes, operation);
            }
        }
    }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class FocusedNodeChangedEventArgs : NodeEventArgs
    {
        public FocusedNodeChangedEventArgs(TreeListNode node) : base(node) { }
    }
    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CalcNodeHeightEventArgs : NodeEventArgs
    {
        public CalcNodeHeightEventArgs(TreeListNode node, int height) : base(node) { NodeHeight = height; }
        public int NodeHeight { get; set; }
    }
    public delegate void CalcNodeHeightEventHandler(object sender, CalcNodeHeightEventArgs e);

    public class GetStateImageEventArgs : NodeEventArgs
    {
        public GetStateImageEventArgs(TreeListNode node) : base(node) { }
        public int NodeImageIndex { get; set; } = -1;
    }
    public delegate void GetStateImageEventHandler(object sender, GetStateImageEventArgs e);

    public class ColumnChangedEventArgs : EventArgs { }
    public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CustomDrawColumnHeaderEventArgs : EventArgs
    {
        internal CustomDrawColumnHeaderEventArgs(TreeListColumn column, Graphics graphics, AppearanceObject appearance)
        { Column = column; Graphics = graphics; Appearance = appearance; Caption = column.Caption; }
        public TreeListColumn Column { get; }
        public string Caption { get; set; }
        public Graphics Graphics { get; }
        public AppearanceObject Appearance { get; }
    }
    public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);

    public class CustomDrawNodeCellEventArgs : NodeEventArgs
    {
        internal CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, object value, Graphics graphics, Rectangle bounds, AppearanceObject appearance) : base(node)
        { Column = column; CellValue = value; CellText = Convert.ToString(value); Graphics = graphics; Bounds = bounds; Appearance = appearance; }
        public TreeListColumn Column { get; }
        public object CellValue { get; }
        public string CellText { get; set; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public AppearanceObject Appearance { get; }
        public bool Handled { get; set; }
    }
    public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
}
