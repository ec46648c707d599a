/*
 * The combo holds Current and Previous from the designer, followed by every entry of
 * DBScripts.DBVersions. Execute reads the connection fields, stores the chosen text as
 * DbProps.SourceVersion, and lets APP.GetNextUpgradeForm pick the next page from the wizard state.
 */
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller.Dialogs.Upgrade
{
    /// <summary>
    /// First upgrade page: the server, the existing database, the version to upgrade to and the version to
    /// start from ("Current" = the stored version, "Previous" = the second-newest, or a version whose steps
    /// are to run again).
    /// </summary>
    public class UpgradeConnection : ConnectionPage
    {
        private System.Windows.Forms.Label lblSourceVersion;
        private System.Windows.Forms.ComboBox cboSourceVersion;

        public UpgradeConnection()
        {
            InitializeComponent();
            this.cboSourceVersion.Items.AddRange(DBScripts.DBVersions.ToArray());
            // Index 0 is always Current, because the designer items are added before the version
            // list.
            this.cboSourceVersion.SelectedIndex = 0;
        }

        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = APP.WIZARDUPGRADEBANNER;
        }

        public override WizardControlBase Execute()
        {
            ReadConnection();
            DbProps.SourceVersion = (string)this.cboSourceVersion.SelectedItem;

            return APP.GetNextUpgradeForm(this.Wizard.State);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.lblSourceVersion = new System.Windows.Forms.Label();
            this.cboSourceVersion = new System.Windows.Forms.ComboBox();
            this.grpDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSourceVersion
            // 
            this.lblSourceVersion.AutoSize = true;
            this.lblSourceVersion.Location = new System.Drawing.Point(16, 78);
            this.lblSourceVersion.Name = "lblSourceVersion";
            this.lblSourceVersion.TabIndex = 4;
            this.lblSourceVersion.Text = "&Upgrade from";
            // 
            // cboSourceVersion
            // 
            this.cboSourceVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSourceVersion.Items.AddRange(new object[] { "Current", "Previous" });
            this.cboSourceVersion.Location = new System.Drawing.Point(136, 75);
            this.cboSourceVersion.Name = "cboSourceVersion";
            this.cboSourceVersion.Size = new System.Drawing.Size(100, 21);
            this.cboSourceVersion.TabIndex = 5;
            // 
            // UpgradeConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.grpDatabase.Controls.Add(this.lblSourceVersion);
            this.grpDatabase.Controls.Add(this.cboSourceVersion);
            this.Name = "UpgradeConnection";
            this.grpDatabase.ResumeLayout(false);
            this.grpDatabase.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
