/*
 * A form holding a single property grid that fills its client area. Setting PropGridObject chooses
 * the object whose properties are shown, and PropGrid exposes the control for further setup.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Debug {
	public class PropertyGrid : Form {
		private System.Windows.Forms.PropertyGrid grid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public PropertyGrid() {
			InitializeComponent();
		}

		public System.Windows.Forms.PropertyGrid PropGrid {
			get {return grid;}
		}

		public Object PropGridObject {
			get {return grid.SelectedObject;}
			// Writes SelectedObject directly, so assigning null empties the grid.
			set {grid.SelectedObject = value;}
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.grid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.CommandsVisibleIfAvailable = true;
			this.grid.Dock = DockStyle.Fill;
			this.grid.LargeButtons = false;
			this.grid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(336, 555);
			this.grid.TabIndex = 0;
			this.grid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.grid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// PropertyGrid
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 555);
			this.Controls.Add(this.grid);
			this.Name = "PropertyGrid";
			this.Text = "PropertyGrid";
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
	}
}
