/*
 * Wraps one control in a form. SetControl records the control and a sizing mode, and the Load
 * handler wired in InitializeComponent later moves the control into containerControl. By default
 * that container is a docked panel created on first access, and subclasses can supply another by
 * overriding the property. SetControl must run before the form loads, because the Load handler
 * reads mainControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renraro.Win {
  public class ContainerForm : System.Windows.Forms.Form {
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.Control mainControl = null;
    private bool adjustControlSize;
    private Panel defaultContainer;
    #region Constructor ======================================================>

    public ContainerForm() {
      InitializeComponent();
    }
    #endregion

    #region Control declaration ==============================================>
    /// <summary>
    /// Returns the form itself so the call can be chained, as in new
    /// ContainerForm().SetControl(c).Show().
    /// </summary>
    public ContainerForm SetControl(Control mainControl, bool adjustControlSize) {
      this.mainControl = mainControl;
      this.Text = mainControl.Text;
      this.adjustControlSize = adjustControlSize;
      return this;
    }
    public ContainerForm SetControl(Control mainControl) {
      return SetControl(mainControl, false);
    }
    #endregion

    #region Disposing =====================================================>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer generated code ============================>
    void InitializeComponent() {
      // 
      // ContainerForm
      // 
      this.SuspendLayout();
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(292, 271);
      this.Name = "ContainerForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Load += new System.EventHandler(this.ContainerForm_Load);
      this.ResumeLayout(false);
    }
    #endregion
    
    private void addControlTo(Control containerCtr, Control ctr, bool adjustControlSize) {
      containerCtr.Controls.Clear();
      if (adjustControlSize) {
        ctr.Width = containerCtr.Width;
        ctr.Height = containerCtr.Height;
      }
      else {
        // Grows the form by the size difference so the container gains the control's size. For
        // example, a 400-wide control in a 292-wide container adds 108 to the form width.
        this.Width += ctr.Width - containerCtr.Width;
        this.Height += ctr.Height - containerCtr.Height;
      }
      // The title is copied again here to pick up any change to the control's Text made after
      // SetControl.
      this.Text = mainControl.Text;
      containerCtr.Controls.Add(ctr);
      ctr.Dock = DockStyle.Fill;
    }

    private void ContainerForm_Load(object sender, System.EventArgs e) {
      if (!DesignMode) {
        addControlTo(containerControl, mainControl, adjustControlSize);
      }
    }

    /// <summary>
    /// Built lazily so that subclasses overriding this property never get the extra panel.
    /// </summary>
    virtual protected Control containerControl {
      get {
        if (defaultContainer == null) {
          defaultContainer = new Panel();
          defaultContainer.Dock = DockStyle.Fill;
          Controls.Add(defaultContainer);
        }
        return defaultContainer;
      }
    }
  }
}
