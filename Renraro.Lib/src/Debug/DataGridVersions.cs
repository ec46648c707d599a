/*
 * A debug form that shows the rows of one DataTable in four grids, split by row state: unchanged,
 * added, modified and deleted. The DataSource setter takes a DataTable, or a DataRow whose whole
 * table is shown. It can first copy the table through temporary XML files. It then binds all four
 * DataViews to the table and sets their row-state filters. The static Show helpers create a form,
 * assign the data and open it. UseTemporaryStorage only takes effect when it is set before
 * DataSource.
 */
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Debug
{
	public class DataGridVersions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.DataGrid gridUnchanged;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.DataGrid gridAdded;
		private System.Windows.Forms.DataGrid gridModified;
		private System.Windows.Forms.DataGrid gridDeleted;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Splitter splitter3;
		private System.Data.DataView viewUnchanged;
		private System.Data.DataView viewAdded;
		private System.Data.DataView viewModified;
		private System.Data.DataView viewDeleted;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public bool UseTemporaryStorage=false;
		private object dataSource;

		public DataGridVersions()
		{
			InitializeComponent();
		}
		public object DataSource
		{
			get{return dataSource;}
			set
			{
				// This is a reference comparison, so assigning the same object again does nothing,
				// even if UseTemporaryStorage has changed since.
				if(dataSource==value) return;
				DataTable table;
				// A DataRow is not shown alone; its whole owning table is displayed.
				if(value is DataRow) table=((DataRow)value).Table;
				else if(value is DataTable) table=(DataTable)value;
				else throw(new PException(this.GetType().FullName + " cannot show anything else but DataTable or DataRow"));
				// The DiffGram keeps each row's state and its original and current values. The
				// schema file lets the new table get the same columns before ReadXml. The grids
				// then show a separate copy, so edits made in them do not reach the caller's
				// table.
				if(this.UseTemporaryStorage)
				{
					string tempFile = System.IO.Path.GetTempFileName();
					string schFile = System.IO.Path.GetTempFileName();
					table.WriteXml(tempFile,XmlWriteMode.DiffGram);
					table.WriteXmlSchema(schFile);
					table = new DataTable();
					table.ReadXmlSchema(schFile);
					table.ReadXml(tempFile);
					System.IO.File.Delete(tempFile);
					System.IO.File.Delete(schFile);
				}

				viewUnchanged.Table = table;
				viewAdded.Table = table;
				viewModified.Table = table;
				viewDeleted.Table = table;
				// Stores the value as passed (the row or the caller's table), not the copy, so the
				// getter returns what the caller assigned.
				dataSource = value;	
				// Sets the same filters as InitializeComponent, so each view again shows exactly
				// one row state after its Table changes.
				setupRowStateFilter();
			}
		}
		private void setupRowStateFilter()
		{
			this.viewUnchanged.RowStateFilter=DataViewRowState.Unchanged;
			this.viewAdded.RowStateFilter=DataViewRowState.Added;
			// ModifiedCurrent shows modified rows with their current values. Deleted rows have no
			// current version, so that view shows their original values.
			this.viewModified.RowStateFilter=DataViewRowState.ModifiedCurrent;
			this.viewDeleted.RowStateFilter=DataViewRowState.Deleted;
		}
		public static void Show(object data)
		{
			Show(data,false);
		}
		/// <summary>
		/// With asDialog true, ShowDialog blocks until the form closes; otherwise Show returns at
		/// once.
		/// </summary>
		public static void Show(object data,bool asDialog)
		{
			DataGridVersions grid = new DataGridVersions();
			grid.DataSource=data;
			if(asDialog) 
			{
				grid.ShowDialog();
			}
			else
			{
				grid.Show();
			}
		}
		/// <summary>
		/// Always opens modeless. UseTemporaryStorage is assigned before DataSource because the
		/// setter reads it.
		/// </summary>
		public static void Show(object data,bool useTemporaryStorage, string caption)
		{
			DataGridVersions grid = new DataGridVersions();
			grid.Text = caption;
			grid.UseTemporaryStorage=useTemporaryStorage;
			grid.DataSource=data;
			grid.Show();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridUnchanged = new System.Windows.Forms.DataGrid();
			this.viewUnchanged = new System.Data.DataView();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.gridModified = new System.Windows.Forms.DataGrid();
			this.viewModified = new System.Data.DataView();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.gridDeleted = new System.Windows.Forms.DataGrid();
			this.viewDeleted = new System.Data.DataView();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.gridAdded = new System.Windows.Forms.DataGrid();
			this.viewAdded = new System.Data.DataView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.splitter3 = new System.Windows.Forms.Splitter();
			((System.ComponentModel.ISupportInitialize)(this.gridUnchanged)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewUnchanged)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridModified)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewModified)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridDeleted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewDeleted)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridAdded)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewAdded)).BeginInit();
			this.SuspendLayout();
			// 
			// gridUnchanged
			// 
			this.gridUnchanged.DataMember = "";
			this.gridUnchanged.DataSource = this.viewUnchanged;
			this.gridUnchanged.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridUnchanged.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridUnchanged.Location = new System.Drawing.Point(3, 16);
			this.gridUnchanged.Name = "gridUnchanged";
			this.gridUnchanged.Size = new System.Drawing.Size(730, 197);
			this.gridUnchanged.TabIndex = 0;
			// 
			// viewUnchanged
			// 
			this.viewUnchanged.RowStateFilter = System.Data.DataViewRowState.Unchanged;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.gridUnchanged);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(736, 216);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Unchanged";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.gridModified);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBox2.Location = new System.Drawing.Point(0, 408);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(736, 144);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Modified";
			// 
			// gridModified
			// 
			this.gridModified.DataMember = "";
			this.gridModified.DataSource = this.viewModified;
			this.gridModified.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridModified.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridModified.Location = new System.Drawing.Point(3, 16);
			this.gridModified.Name = "gridModified";
			this.gridModified.Size = new System.Drawing.Size(730, 125);
			this.gridModified.TabIndex = 1;
			// 
			// viewModified
			// 
			this.viewModified.RowStateFilter = System.Data.DataViewRowState.ModifiedCurrent;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.gridDeleted);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.groupBox3.Location = new System.Drawing.Point(0, 555);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(736, 144);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Deleted";
			// 
			// gridDeleted
			// 
			this.gridDeleted.DataMember = "";
			this.gridDeleted.DataSource = this.viewDeleted;
			this.gridDeleted.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridDeleted.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridDeleted.Location = new System.Drawing.Point(3, 16);
			this.gridDeleted.Name = "gridDeleted";
			this.gridDeleted.Size = new System.Drawing.Size(730, 125);
			this.gridDeleted.TabIndex = 1;
			// 
			// viewDeleted
			// 
			this.viewDeleted.RowStateFilter = System.Data.DataViewRowState.Deleted;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.gridAdded);
			this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox4.Location = new System.Drawing.Point(0, 219);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(736, 186);
			this.groupBox4.TabIndex = 5;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Added";
			// 
			// gridAdded
			// 
			this.gridAdded.DataMember = "";
			this.gridAdded.DataSource = this.viewAdded;
			this.gridAdded.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridAdded.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gridAdded.Location = new System.Drawing.Point(3, 16);
			this.gridAdded.Name = "gridAdded";
			this.gridAdded.Size = new System.Drawing.Size(730, 167);
			this.gridAdded.TabIndex = 1;
			// 
			// viewAdded
			// 
			this.viewAdded.RowStateFilter = System.Data.DataViewRowState.Added;
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter1.Location = new System.Drawing.Point(0, 552);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(736, 3);
			this.splitter1.TabIndex = 6;
			this.splitter1.TabStop = false;
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Location = new System.Drawing.Point(0, 405);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(736, 3);
			this.splitter2.TabIndex = 7;
			this.splitter2.TabStop = false;
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter3.Location = new System.Drawing.Point(0, 216);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(736, 3);
			this.splitter3.TabIndex = 8;
			this.splitter3.TabStop = false;
			// 
			// DataGridVersions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(736, 699);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.splitter3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox3);
			this.Name = "DataGridVersions";
			this.Text = "Grid";
			((System.ComponentModel.ISupportInitialize)(this.gridUnchanged)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewUnchanged)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridModified)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewModified)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridDeleted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewDeleted)).EndInit();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridAdded)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewAdded)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
