namespace Renraro.Win
{
	partial class PBreadcrumb
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.backgroundPane = new PaneCaption();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// backgroundPane
			// 
			this.backgroundPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.backgroundPane.Location = new System.Drawing.Point(0, 0);
			this.backgroundPane.Name = "paneCaption1";
			this.backgroundPane.Size = new System.Drawing.Size(930, 35);
			this.backgroundPane.TabIndex = 0;
			this.backgroundPane.Paint += new System.Windows.Forms.PaintEventHandler(this.paneCaption1_Paint);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
			// 
			// PBreadcrumb
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.backgroundPane);
			this.Name = "PBreadcrumb";
			this.Size = new System.Drawing.Size(930, 35);
			this.ResumeLayout(false);
		}

		#endregion

		private PaneCaption backgroundPane;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
	}
}
