/*
 * Upgrade wizard page whose two overrides share one DatabaseProperties object taken from the
 * wizard's State. Activate looks up three existing scheduled tasks through SystemTaskHelper, sets
 * each checkbox from the task or from the stored flag, and fills the service account boxes.
 * Execute, run when the user moves on, copies the three checkbox states into the same object,
 * replaces the password only when the box no longer holds the placeholder, and hands back an
 * UpgradeSummary page as the next step. Activate must run before Execute, since Execute relies on
 * the password box holding either the stored value or the placeholder.
 */
using System.Windows.Forms;

using Renraro.Lib;
using Renraro.Win.Wizard;
using Renraro.Scheduling;



namespace Lorviro.DBInstaller.Dialogs.Upgrade
{
    /// <summary>
    /// Wizard page that seeds three task checkboxes from existing scheduled tasks or saved
    /// properties, and writes the choices plus any new password back to the shared
    /// DatabaseProperties.
    /// </summary>
    public class UpgradeScheduledTasks : WizardControlBase
    {
        /// <summary>
        /// Disposed in Dispose only when non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Despite its name, this group is captioned Licensing and holds only chkUpdateLicense; the
        /// two maintenance checkboxes sit in groupBox1.
        /// </summary>
        private System.Windows.Forms.GroupBox grpDatabaseMaintenance;
        private System.Windows.Forms.CheckBox chkUpdateLicense;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkEnableRebuildDatabaseIndicesTask;
        private System.Windows.Forms.CheckBox chkEnableUpdateDatabaseStatisticsTask;
        private System.Windows.Forms.GroupBox grpServiceAccount;
        private System.Windows.Forms.TextBox txtServiceAccountUserName;
        private System.Windows.Forms.Label lblServiceAccountPassword;
        private System.Windows.Forms.TextBox txtServiceAccountPassword;
        private System.Windows.Forms.Label lblServiceAccountUserName;

        public UpgradeScheduledTasks()
        {
            InitializeComponent();
        }
        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = APP.WIZARDUPGRADEBANNER;
            // Next is enabled at once because nothing on this page is validated before Execute.
            this.Wizard.NextEnabled = true;

            // The page expects the wizard state to hold DatabaseProperties under this key; a
            // missing entry makes the cast yield null and the property reads below throw.
            var dbProps = this.Wizard.State["DatabaseProperties"] as DatabaseProperties;

            // One task variable is reused for all three lookups, each taking dbProps as its
            // argument; every branch sets its checkbox, so the designer's checked defaults never
            // survive Activate.
            Task task = SystemTaskHelper.GetUpdateLicenseTask(dbProps);

            // An existing license task's Enabled state wins over the saved property; the property
            // is used only when no such task is found.
            if (task == null)
            {
                this.chkUpdateLicense.Checked = dbProps.EnableUpdateLicenseTask;
            }
            else
            {
                this.chkUpdateLicense.Checked = task.Enabled;
            }

            task = SystemTaskHelper.GetRebuildIndexesTask(dbProps);
            if (task == null)
            {
                this.chkEnableRebuildDatabaseIndicesTask.Checked = dbProps.EnableRebuildDatabaseIndicesTask;
            }
            else
            {
                this.chkEnableRebuildDatabaseIndicesTask.Checked = task.Enabled;
            }

            task = SystemTaskHelper.GetUpdateStatisticsTask(dbProps);
            if (task == null)
            {
                this.chkEnableUpdateDatabaseStatisticsTask.Checked = dbProps.EnableUpdateDatabaseStatisticsTask;
            }
            else
            {
                this.chkEnableUpdateDatabaseStatisticsTask.Checked = task.Enabled;
            }

            // The user name box is read-only and only ever shows this fixed text; Execute never
            // reads it back.
            this.txtServiceAccountUserName.Text = "ServiceAccount";
            // A stored password is shown as is (masked by PasswordChar); otherwise the placeholder
            // stands in so Execute can tell the field was not edited.
            this.txtServiceAccountPassword.Text = dbProps.ServiceAccountPassword ?? "*****";
        }

        /// <summary>
        /// Runs when the user advances and reads State again rather than keeping the object from
        /// Activate.
        /// </summary>
        public override WizardControlBase Execute()
        {
            // A missing or mistyped State entry yields null here, so the first assignment below
            // throws.
            var dbProps = this.Wizard.State["DatabaseProperties"] as DatabaseProperties;

            // Checkbox values are written back unconditionally, so each property ends up matching
            // what the page showed.
            dbProps.EnableUpdateLicenseTask = this.chkUpdateLicense.Checked;
            dbProps.EnableRebuildDatabaseIndicesTask = this.chkEnableRebuildDatabaseIndicesTask.Checked;
            dbProps.EnableUpdateDatabaseStatisticsTask = this.chkEnableUpdateDatabaseStatisticsTask.Checked;

            // "*****" is the placeholder Activate shows when no password is stored, so leaving it
            // untouched keeps the stored password; any other text, including an empty box,
            // replaces it.
            if (this.txtServiceAccountPassword.Text != "*****")
            {
                // For example, with a stored password "abc", the box shows "abc"; leaving it
                // untouched writes the same "abc" back, while clearing the box stores an empty
                // string.
                dbProps.ServiceAccountPassword = this.txtServiceAccountPassword.Text;
            }

            // A fresh UpgradeSummary is built on each call, so that page starts without state of
            // its own.
            return new UpgradeSummary();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path (disposing true) releases the container; the base class
            // handles the controls themselves.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpDatabaseMaintenance = new System.Windows.Forms.GroupBox();
            this.chkUpdateLicense = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkEnableRebuildDatabaseIndicesTask = new System.Windows.Forms.CheckBox();
            this.chkEnableUpdateDatabaseStatisticsTask = new System.Windows.Forms.CheckBox();
            this.grpServiceAccount = new System.Windows.Forms.GroupBox();
            this.txtServiceAccountUserName = new System.Windows.Forms.TextBox();
            this.lblServiceAccountUserName = new System.Windows.Forms.Label();
            this.lblServiceAccountPassword = new System.Windows.Forms.Label();
            this.txtServiceAccountPassword = new System.Windows.Forms.TextBox();
            this.grpDatabaseMaintenance.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpServiceAccount.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDatabaseMaintenance
            // 
            this.grpDatabaseMaintenance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDatabaseMaintenance.Controls.Add(this.chkUpdateLicense);
            this.grpDatabaseMaintenance.Location = new System.Drawing.Point(16, 116);
            this.grpDatabaseMaintenance.Name = "grpDatabaseMaintenance";
            this.grpDatabaseMaintenance.Size = new System.Drawing.Size(464, 72);
            this.grpDatabaseMaintenance.TabIndex = 1;
            this.grpDatabaseMaintenance.TabStop = false;
            this.grpDatabaseMaintenance.Text = "Licensing";
            // 
            // chkUpdateLicense
            // 
            this.chkUpdateLicense.AutoSize = true;
            this.chkUpdateLicense.Checked = true;
            this.chkUpdateLicense.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdateLicense.Location = new System.Drawing.Point(16, 32);
            this.chkUpdateLicense.Name = "chkUpdateLicense";
            this.chkUpdateLicense.Size = new System.Drawing.Size(154, 17);
            this.chkUpdateLicense.TabIndex = 0;
            this.chkUpdateLicense.Text = "Enable update &license task";
            this.chkUpdateLicense.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.chkEnableRebuildDatabaseIndicesTask);
            this.groupBox1.Controls.Add(this.chkEnableUpdateDatabaseStatisticsTask);
            this.groupBox1.Location = new System.Drawing.Point(16, 194);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 100);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Database Maintenance";
            // 
            // chkEnableRebuildDatabaseIndicesTask
            // 
            this.chkEnableRebuildDatabaseIndicesTask.AutoSize = true;
            this.chkEnableRebuildDatabaseIndicesTask.Checked = true;
            this.chkEnableRebuildDatabaseIndicesTask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableRebuildDatabaseIndicesTask.Location = new System.Drawing.Point(16, 60);
            this.chkEnableRebuildDatabaseIndicesTask.Name = "chkEnableRebuildDatabaseIndicesTask";
            this.chkEnableRebuildDatabaseIndicesTask.Size = new System.Drawing.Size(199, 17);
            this.chkEnableRebuildDatabaseIndicesTask.TabIndex = 1;
            this.chkEnableRebuildDatabaseIndicesTask.Text = "Enable &rebuild database indices task";
            this.chkEnableRebuildDatabaseIndicesTask.UseVisualStyleBackColor = true;
            // 
            // chkEnableUpdateDatabaseStatisticsTask
            // 
            this.chkEnableUpdateDatabaseStatisticsTask.AutoSize = true;
            this.chkEnableUpdateDatabaseStatisticsTask.Checked = true;
            this.chkEnableUpdateDatabaseStatisticsTask.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnableUpdateDatabaseStatisticsTask.Location = new System.Drawing.Point(16, 32);
            this.chkEnableUpdateDatabaseStatisticsTask.Name = "chkEnableUpdateDatabaseStatisticsTask";
            this.chkEnableUpdateDatabaseStatisticsTask.Size = new System.Drawing.Size(208, 17);
            this.chkEnableUpdateDatabaseStatisticsTask.TabIndex = 0;
            this.chkEnableUpdateDatabaseStatisticsTask.Text = "Enable &update database statistics task";
            this.chkEnableUpdateDatabaseStatisticsTask.UseVisualStyleBackColor = true;
            // 
            // grpServiceAccount
            // 
            this.grpServiceAccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpServiceAccount.Controls.Add(this.lblServiceAccountPassword);
            this.grpServiceAccount.Controls.Add(this.txtServiceAccountPassword);
            this.grpServiceAccount.Controls.Add(this.lblServiceAccountUserName);
            this.grpServiceAccount.Controls.Add(this.txtServiceAccountUserName);
            this.grpServiceAccount.Location = new System.Drawing.Point(16, 16);
            this.grpServiceAccount.Name = "grpServiceAccount";
            this.grpServiceAccount.Size = new System.Drawing.Size(464, 94);
            this.grpServiceAccount.TabIndex = 0;
            this.grpServiceAccount.TabStop = false;
            this.grpServiceAccount.Text = "Service Account";
            // 
            // txtServiceAccountUserName
            // 
            this.txtServiceAccountUserName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtServiceAccountUserName.Location = new System.Drawing.Point(19, 48);
            this.txtServiceAccountUserName.Name = "txtServiceAccountUserName";
            this.txtServiceAccountUserName.ReadOnly = true;
            this.txtServiceAccountUserName.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtServiceAccountUserName.Size = new System.Drawing.Size(174, 20);
            this.txtServiceAccountUserName.TabIndex = 1;
            // 
            // lblServiceAccountUserName
            // 
            this.lblServiceAccountUserName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblServiceAccountUserName.AutoSize = true;
            this.lblServiceAccountUserName.Location = new System.Drawing.Point(16, 32);
            this.lblServiceAccountUserName.Name = "lblServiceAccountUserName";
            this.lblServiceAccountUserName.Size = new System.Drawing.Size(60, 13);
            this.lblServiceAccountUserName.TabIndex = 0;
            this.lblServiceAccountUserName.Text = "User Name";
            // 
            // lblServiceAccountPassword
            // 
            this.lblServiceAccountPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblServiceAccountPassword.AutoSize = true;
            this.lblServiceAccountPassword.Location = new System.Drawing.Point(205, 32);
            this.lblServiceAccountPassword.Name = "lblServiceAccountPassword";
            this.lblServiceAccountPassword.Size = new System.Drawing.Size(53, 13);
            this.lblServiceAccountPassword.TabIndex = 2;
            this.lblServiceAccountPassword.Text = "&Password";
            // 
            // txtServiceAccountPassword
            // 
            this.txtServiceAccountPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServiceAccountPassword.Location = new System.Drawing.Point(208, 48);
            this.txtServiceAccountPassword.Name = "txtServiceAccountPassword";
            this.txtServiceAccountPassword.PasswordChar = '*';
            this.txtServiceAccountPassword.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtServiceAccountPassword.Size = new System.Drawing.Size(240, 20);
            this.txtServiceAccountPassword.TabIndex = 3;
            // 
            // UpgradeScheduledTasks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpServiceAccount);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpDatabaseMaintenance);
            this.Name = "UpgradeScheduledTasks";
            this.Size = new System.Drawing.Size(496, 352);
            this.grpDatabaseMaintenance.ResumeLayout(false);
            this.grpDatabaseMaintenance.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpServiceAccount.ResumeLayout(false);
            this.grpServiceAccount.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
