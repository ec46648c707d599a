/*
 * Shows arbitrary data in a resizable window holding a single docked grid, for quick inspection
 * during development. The static Show methods build the form and bind the data, then open it
 * modeless or as a modal dialog. When the data is a single DataRow, Show binds the Table of the
 * row returned by Copy.DataRow instead. When the form loads with a DataTable bound, every column
 * is widened to fit its caption and the text of its visible cells.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Renraro.Debug
{
	/// <summary>
	/// This was based on a generic windows form that just had a datagrid in it.
	/// Used for development quickchecks.
	/// </summary>
	public class DataGrid : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		protected System.Windows.Forms.DataGrid Grid;
		private Container components;

		public DataGrid()
		{
			InitializeComponent();
		}

		private void DataGrid_Load(object sender, System.EventArgs e)
		{
			object data = Grid.DataSource;
			// The DataSource must already be set when the form loads, which Show does before
			// calling Show or ShowDialog; other sources keep the grid's default column widths.
			if(data.GetType() == typeof(DataTable)
				|| data.GetType().IsSubclassOf(typeof(DataTable)))
			{
				AutoSizeColumns();
			}
		}

		public void AutoSizeColumns()
		{
			DataTable table = (DataTable) Grid.DataSource;
			// Only one table style is created, mapped to the bound table, and autoSizeColumn
			// writes every width into TableStyles[0].
			if(Grid.TableStyles.Count == 0)
			{
				Grid.TableStyles.Add(new DataGridTableStyle());
				Grid.TableStyles[0].MappingName = table.TableName + "";
			}

			//
			// mora za svaki da se proveri i podesi sa sirinu i pre-
			//
			for(int i = 0; i < table.Columns.Count; i++)
			{
				autoSizeColumn(i);
			}
		}
		#region PRIVATE
		private void autoSizeColumn(int colIndex)
		{
			//
			// selektuj ceo grid radi provere ukupne sirine kolone
			//
			DataTable table = (DataTable) Grid.DataSource;
			int LAST_ROW = table.Rows.Count;
			// This Graphics object is tied to the grid's window handle so the measurements use the
			// grid's own device, and it is disposed after the loop.
			Graphics g = Graphics.FromHwnd(Grid.Handle);
			StringFormat fmt = new StringFormat(StringFormat.GenericTypographic);
			string aCaption = table.Columns[colIndex].Caption + "";
			int maxWidth = (int) g.MeasureString(aCaption, Grid.Font, 500, fmt).Width;
 
			for(int i = 0; i < LAST_ROW; i++)
			{
				// Only cells inside the visible row and column counts are read, so rows scrolled
				// out of view never widen a column.
				if(i < Grid.VisibleRowCount && colIndex < Grid.VisibleColumnCount)
				{
					try
					{
						object val = Grid[i, colIndex];
						if(val != null)
						{
							SizeF w = g.MeasureString(val.ToString(), Grid.Font, 500, fmt);
							if(w.Width > maxWidth)
							{
								maxWidth = (int) w.Width;
							}
						}
					}
					catch{}
				}
			}

			g.Dispose();
			// The 10 pixels are padding. For example, a 40-pixel caption and an 85-pixel widest
			// cell give a column width of 95.
			Grid.TableStyles[0].GridColumnStyles[colIndex].Width = maxWidth + 10;
		}
		#endregion PRIVATE
		#region STATIC
		public static void Show(object data)
		{
			Show(data, false);
		}

		public static void Show(object data, bool asDialog)
		{
			DataGrid frm = new DataGrid();
			if(data.GetType() == typeof(DataRow)
				|| data.GetType().IsSubclassOf(typeof(DataRow)))
			{
				frm.Grid.DataSource = Copy.DataRow((DataRow) data).Table;
			}
			else
			{
				frm.Grid.DataSource = data;
			}
			// ShowDialog blocks the caller until the window closes, while Show returns at once.
			if(asDialog)
			{
				frm.ShowDialog();
			}
			else
			{
				frm.Show();
			}
		}
		#endregion STATIC

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.Grid = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.Grid)).BeginInit();
			this.SuspendLayout();
			// 
			// Grid
			// 
			this.Grid.DataMember = "";
			this.Grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Grid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.Grid.Location = new System.Drawing.Point(0, 0);
			this.Grid.Name = "Grid";
			this.Grid.Size = new System.Drawing.Size(1016, 539);
			this.Grid.TabIndex = 0;
			// 
			// DataGrid
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1016, 539);
			this.Controls.Add(this.Grid);
			this.Name = "DataGrid";
			this.Text = "Grid";
			this.Load += new System.EventHandler(this.DataGrid_Load);
			((System.ComponentModel.ISupportInitialize)(this.Grid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
