/*
 * Hosts the base form's control on the single tab page of a tab control instead of the default
 * panel, by overriding containerControl.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Renraro.Win {
	public class ContainerTabForm : ContainerForm {
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage;
		private System.ComponentModel.IContainer components;

		public ContainerTabForm() {
			//
			// WinBL.Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// tabPage exists from the constructor on, so the base Load handler fills it and never
		/// builds the default panel.
		/// </summary>
		protected override System.Windows.Forms.Control containerControl {
			get {
				return tabPage;
			}
		}

    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		#region Windows Form Designer generated code ============================>
				void InitializeComponent() {
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage = new System.Windows.Forms.TabPage();
			this.tabControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(278, 256);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage
			// 
			this.tabPage.Location = new System.Drawing.Point(4, 22);
			this.tabPage.Name = "tabPage";
			this.tabPage.Size = new System.Drawing.Size(270, 230);
			this.tabPage.TabIndex = 0;
			this.tabPage.Text = "tabPage1";
			// 
			// ContainerTabForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 271);
			this.Controls.Add(this.tabControl1);
			this.Name = "ContainerTabForm";
			this.tabControl1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
