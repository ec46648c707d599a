using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renraro.Win.Wizard
{
  /// <summary>
  /// Wizard frame control: a white banner with image and text on top, a body panel for page
  /// content, and back, cancel and next buttons at the bottom, all reached through the properties
  /// below.
  /// </summary>
  public class WizardLayout : UserControl, IWizardLayout
  {
    private Panel panel6;
    private Panel panel5;
    private Panel topPanel;
    private Label bannerTextLabel;
    private Panel bodyPanel;
    private Panel panel2;
    private Panel panel3;
    private Panel bottomPanel;
    private PictureBox bannerBitmap;
    private Button backButton;
    private Button cancelButton;
    private Button nextButton;
    private Container components;

    /// <summary>
    /// Layout, sizes and texts come from resources. Controls.Add order sets the z-order, which
    /// decides how the docked panels share space.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof (WizardLayout));
      this.panel6 = new Panel();
      this.panel5 = new Panel();
      this.topPanel = new Panel();
      this.bannerBitmap = new PictureBox();
      this.bannerTextLabel = new Label();
      this.bodyPanel = new Panel();
      this.panel2 = new Panel();
      this.panel3 = new Panel();
      this.bottomPanel = new Panel();
      this.backButton = new Button();
      this.cancelButton = new Button();
      this.nextButton = new Button();
      this.topPanel.SuspendLayout();
      ((ISupportInitialize) this.bannerBitmap).BeginInit();
      this.bottomPanel.SuspendLayout();
      this.SuspendLayout();
      this.panel6.BackColor = SystemColors.ActiveBorder;
      componentResourceManager.ApplyResources(this.panel6, "panel6");
      this.panel6.Name = "panel6";
      this.panel5.BackColor = Color.White;
      componentResourceManager.ApplyResources(this.panel5, "panel5");
      this.panel5.Name = "panel5";
      this.topPanel.BackColor = Color.White;
      this.topPanel.Controls.Add((Control) this.bannerBitmap);
      this.topPanel.Controls.Add((Control) this.bannerTextLabel);
      componentResourceManager.ApplyResources(this.topPanel, "topPanel");
      this.topPanel.Name = "topPanel";
      componentResourceManager.ApplyResources(this.bannerBitmap, "bannerBitmap");
      this.bannerBitmap.TabStop = false;
      this.bannerBitmap.Name = "bannerBitmap";
      componentResourceManager.ApplyResources(this.bannerTextLabel, "bannerTextLabel");
      this.bannerTextLabel.Name = "bannerTextLabel";
      this.bodyPanel.BackColor = SystemColors.Control;
      componentResourceManager.ApplyResources(this.bodyPanel, "bodyPanel");
      this.bodyPanel.Name = "bodyPanel";
      this.panel2.BackColor = SystemColors.ActiveBorder;
      componentResourceManager.ApplyResources(this.panel2, "panel2");
      this.panel2.Name = "panel2";
      this.panel3.BackColor = Color.White;
      componentResourceManager.ApplyResources(this.panel3, "panel3");
      this.panel3.Name = "panel3";
      this.bottomPanel.BackColor = SystemColors.Control;
      this.bottomPanel.Controls.Add((Control) this.backButton);
      this.bottomPanel.Controls.Add((Control) this.cancelButton);
      this.bottomPanel.Controls.Add((Control) this.nextButton);
      componentResourceManager.ApplyResources(this.bottomPanel, "bottomPanel");
      this.bottomPanel.Name = "bottomPanel";
      componentResourceManager.ApplyResources(this.backButton, "backButton");
      this.backButton.Name = "backButton";
      componentResourceManager.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      componentResourceManager.ApplyResources(this.nextButton, "nextButton");
      this.nextButton.Name = "nextButton";
      this.Controls.Add((Control) this.bodyPanel);
      this.Controls.Add((Control) this.panel3);
      this.Controls.Add((Control) this.panel2);
      this.Controls.Add((Control) this.topPanel);
      this.Controls.Add((Control) this.panel6);
      this.Controls.Add((Control) this.panel5);
      this.Controls.Add((Control) this.bottomPanel);
      this.Name = "WizardLayout";
      componentResourceManager.ApplyResources(this, "$this");
      this.topPanel.ResumeLayout(false);
      ((ISupportInitialize) this.bannerBitmap).EndInit();
      this.bottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    protected override void Dispose(bool disposing)
    {
      // The component container is disposed only on explicit disposal, not from the finalizer; the
      // base call then releases the child controls.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Every child control exists once construction ends, so the properties never return null.
    /// </summary>
    public WizardLayout() => this.InitializeComponent();

    /// <summary>
    /// The cancel button is exposed under the Abort name.
    /// </summary>
    public Button Abort => this.cancelButton;

    public Button Previous => this.backButton;

    public Button Next => this.nextButton;

    public Panel WizardContainer => this.bodyPanel;

    public string BannerText
    {
      // The label is the only store for the banner text; nothing is cached here.
      get => this.bannerTextLabel.Text;
      set => this.bannerTextLabel.Text = value;
    }
  }
}
