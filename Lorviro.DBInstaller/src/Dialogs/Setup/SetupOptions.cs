/*
 * Copies the second setup page's choices into the DatabaseProperties in the wizard state. It then
 * lets APP.GetNextSetupForm choose the following page from that state. The constructor fills the
 * collation list and selects entry 0 in both lists. Execute maps entry 0 to an empty string, so a
 * fresh page always means server defaults. The default-location check box starts checked and the
 * path boxes start disabled. Its handler keeps their Enabled state the inverse of the check box.
 */
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller.Dialogs.Setup
{
    /// <summary>
    /// Second setup page: collation, recovery model and file locations of the new database, the
    /// maintenance tasks to create and the service-account password. Next collects the setup warnings and
    /// opens the summary.
    /// </summary>
    public class SetupOptions : WizardControlBase
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpFiles;
        private System.Windows.Forms.Label lblCollation;
        private System.Windows.Forms.ComboBox cboCollation;
        private System.Windows.Forms.Label lblRecoveryModel;
        private System.Windows.Forms.ComboBox cboRecoveryModel;
        private System.Windows.Forms.CheckBox chkUseDefaultLocation;
        private System.Windows.Forms.Label lblDataLocation;
        private System.Windows.Forms.TextBox txtDataLocation;
        private System.Windows.Forms.Label lblLogLocation;
        private System.Windows.Forms.TextBox txtLogLocation;
        private System.Windows.Forms.GroupBox grpTasks;
        private System.Windows.Forms.CheckBox chkUpdateLicense;
        private System.Windows.Forms.CheckBox chkEnableUpdateDatabaseStatisticsTask;
        private System.Windows.Forms.CheckBox chkEnableRebuildDatabaseIndicesTask;
        private System.Windows.Forms.GroupBox grpServiceAccount;
        private System.Windows.Forms.Label lblServiceAccountPassword;
        private System.Windows.Forms.TextBox txtServiceAccountPassword;

        public SetupOptions()
        {
            InitializeComponent();
            this.cboCollation.Items.AddRange(SqlDatabaseCreator.Collations);
            // Selecting index 0 here means SelectedItem is never null in Execute; it needs
            // SqlDatabaseCreator.Collations to have at least one entry, or setting the index
            // throws.
            this.cboCollation.SelectedIndex = 0;
            this.cboRecoveryModel.SelectedIndex = 0;
        }

        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = APP.WIZARDSETUPBANNER;
        }

        public override WizardControlBase Execute()
        {
            // This reads the same state entry that ConnectionPage.DbProps reads; it was written by
            // the earlier pages.
            var dbProps = this.Wizard.State["DatabaseProperties"] as DatabaseProperties;

            // Entry 0 of both lists stands for the server's default.
            dbProps.CollationName = this.cboCollation.SelectedIndex == 0 ? "" : (string)this.cboCollation.SelectedItem;
            // For example, "Full" at index 2 is stored as "Full", while "(Server default)" at
            // index 0 becomes "".
            dbProps.RecoveryModel = this.cboRecoveryModel.SelectedIndex == 0 ? "" : (string)this.cboRecoveryModel.SelectedItem;
            dbProps.UseDefaultLocation = this.chkUseDefaultLocation.Checked;
            // Both paths are stored even when the default location is checked; whoever reads them
            // has to look at UseDefaultLocation first.
            dbProps.DataLocation = this.txtDataLocation.Text.Trim();
            dbProps.LogLocation = this.txtLogLocation.Text.Trim();

            dbProps.EnableUpdateLicenseTask = this.chkUpdateLicense.Checked;
            dbProps.EnableUpdateDatabaseStatisticsTask = this.chkEnableUpdateDatabaseStatisticsTask.Checked;
            dbProps.EnableRebuildDatabaseIndicesTask = this.chkEnableRebuildDatabaseIndicesTask.Checked;
            // An empty box leaves the password to the setup, which makes one for a new service account.
            dbProps.ServiceAccountPassword = this.txtServiceAccountPassword.Text == "" ? null : this.txtServiceAccountPassword.Text;

            return APP.GetNextSetupForm(this.Wizard.State);
        }

        /// <summary>
        /// The handler runs only when the check state changes. The designer starts the box checked
        /// with both path boxes disabled, so the two agree from the first display on.
        /// </summary>
        private void chkUseDefaultLocation_CheckedChanged(object sender, System.EventArgs e)
        {
            this.txtDataLocation.Enabled = !this.chkUseDefaultLocation.Checked;
            this.txtLogLocation.Enabled = !this.chkUseDefaultLocation.Checked;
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
            this.grpFiles = new System.Windows.Forms.GroupBox();
            this.lblCollation = new System.Windows.Forms.Label();
            this.cboCollation = new System.Windows.Forms.ComboBox();
            this.lblRecoveryModel = new System.Windows.Forms.Label();
            this.cboRecoveryModel = new System.Windows.Forms.ComboBox();
            this.chkUseDefaultLocation = new System.Windows.Forms.CheckBox();
            this.lblDataLocation = new System.Windows.Forms.Label();
            this.txtDataLocation = new System.Windows.Forms.TextBox();
            this.lblLogLocation = new System.Windows.Forms.Label();
            this.txtLogLocation = new System.Windows.Forms.TextBox();
            this.grpTasks = new System.Windows.Forms.GroupBox();
            this.chkUpdateLicense = new System.Windows.Forms.CheckBox();
            this.chkEnableUpdateDatabaseStatisticsTask = new System.Windows.Forms.CheckBox();
            this.chkEnableRebuildDatabaseIndicesTask = new System.Windows.Forms.CheckBox();
            this.grpServiceAccount = new System.Windows.Forms.GroupBox();
            this.lblServiceAccountPassword = new System.Windows.Forms.Label();
            this.txtServiceAccountPassword = new System.Windows.Forms.TextBox();
            this.grpFiles.SuspendLayout();
            this.grpTasks.SuspendLayout();
            this.grpServiceAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpFiles
            // 
            this.grpFiles.Controls.Add(this.lblCollation);
            this.grpFiles.Controls.Add(this.cboCollation);
            this.grpFiles.Controls.Add(this.lblRecoveryModel);
            this.grpFiles.Controls.Add(this.cboRecoveryModel);
            this.grpFiles.Controls.Add(this.chkUseDefaultLocation);
            this.grpFiles.Controls.Add(this.lblDataLocation);
            this.grpFiles.Controls.Add(this.txtDataLocation);
            this.grpFiles.Controls.Add(this.lblLogLocation);
            this.grpFiles.Controls.Add(this.txtLogLocation);
            this.grpFiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFiles.Location = new System.Drawing.Point(16, 8);
            this.grpFiles.Name = "grpFiles";
            this.grpFiles.Size = new System.Drawing.Size(528, 128);
            this.grpFiles.TabIndex = 0;
            this.grpFiles.TabStop = false;
            this.grpFiles.Text = "Database";
            // 
            // lblCollation
            // 
            this.lblCollation.AutoSize = true;
            this.lblCollation.Location = new System.Drawing.Point(16, 22);
            this.lblCollation.Name = "lblCollation";
            this.lblCollation.TabIndex = 0;
            this.lblCollation.Text = "&Collation";
            // 
            // cboCollation
            // 
            this.cboCollation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCollation.Location = new System.Drawing.Point(136, 19);
            this.cboCollation.Name = "cboCollation";
            this.cboCollation.Size = new System.Drawing.Size(150, 21);
            this.cboCollation.TabIndex = 1;
            // 
            // lblRecoveryModel
            // 
            this.lblRecoveryModel.AutoSize = true;
            this.lblRecoveryModel.Location = new System.Drawing.Point(300, 22);
            this.lblRecoveryModel.Name = "lblRecoveryModel";
            this.lblRecoveryModel.TabIndex = 2;
            this.lblRecoveryModel.Text = "&Recovery";
            // 
            // cboRecoveryModel
            // 
            this.cboRecoveryModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRecoveryModel.Items.AddRange(new object[] { "(Server default)", "Simple", "Full", "BulkLogged" });
            this.cboRecoveryModel.Location = new System.Drawing.Point(364, 19);
            this.cboRecoveryModel.Name = "cboRecoveryModel";
            this.cboRecoveryModel.Size = new System.Drawing.Size(100, 21);
            this.cboRecoveryModel.TabIndex = 3;
            // 
            // chkUseDefaultLocation
            // 
            this.chkUseDefaultLocation.AutoSize = true;
            this.chkUseDefaultLocation.Checked = true;
            this.chkUseDefaultLocation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseDefaultLocation.Location = new System.Drawing.Point(136, 46);
            this.chkUseDefaultLocation.Name = "chkUseDefaultLocation";
            this.chkUseDefaultLocation.TabIndex = 4;
            this.chkUseDefaultLocation.Text = "Use the server's default &file locations";
            this.chkUseDefaultLocation.UseVisualStyleBackColor = true;
            this.chkUseDefaultLocation.CheckedChanged += new System.EventHandler(this.chkUseDefaultLocation_CheckedChanged);
            // 
            // lblDataLocation
            // 
            this.lblDataLocation.AutoSize = true;
            this.lblDataLocation.Location = new System.Drawing.Point(16, 74);
            this.lblDataLocation.Name = "lblDataLocation";
            this.lblDataLocation.TabIndex = 5;
            this.lblDataLocation.Text = "&Data file (.mdf)";
            // 
            // txtDataLocation
            // 
            this.txtDataLocation.Enabled = false;
            this.txtDataLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDataLocation.Location = new System.Drawing.Point(136, 71);
            this.txtDataLocation.Name = "txtDataLocation";
            this.txtDataLocation.Size = new System.Drawing.Size(376, 20);
            this.txtDataLocation.TabIndex = 6;
            // 
            // lblLogLocation
            // 
            this.lblLogLocation.AutoSize = true;
            this.lblLogLocation.Location = new System.Drawing.Point(16, 100);
            this.lblLogLocation.Name = "lblLogLocation";
            this.lblLogLocation.TabIndex = 7;
            this.lblLogLocation.Text = "Lo&g file (.ldf)";
            // 
            // txtLogLocation
            // 
            this.txtLogLocation.Enabled = false;
            this.txtLogLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogLocation.Location = new System.Drawing.Point(136, 97);
            this.txtLogLocation.Name = "txtLogLocation";
            this.txtLogLocation.Size = new System.Drawing.Size(376, 20);
            this.txtLogLocation.TabIndex = 8;
            // 
            // grpTasks
            // 
            this.grpTasks.Controls.Add(this.chkUpdateLicense);
            this.grpTasks.Controls.Add(this.chkEnableUpdateDatabaseStatisticsTask);
            this.grpTasks.Controls.Add(this.chkEnableRebuildDatabaseIndicesTask);
            this.grpTasks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTasks.Location = new System.Drawing.Point(16, 140);
            this.grpTasks.Name = "grpTasks";
            this.grpTasks.Size = new System.Drawing.Size(528, 48);
            this.grpTasks.TabIndex = 1;
            this.grpTasks.TabStop = false;
            this.grpTasks.Text = "Maintenance tasks";
            // 
            // chkUpdateLicense
            // 
            this.chkUpdateLicense.AutoSize = true;
            this.chkUpdateLicense.Checked = true;
            this.chkUpdateLicense.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdateLicense.Location = new System.Drawing.Point(16, 20);
            this.chkUpdateLicense.Name = "chkUpdateLicense";
            this.chkUpdateLicense.TabIndex = 0;
            this.chkUpdateLicense.Text = "Update &license";
            this.chkUpdateLicense.UseVisualStyleBackColor = true;
            // 
            // chkEnableUpdateDatabaseStatisticsTask
            // 
            this.chkEnableUpdateDatabaseStatisticsTask.AutoSize = true;
            this.chkEnableUpdateDatabaseStatisticsTask.Checked = true;
            this.chkEnableUpdateDatabaseStatisticsTask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableUpdateDatabaseStatisticsTask.Location = new System.Drawing.Point(136, 20);
            this.chkEnableUpdateDatabaseStatisticsTask.Name = "chkEnableUpdateDatabaseStatisticsTask";
            this.chkEnableUpdateDatabaseStatisticsTask.TabIndex = 1;
            this.chkEnableUpdateDatabaseStatisticsTask.Text = "Update database &statistics";
            this.chkEnableUpdateDatabaseStatisticsTask.UseVisualStyleBackColor = true;
            // 
            // chkEnableRebuildDatabaseIndicesTask
            // 
            this.chkEnableRebuildDatabaseIndicesTask.AutoSize = true;
            this.chkEnableRebuildDatabaseIndicesTask.Checked = true;
            this.chkEnableRebuildDatabaseIndicesTask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableRebuildDatabaseIndicesTask.Location = new System.Drawing.Point(336, 20);
            this.chkEnableRebuildDatabaseIndicesTask.Name = "chkEnableRebuildDatabaseIndicesTask";
            this.chkEnableRebuildDatabaseIndicesTask.TabIndex = 2;
            this.chkEnableRebuildDatabaseIndicesTask.Text = "Rebuild database &indices";
            this.chkEnableRebuildDatabaseIndicesTask.UseVisualStyleBackColor = true;
            // 
            // grpServiceAccount
            // 
            this.grpServiceAccount.Controls.Add(this.lblServiceAccountPassword);
            this.grpServiceAccount.Controls.Add(this.txtServiceAccountPassword);
            this.grpServiceAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpServiceAccount.Location = new System.Drawing.Point(16, 192);
            this.grpServiceAccount.Name = "grpServiceAccount";
            this.grpServiceAccount.Size = new System.Drawing.Size(528, 48);
            this.grpServiceAccount.TabIndex = 2;
            this.grpServiceAccount.TabStop = false;
            this.grpServiceAccount.Text = "Service Account";
            // 
            // lblServiceAccountPassword
            // 
            this.lblServiceAccountPassword.AutoSize = true;
            this.lblServiceAccountPassword.Location = new System.Drawing.Point(16, 22);
            this.lblServiceAccountPassword.Name = "lblServiceAccountPassword";
            this.lblServiceAccountPassword.TabIndex = 0;
            this.lblServiceAccountPassword.Text = "&Password (empty: generated)";
            // 
            // txtServiceAccountPassword
            // 
            this.txtServiceAccountPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServiceAccountPassword.Location = new System.Drawing.Point(208, 19);
            this.txtServiceAccountPassword.Name = "txtServiceAccountPassword";
            this.txtServiceAccountPassword.PasswordChar = '*';
            this.txtServiceAccountPassword.Size = new System.Drawing.Size(240, 20);
            this.txtServiceAccountPassword.TabIndex = 1;
            // 
            // SetupOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpFiles);
            this.Controls.Add(this.grpTasks);
            this.Controls.Add(this.grpServiceAccount);
            this.Name = "SetupOptions";
            this.Size = new System.Drawing.Size(560, 248);
            this.grpFiles.ResumeLayout(false);
            this.grpFiles.PerformLayout();
            this.grpTasks.ResumeLayout(false);
            this.grpTasks.PerformLayout();
            this.grpServiceAccount.ResumeLayout(false);
            this.grpServiceAccount.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
