/*
 * Base user control with a context menu of Edit, Add, a separator and Delete. Each item's
 * visibility follows the editability flags of the table accessor, and Edit and Add are enabled
 * only when an item editor is assigned. Assigning ItemEditor rebuilds the menu and reads
 * tableAccessor, so a derived class must set the accessor first. Edit and Delete act on
 * LastHitItem, which nothing in this class assigns.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Renraro.Data;
using Renraro;

namespace Renraro.Win
{
	public class TableEditorBase : System.Windows.Forms.UserControl
	{

		#region Class defaultContextMenu

		#region Designer generated code

		private System.Windows.Forms.MenuItem menuEdit;
		private System.Windows.Forms.MenuItem menuAdd;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MenuItem menuSeparator;
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.ContextMenu defaultContextMenu;

		public TableEditorBase()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			this.defaultContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuEdit = new System.Windows.Forms.MenuItem();
			this.menuAdd = new System.Windows.Forms.MenuItem();
			this.menuSeparator = new System.Windows.Forms.MenuItem();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			// 
			// defaultContextMenu
			// 
			this.defaultContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuEdit,
				this.menuAdd,
				this.menuSeparator,
				this.menuDelete});
			// 
			// menuEdit
			// 
			this.menuEdit.Index = 0;
			this.menuEdit.Text = "Edit";
			this.menuEdit.Click += new System.EventHandler(this.ItemEdit);
			// 
			// menuAdd
			// 
			this.menuAdd.Index = 1;
			this.menuAdd.Text = "Add";
			this.menuAdd.Click += new System.EventHandler(this.menuAdd_Click);
			// 
			// menuSeparator
			// 
			this.menuSeparator.Index = 2;
			this.menuSeparator.Text = "-";
			// 
			// menuDelete
			// 
			this.menuDelete.Index = 3;
			this.menuDelete.Text = "Delete";
			this.menuDelete.Click += new System.EventHandler(this.ItemDelete);
			// 
			// TableEditorBase
			// 
			this.Name = "TableEditorBase";
			this.Size = new System.Drawing.Size(200, 80);

		}
		#endregion

		/// <summary>
		/// Each flag is tested with a bitwise AND. The separator is shown only when Delete is
		/// visible and Edit or Add is too; with only CanDelete set, Delete appears without a
		/// separator.
		/// </summary>
		private void initDefaultContextMenu()
		{
			//
			// Edit/Properties
			//
			if ((tableAccessor.Editability & TableEditability.CanUpdate) > 0)
				menuEdit.Visible = true;
			else
				menuEdit.Visible = false;
			// Enabled is set apart from Visible, so Edit can be visible but greyed out when no
			// editor is assigned.
			menuEdit.Enabled = itemEditor != null;

			//
			// Add
			//
			if ((tableAccessor.Editability & TableEditability.CanInsert) > 0)
				menuAdd.Visible = true;
			else
				menuAdd.Visible = false;
			menuAdd.Enabled = itemEditor != null;

			//
			// Separator
			//
			menuSeparator.Visible = false;

			//
			// Delete
			//
			if ((tableAccessor.Editability & TableEditability.CanDelete) > 0) 
			{
				if ((menuEdit.Visible == true) || (menuAdd.Visible == true))
					menuSeparator.Visible = true;
				menuDelete.Visible = true;
			}
			else
				menuDelete.Visible = false;
		}

		/// <summary>
		/// Delete is gated only by the CanDelete flag, not by the editor. The separator never shows
		/// without Delete, so it never makes this true on its own once the menu is built.
		/// </summary>
		protected bool defaultContextMenuHasVisibleItems
		{
			get
			{
				foreach (MenuItem m in defaultContextMenu.MenuItems)
					if (m.Visible)
						return true;
				return false;
			}
		}
		#endregion

		#endregion

		#region Class Selection

		public System.Data.DataRow[] Selection;

		#endregion

		#region Class LastHitItem

		private void menuAdd_Click(object sender, System.EventArgs e)
		{
			DataRow oldRow = this.LastHitItem;
		}

		/// <summary>
		/// the last item row that was hit when a table editor is displayed
		/// </summary>
		public DataRow LastHitItem;

		/// <summary>
		/// the last visible data source row that was hit when a tree or list is displayed
		/// </summary>
		public int LastHitDataSourcePosition
		{
			get
			{
				// This is the position of the currency manager for the accessor's table in this
				// control's BindingContext; it is -1 when the list is empty.
				return base.BindingContext[tableAccessor.Table].Position;
			}
		}
		#endregion

		#region Class ItemEditor

		/// <summary>
		/// Derived classes must assign this before ItemEditor is set or LastHitDataSourcePosition
		/// is read.
		/// </summary>
		protected Renraro.Data.ITableAccessor tableAccessor;

		protected virtual void setDataSource(object dataSource)
		{}

		private IItemEditor itemEditor;
		[System.ComponentModel.DefaultValue(null)]
		public IItemEditor ItemEditor
		{
			get{return itemEditor;}
			set
			{
				// The field is stored before the menu is rebuilt, because the rebuild reads it to
				// enable Edit and Add.
				itemEditor = value;
				initDefaultContextMenu();
			}
		}

		private void ItemEdit(object sender, System.EventArgs e)
		{
			if (LastHitItem==null || itemEditor==null)
				return;
			// Binding to this control's BindingContext lets the editor show the row that is
			// current here.
			itemEditor.BindTo(this.tableAccessor.Table, this.BindingContext);
			itemEditor.ShowEditor();
		}

		private void ItemDelete(object sender, System.EventArgs e)
		{
			if (LastHitItem==null)
				return; 
			// DataRow.Delete only marks an existing row as deleted; a newly added row is removed
			// outright.
			LastHitItem.Delete();
		}

		#endregion

		#region Class OperationMode

		private TableOperationMode operationMode = TableOperationMode.Normal;
        [System.ComponentModel.DefaultValue(TableOperationMode.Normal)]
        public TableOperationMode OperationMode
		{
			get{return operationMode;}
			set{operationMode = value;}
		}
		#endregion

		#region Class events

		public delegate void ItemHandler(object sender, DataRow hitItem);

		public event ItemHandler SelectValue ;

		/// <summary>
		/// Raised only when there is a subscriber and a hit item.
		/// </summary>
		protected void onSelectValue()
		{
			if(SelectValue!=null && LastHitItem!=null)
			{
				SelectValue(this,LastHitItem); 
			}
		}

		public event ItemHandler EditItem ;
		protected void onEditItem()
		{
			if(EditItem!=null && LastHitItem!=null)
			{
				EditItem(this,LastHitItem);
				// After the EditItem subscribers run, the built-in editor opens as well, but only
				// when an ItemEditor is assigned.
				ItemEdit(this, System.EventArgs.Empty);
			}
		}

		#endregion
	}

}
