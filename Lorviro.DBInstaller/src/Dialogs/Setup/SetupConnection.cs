/*
 * Setup's first page. It adds the demo-data choice to the shared connection fields. On Next it
 * stores everything into the DatabaseProperties and asks the server whether the database already
 * exists. Only a new name leads on to SetupOptions.
 */
using Renraro;
using Renraro.Win;
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller.Dialogs.Setup
{
    /// <summary>
    /// First setup page: the server, the name of the new database, the version to set up and whether it
    /// gets demo data. The database must not exist yet.
    /// </summary>
    public class SetupConnection : ConnectionPage
    {
        private System.Windows.Forms.CheckBox chkIncludeDemoData;

        public SetupConnection()
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();

            this.Wizard.BannerText = APP.WIZARDSETUPBANNER;
        }

        public override WizardControlBase Execute()
        {
            ReadConnection();
            // This value and the connection values are stored before the existence check, so they
            // stay set even when the check rejects the name.
            DbProps.IncludeDemoData = this.chkIncludeDemoData.Checked;

            bool exists = false;
            // The lambda writes the captured local while the wait cursor is shown, and the result
            // is tested afterwards.
            Busy.ShowWaitCursorFor(() => exists = new SqlDatabaseCreator(DbProps.ConnectionString).Exists(DbProps.DatabaseName));
            if (exists)
                throw new PUserException(string.Format("The database '{0}' already exists!", DbProps.DatabaseName));

            return new SetupOptions();
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.chkIncludeDemoData = new System.Windows.Forms.CheckBox();
            this.grpDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkIncludeDemoData
            // 
            this.chkIncludeDemoData.AutoSize = true;
            this.chkIncludeDemoData.Location = new System.Drawing.Point(136, 76);
            this.chkIncludeDemoData.Name = "chkIncludeDemoData";
            this.chkIncludeDemoData.TabIndex = 4;
            this.chkIncludeDemoData.Text = "Include &demo data";
            this.chkIncludeDemoData.UseVisualStyleBackColor = true;
            // 
            // SetupConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.grpDatabase.Controls.Add(this.chkIncludeDemoData);
            this.Name = "SetupConnection";
            this.grpDatabase.ResumeLayout(false);
            this.grpDatabase.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
