/*
 * A debug window with a property grid docked on the left, a multi-line text box filling the rest,
 * and a data grid at the bottom, with splitters between them. Callers set GridDataSource,
 * PropGridObject and TextValue before showing it. When the grid source is a DataTable, OnLoad
 * widens each column to fit its caption and longest cell text.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Debug {
	public class Mix : Form {
		private TextBox textBox;
        private Button butCancel;
		private System.Windows.Forms.PropertyGrid pGrid;
		protected System.Windows.Forms.DataGrid grid;
		private Splitter splitter1;
		private Splitter splitter2;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components;
        /// <summary>
        /// Keeps the value exactly as assigned. This can differ from grid.DataSource when a DataRow
        /// was given.
        /// </summary>
        private object gridDataSource;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.textBox = new TextBox();
			this.butCancel = new Button();
			this.pGrid = new System.Windows.Forms.PropertyGrid();
			this.grid = new System.Windows.Forms.DataGrid();
			this.splitter1 = new Splitter();
			this.splitter2 = new Splitter();
			((System.ComponentModel.ISupportInitialize) (this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
			this.textBox.Location = new System.Drawing.Point(291, 0);
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.Size = new System.Drawing.Size(461, 352);
			this.textBox.TabIndex = 0;
			this.textBox.Text = "";
			// 
			// butCancel
			// 
			this.butCancel.DialogResult = DialogResult.Cancel;
			this.butCancel.Location = new System.Drawing.Point(648, 384);
			this.butCancel.Name = "butCancel";
			this.butCancel.TabIndex = 1;
			this.butCancel.Text = "Cancel";
			// 
			// pGrid
			// 
			this.pGrid.CommandsVisibleIfAvailable = true;
			this.pGrid.Dock = DockStyle.Left;
			this.pGrid.LargeButtons = false;
			this.pGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pGrid.Location = new System.Drawing.Point(0, 0);
			this.pGrid.Name = "pGrid";
			this.pGrid.Size = new System.Drawing.Size(288, 352);
			this.pGrid.TabIndex = 2;
			this.pGrid.Text = "PropertyGrid";
			this.pGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// grid
			// 
			this.grid.DataMember = "";
			this.grid.Dock = DockStyle.Bottom;
			this.grid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grid.Location = new System.Drawing.Point(0, 355);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(752, 168);
			this.grid.TabIndex = 3;
			// 
			// splitter1
			// 
			this.splitter1.Dock = DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 352);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(752, 3);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(288, 0);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 352);
			this.splitter2.TabIndex = 5;
			this.splitter2.TabStop = false;
			// 
			// Mix
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.butCancel;
			this.ClientSize = new System.Drawing.Size(752, 523);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.pGrid);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.butCancel);
			this.Name = "Mix";
			this.Text = "Text";
			((System.ComponentModel.ISupportInitialize) (this.grid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		public Mix() {
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad (e);
			// Tests the stored value, so a DataRow source is not auto-sized even though the grid
			// shows a table for it.
			if (gridDataSource is DataTable) this.AutoSizeColumns();
		}

		public String TextValue {
			get {
				return textBox.Text;
			}
			set {
				textBox.Text = value;
				// Moves the caret to the start with nothing selected.
				textBox.Select(0,0);
			}
		}

		public void SetFontStyle(Boolean fixedWidthFont) {
			if (fixedWidthFont) textBox.Font = new Font("Courier New", 8, FontStyle.Regular, GraphicsUnit.Point, ((Byte)0));
			else  textBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)0));
		}

		public Boolean WordWrap {
			get { return textBox.WordWrap;}
			set { textBox.WordWrap = value;}
		}

		public System.Windows.Forms.PropertyGrid PropGrid {
			get { return pGrid;}
		}

		public Object PropGridObject {
			get { return pGrid.SelectedObject; }
			set { pGrid.SelectedObject = value; }
		}

		public System.Windows.Forms.DataGrid Grid {
			get { return grid;}
		}

		public Object GridDataSource {
			get { return gridDataSource; }
			set {
				// A DataRow never equals the table bound for it, so assigning the same row again
				// binds again.
				if (grid.DataSource == value) return;
				if (value is DataRow) {
					// Binds the Table of the row that Copy.DataRow returns, because the grid shows
					// tables rather than single rows.
					grid.DataSource = Copy.DataRow((DataRow)value).Table;
				}
				else {
					grid.DataSource = value;
				}
				gridDataSource = value;
			}
		}
		
		/// <summary>
		/// This method autsizes all columns, so all records can be seen directly.
		/// </summary>
		public void AutoSizeColumns() {
			// The grid's DataSource must be a DataTable, or this cast throws.
			DataTable table = (DataTable)grid.DataSource;
			if (grid.TableStyles.Count == 0) {
				// A table style is created when none exists, so that GridColumnStyles has an entry
				// for each column to resize.
				grid.TableStyles.Add(new DataGridTableStyle());
				grid.TableStyles[0].MappingName = table.TableName;
			}
			for (int  i = 0; i < table.Columns.Count; i++) {
				autoSizeColumn(i);
			}
		}
		private void autoSizeColumn(int colIndex) {
			DataTable table = (DataTable)grid.DataSource;
			int rowCount = table.Rows.Count;
			Graphics g = Graphics.FromHwnd(grid.Handle);
			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			string headerText = table.Columns[colIndex].Caption;
			// Starts from the caption width, measured with a typographic format and a 500-pixel
			// layout width.
			int maxWidth = (int)g.MeasureString(headerText, grid.Font, 500, format).Width;
			for (int rowIndex = 0; rowIndex < rowCount; rowIndex ++) {
				// Reads each cell through the DataGrid indexer and keeps the widest text.
				SizeF size = g.MeasureString(grid[rowIndex,colIndex].ToString(), grid.Font, 500, format);
				if (size.Width > maxWidth) maxWidth = (int)size.Width;
			}
			g.Dispose();
			// Adds 4 pixels of padding. For example, a 40-pixel caption and a widest cell of 72.6
			// pixels give a width of 76.
			grid.TableStyles[0].GridColumnStyles[colIndex].Width = maxWidth + 4;
		}
	}
}
