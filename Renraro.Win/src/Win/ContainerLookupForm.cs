using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renraro.Win {
	/// <summary>
	/// Container form used as a lookup popup. Closing only hides it, so the same instance can be
	/// opened again.
	/// </summary>
	public class ContainerLookupForm : ContainerForm, ILookupForm {
		private System.ComponentModel.Container components = null;
    private ILookupEditor lookupEditor;
    public ContainerLookupForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code ============================>
		void InitializeComponent() {
			// 
			// ContainerLookupForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 271);
			this.Name = "ContainerLookupForm";
		}
		#endregion

    #region ILookupForm Members

    public ILookupEditor LookupEditor {
      get {
        return lookupEditor;
      }
      set {
        // Re-setting the same editor returns early, which also ends the back-and-forth with the
        // editor's LookupForm setter.
        if (lookupEditor == value) {
          return;
        }
        lookupEditor = value;
        lookupEditor.LookupForm = this;
      }
    }

    public void CloseLookup() {
      if (Modal) DialogResult = DialogResult.OK; else Close();
    }

    public void OpenLookup() {
      Show();
    }

    public void OpenLookupDialog() {
      ShowDialog();
    }

    /// <summary>
    /// A modal lookup ends through DialogResult, which only hides the form and re-enables its owner;
    /// any other close is cancelled and the form hidden. Either way the form and its hosted control
    /// survive for the next lookup.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
      base.OnClosing(e);
      if (Modal) return;
      e.Cancel = true;
      this.Hide();
    }
    #endregion
  }
}
