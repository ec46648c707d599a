/*
 * DevExpress tree list that draws a check image per node, with checked state held in a separate
 * list built from ChecksDataSource. A check row matches a node through the CheckFind handler or by
 * a string match of KeyFieldName against ChecksKeyFieldName. The node is checked if, when
 * ChecksValueFieldName is set, that row's value is nonzero. A single left click on the state
 * image, or the space key, toggles the node. Toggling raises Check so subscribers can add the row,
 * or removes or zeroes the matched row.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Renraro.Data;

namespace Renraro.Win
{
	[ToolboxBitmap(typeof(TreeList))]
	public class XTreeCheckList : XTreeList
	{
		protected ImageList stateImageList;
		/// <summary>
		/// Null while no ChecksDataSource is set; then every node reads as unchecked and no state
		/// images are attached.
		/// </summary>
		protected internal PAnyRowList checks = null;
		private object checksDataSource = null;
		private string checksKeyFieldName = "ID";
		/// <summary>
		/// When empty, a matching row alone means checked; when set, that column's value decides.
		/// </summary>
		private string checksValueFieldName = "";

		private System.ComponentModel.IContainer components = null;
		
		public delegate void CheckEventHandler(object sender, TreeListNode node);
		/// <summary>
		/// Returns the index of the matching row in checkList, or -1 when there is none.
		/// </summary>
		public delegate int CheckFindDelegate(TreeListNode sourceNode, PAnyRowList checkList);

		public void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XTreeCheckList));
            this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// stateImageList
			// 
			
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImageList.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.stateImageList.Images.SetKeyName(0, "");
            this.stateImageList.Images.SetKeyName(1, "");
            this.stateImageList.Images.SetKeyName(2, "");
            this.stateImageList.Images.SetKeyName(3, "");
            this.stateImageList.Images.SetKeyName(4, "");
            this.stateImageList.Images.SetKeyName(5, "");
            this.stateImageList.Images.SetKeyName(6, "");
            this.stateImageList.Images.SetKeyName(7, "");
            this.stateImageList.Images.SetKeyName(8, "");
            this.stateImageList.Images.SetKeyName(9, "SelectedViaParent.png");
            this.stateImageList.Images.SetKeyName(10, "");
			// 
			// XTreeCheckList
			// 			
			this.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.OptionsView.FocusRectStyle = DrawFocusRectStyle.None;
			this.GetStateImage += new GetStateImageEventHandler(this.checkList_GetStateImage);
			this.KeyPress += new KeyPressEventHandler(XTreeCheckList_KeyPress);
			this.MouseDownHit += new MouseDownHitEventHandler(this.CheckList_MouseDownHit);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
this.ResumeLayout(false);

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		public XTreeCheckList(IContainer container) : base()
		{
			container.Add(this);
			InitializeComponent();
		}

		public XTreeCheckList()
		{
			InitializeComponent();
		}

		private void CheckList_MouseDownHit(object sender, XTreeMouseEventArgs e)
		{
			// Double clicks and clicks outside the state image do not toggle.
			if (e.Button == MouseButtons.Left && e.Clicks == 1 && e.HitInfo.HitInfoType == HitInfoType.StateImage)
				toggle(e.Node);
		}

		private void checkList_GetStateImage(object sender, GetStateImageEventArgs e)
		{
			CheckList_GetStateImage(e);
		}

		protected virtual void CheckList_GetStateImage(GetStateImageEventArgs e)
		{
            // A node whose own row is unchecked still draws as checked if any descendant is
            // checked; the enum value is used as the index into stateImageList.
            CheckState state = CheckState.UnChecked;
			if (checks != null)
			{
                if (isChecked(e.Node) || isAnyChildChecked(e.Node))
				    state |= CheckState.Checked;
			}
            e.NodeImageIndex = (int)state;
		}

        /// <summary>
        /// Hides the base method and uses the same rule as the state image, descendants included.
        /// </summary>
        public new CheckState GetCheckState(TreeListNode node)
		{
            CheckState state = CheckState.UnChecked;
			if (checks != null)
			{
                if (isChecked(node) || isAnyChildChecked(node))
				    state |= CheckState.Checked;
			}
            return state;
		}

		[ Category("Data")
		, DefaultValue(null)
		, TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public new object DataSource 
		{
			get { return base.DataSource; }
            set {base.DataSource = value;}
		}

		[ Category("Data")
		, DefaultValue(null)
		, TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object ChecksDataSource 
		{
            get { return checksDataSource; }
            set 
            {
                // Assigning the same reference changes nothing. Otherwise a new check list wraps
                // the value and state images are attached, or both are cleared for null.
                if (checksDataSource == value)
                    return;
                checksDataSource = value;
                if (value != null)
                {
                    checks = new PAnyRowList(value);
                    StateImageList = stateImageList;
                }
                else
                {
                    checks = null;
                    StateImageList = null;
                }
            }
		}
		
		[ Category("Data")
		, DefaultValue("ID")]
		public string ChecksKeyFieldName 
		{
			get { return checksKeyFieldName; }
			set 
			{
				if (checksKeyFieldName == value)
					return;
				checksKeyFieldName = value;
			}
		}

		[ Category("Data")
		, DefaultValue("")]
		public string ChecksValueFieldName 
		{
			get { return checksValueFieldName; }
			set 
			{
				if (checksValueFieldName == value)
					return;
				checksValueFieldName = value;
			}
		}
		
		protected virtual void OnCheck(TreeListNode node)
		{
			if (this.Check != null)
				this.Check(this, node);
		}

		public event CheckEventHandler Check;
		
		/// <summary>
		/// Example with ChecksValueFieldName set: a row with value 1 is set to 0 and kept; the next
		/// toggle removes it; the toggle after that finds no row and raises Check. A row is added
		/// only by a Check handler; the new row is then found again and its value set to 1.
		/// </summary>
		protected virtual void toggle(TreeListNode node)
		{
			this.SuspendLayout();
			int i = this.OnCheckFind(node, checks);
			if (i == -1)
			{
				OnCheck(node);
				if (ChecksValueFieldName != "")
				{
    				i = this.OnCheckFind(node, checks);
					if (i != -1)
						checks[i][ChecksValueFieldName] = 1;
				}
			}
			else if (ChecksValueFieldName == "" || (CheckValue) checks[i][ChecksValueFieldName] == 0)
				checks.IList.RemoveAt(i);
			else
				checks[i][ChecksValueFieldName] = 0;
			// Refresh redraws every state image, since ancestors' images depend on this node.
			this.ResumeLayout();
			this.Refresh();
		}

		/// <summary>
		/// A CheckFind handler replaces the default search entirely. The default is a linear scan
		/// returning the first row whose key, as a string with null read as "", equals the node's
		/// key.
		/// </summary>
		protected virtual int OnCheckFind(TreeListNode sourceNode, PAnyRowList checkList)
		{
			if (this.CheckFind != null)
				return this.CheckFind(sourceNode, checkList);
			else if (checkList != null) 
			{
				string sourceKeyValue = sourceNode[KeyFieldName]?.ToString() ?? "";
				int count = checkList.Count;
				for (int i = 0; i < count; i = i + 1)
				{
					string checkKeyValue = (checkList[i][ChecksKeyFieldName])?.ToString() ?? "";
					if (checkKeyValue == sourceKeyValue)
						return i;
				}
			}
			return -1;
		}

		public event CheckFindDelegate CheckFind;

		protected internal bool isChecked(TreeListNode node)
		{
			int i = OnCheckFind(node, this.checks);
			// Calls the lookup once per node, so each state image costs a scan of the check list.
			return i != -1 && (ChecksValueFieldName == "" || (CheckValue) checks[i][ChecksValueFieldName] != 0);
		}

		/// <summary>
		/// Depth-first and stops at the first checked descendant; an unchecked node scans its whole
		/// subtree.
		/// </summary>
		protected internal bool isAnyChildChecked(TreeListNode node)
		{
			foreach (TreeListNode childNode in node.Nodes)
			{
				if (isChecked(childNode) || isAnyChildChecked(childNode))
					return true;
			}
			return false;
		}

		protected internal bool isAnyParentChecked(TreeListNode node)
		{
			// Walks ancestors up to the root; false for a root node.
			return (node.ParentNode != null) && (isChecked(node.ParentNode) || isAnyParentChecked(node.ParentNode));
		}
		
		private void XTreeCheckList_KeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = false;
			// Only space on a focused node is handled; other keys pass through.
			if (e.KeyChar == (char) 32 && this.FocusedNode != null)
			{
				toggle(this.FocusedNode);
				e.Handled = true;
			}
		}
	}
}
