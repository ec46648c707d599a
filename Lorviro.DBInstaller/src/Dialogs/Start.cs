/*
 * This page opens the wizard. Activate enables the setup and upgrade options according to
 * APP.CanInstall and APP.CanUpgrade, and enables Next only if one of them is possible. Execute
 * puts a fresh DatabaseProperties into the wizard state and returns the first page of the chosen
 * path.
 */
using Renraro.Win.Wizard;
using Lorviro.DBInstaller.Dialogs.Setup;
using Lorviro.DBInstaller.Dialogs.Upgrade;

namespace Lorviro.DBInstaller.Dialogs
{
    /// <summary>
    /// First page: shows the product and version and lets the user choose between setting up a new
    /// database and upgrading an existing one. Every later page reads the DatabaseProperties put into the
    /// wizard state here.
    /// </summary>
    public class Start : WizardControlBase
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.RadioButton rdoSetup;
        private System.Windows.Forms.RadioButton rdoUpgrade;

        public Start()
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = APP.ProductName;
            this.lblProduct.Text = APP.ProductVersionName;
            this.rdoSetup.Enabled = APP.CanInstall;
            this.rdoUpgrade.Enabled = APP.CanUpgrade;
            // Setup is checked by default, so when it cannot be done the selection moves to
            // upgrade. This keeps a disabled option from being the chosen one.
            if (!APP.CanInstall)
                this.rdoUpgrade.Checked = true;
            this.Wizard.NextEnabled = APP.CanInstall || APP.CanUpgrade;
        }

        public override WizardControlBase Execute()
        {
            // Each Next replaces the object. Going back to this page and continuing again starts
            // the later pages with empty properties.
            this.Wizard.State["DatabaseProperties"] = new DatabaseProperties();

            // Upgrade is the fallback for any state in which setup is not checked.
            if (this.rdoSetup.Checked)
                return new SetupConnection();
            return new UpgradeConnection();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.rdoSetup = new System.Windows.Forms.RadioButton();
            this.rdoUpgrade = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.AutoSize = true;
            this.lblProduct.Location = new System.Drawing.Point(16, 24);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.TabIndex = 0;
            // 
            // rdoSetup
            // 
            this.rdoSetup.AutoSize = true;
            this.rdoSetup.Checked = true;
            this.rdoSetup.Location = new System.Drawing.Point(32, 64);
            this.rdoSetup.Name = "rdoSetup";
            this.rdoSetup.TabIndex = 1;
            this.rdoSetup.TabStop = true;
            this.rdoSetup.Text = "&Set up a new database";
            this.rdoSetup.UseVisualStyleBackColor = true;
            // 
            // rdoUpgrade
            // 
            this.rdoUpgrade.AutoSize = true;
            this.rdoUpgrade.Location = new System.Drawing.Point(32, 92);
            this.rdoUpgrade.Name = "rdoUpgrade";
            this.rdoUpgrade.TabIndex = 2;
            this.rdoUpgrade.Text = "&Upgrade an existing database";
            this.rdoUpgrade.UseVisualStyleBackColor = true;
            // 
            // Start
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProduct);
            this.Controls.Add(this.rdoSetup);
            this.Controls.Add(this.rdoUpgrade);
            this.Name = "Start";
            this.Size = new System.Drawing.Size(560, 240);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
