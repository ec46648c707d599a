using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Renraro.Debug
{
	/// <summary>
	/// Only a 300 by 300 window titled "ExceptionDialog". Its InitializeComponent creates the
	/// components container that Dispose releases.
	/// </summary>
	public class ExceptionDialog : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ExceptionDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
			// 
			// ExceptionDialog
			// 
			this.Size = new System.Drawing.Size(300, 300);
			this.Text = "ExceptionDialog";

		}
		#endregion
	}
}
