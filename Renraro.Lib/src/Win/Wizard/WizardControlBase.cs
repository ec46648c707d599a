using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renraro.Win.Wizard
{
	public class WizardControlBase : UserControl
	{ 
		private System.ComponentModel.Container components = null;
        private IWizard wizard;

		public WizardControlBase()
		{
			// This call is required by the Windows.Forms Designer.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Name = "WizardControlBase";
			this.Size = new System.Drawing.Size(497, 265);
		}
		#endregion

        /// <summary>
        /// Stays null until Activate runs.
        /// </summary>
        public IWizard Wizard
        {
            get { return wizard; }
        }
 
        public virtual void Activate()
        {
            // Throws InvalidCastException if the hosting form does not implement IWizard; yields
            // null when the control has no form.
            wizard = (IWizard)FindForm();
        }

        /// <summary>
        /// The base step returns null; derived steps override it.
        /// </summary>
        public virtual WizardControlBase Execute()
		{
            return null;
		}

		public virtual void Rollback()
		{
		}

        public virtual void RequestCancel()
        {
        }
	}
}
