/*
 * Collects the SQL Server connection, database name and target version, and writes them into the
 * DatabaseProperties object that the wizard state holds under "DatabaseProperties". Derived pages
 * call the base Activate, which preselects the stored version the first time the page is shown.
 * From their own Execute they call ReadConnection before any database work. The version list is
 * filled once in the constructor. grpDatabase is protected so that derived pages can place their
 * own controls below the version box.
 */
using Microsoft.Data.SqlClient;
using Renraro;
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller.Dialogs
{
    /// <summary>
    /// Base of the first setup page and the upgrade page: the SQL Server connection, the database name and
    /// the version to install or upgrade to. The pages add their own fields to grpDatabase.
    /// </summary>
    public class ConnectionPage : WizardControlBase
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpServer;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.TextBox txtLogin;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.CheckBox chkEncrypt;
        protected System.Windows.Forms.GroupBox grpDatabase;
        private System.Windows.Forms.Label lblDatabaseName;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.ComboBox cboVersion;

        public ConnectionPage()
        {
            InitializeComponent();
            // The version list must be filled after InitializeComponent, because that is where
            // cboVersion is created; it offers exactly the entries of DBScripts.DBVersions.
            this.cboVersion.Items.AddRange(DBScripts.DBVersions.ToArray());
        }

        /// <summary>
        /// The "as" cast gives null if the state entry is missing or has another type;
        /// Start.Execute puts a new instance there before any connection page is built.
        /// </summary>
        protected DatabaseProperties DbProps => this.Wizard.State["DatabaseProperties"] as DatabaseProperties;

        public override void Activate()
        {
            base.Activate();
            // The selection is set only when nothing is chosen yet, so coming back to this page
            // keeps the user's earlier pick instead of resetting it to the stored version.
            if (this.cboVersion.SelectedItem == null)
                this.cboVersion.SelectedItem = DbProps.Version;
        }

        /// <summary>
        /// Writes the connection, database name and version into the DatabaseProperties. An empty login
        /// means Windows authentication.
        /// </summary>
        protected void ReadConnection()
        {
            // Both required fields are checked before anything is written, so a failed check
            // leaves the DatabaseProperties as they were.
            if (this.txtServer.Text.Trim() == "")
                throw new PUserException("Enter the name of the SQL Server.");
            if (this.txtDatabaseName.Text.Trim() == "")
                throw new PUserException("Enter the name of the database.");

            var scsb = new SqlConnectionStringBuilder();
            scsb.DataSource = this.txtServer.Text.Trim();
            scsb.Encrypt = this.chkEncrypt.Checked;
            // Only the login decides the authentication mode. The password is taken untrimmed, so
            // leading or trailing spaces stay part of it, and it is ignored when the login is
            // empty.
            if (this.txtLogin.Text.Trim() == "")
            {
                scsb.IntegratedSecurity = true;
            }
            else
            {
                scsb.UserID = this.txtLogin.Text.Trim();
                scsb.Password = this.txtPassword.Text;
            }
            DbProps.ConnectionString = scsb.ConnectionString;
            DbProps.DatabaseName = this.txtDatabaseName.Text.Trim();
            // The list is a DropDownList, so the value is either one of DBScripts.DBVersions or
            // null when nothing is selected.
            DbProps.Version = (string)this.cboVersion.SelectedItem;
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
            this.grpServer = new System.Windows.Forms.GroupBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblLogin = new System.Windows.Forms.Label();
            this.txtLogin = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.chkEncrypt = new System.Windows.Forms.CheckBox();
            this.grpDatabase = new System.Windows.Forms.GroupBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.cboVersion = new System.Windows.Forms.ComboBox();
            this.grpServer.SuspendLayout();
            this.grpDatabase.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpServer
            // 
            this.grpServer.Controls.Add(this.lblServer);
            this.grpServer.Controls.Add(this.txtServer);
            this.grpServer.Controls.Add(this.lblLogin);
            this.grpServer.Controls.Add(this.txtLogin);
            this.grpServer.Controls.Add(this.lblPassword);
            this.grpServer.Controls.Add(this.txtPassword);
            this.grpServer.Controls.Add(this.chkEncrypt);
            this.grpServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpServer.Location = new System.Drawing.Point(16, 8);
            this.grpServer.Name = "grpServer";
            this.grpServer.Size = new System.Drawing.Size(528, 104);
            this.grpServer.TabIndex = 0;
            this.grpServer.TabStop = false;
            this.grpServer.Text = "SQL Server";
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(16, 24);
            this.lblServer.Name = "lblServer";
            this.lblServer.TabIndex = 0;
            this.lblServer.Text = "&Server";
            // 
            // txtServer
            // 
            this.txtServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServer.Location = new System.Drawing.Point(136, 21);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(376, 20);
            this.txtServer.TabIndex = 1;
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(16, 50);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.TabIndex = 2;
            this.lblLogin.Text = "&Login (empty: Windows)";
            // 
            // txtLogin
            // 
            this.txtLogin.Location = new System.Drawing.Point(136, 47);
            this.txtLogin.Name = "txtLogin";
            this.txtLogin.Size = new System.Drawing.Size(140, 20);
            this.txtLogin.TabIndex = 3;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(292, 50);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "&Password";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(372, 47);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(140, 20);
            this.txtPassword.TabIndex = 5;
            // 
            // chkEncrypt
            // 
            this.chkEncrypt.AutoSize = true;
            this.chkEncrypt.Location = new System.Drawing.Point(136, 76);
            this.chkEncrypt.Name = "chkEncrypt";
            this.chkEncrypt.TabIndex = 6;
            this.chkEncrypt.Text = "&Encrypt the connection (the server needs a trusted certificate)";
            this.chkEncrypt.UseVisualStyleBackColor = true;
            // 
            // grpDatabase
            // 
            this.grpDatabase.Controls.Add(this.lblDatabaseName);
            this.grpDatabase.Controls.Add(this.txtDatabaseName);
            this.grpDatabase.Controls.Add(this.lblVersion);
            this.grpDatabase.Controls.Add(this.cboVersion);
            this.grpDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDatabase.Location = new System.Drawing.Point(16, 120);
            this.grpDatabase.Name = "grpDatabase";
            this.grpDatabase.Size = new System.Drawing.Size(528, 108);
            this.grpDatabase.TabIndex = 1;
            this.grpDatabase.TabStop = false;
            this.grpDatabase.Text = "Database";
            // 
            // lblDatabaseName
            // 
            this.lblDatabaseName.AutoSize = true;
            this.lblDatabaseName.Location = new System.Drawing.Point(16, 24);
            this.lblDatabaseName.Name = "lblDatabaseName";
            this.lblDatabaseName.TabIndex = 0;
            this.lblDatabaseName.Text = "Database &name";
            // 
            // txtDatabaseName
            // 
            this.txtDatabaseName.Location = new System.Drawing.Point(136, 21);
            this.txtDatabaseName.Name = "txtDatabaseName";
            this.txtDatabaseName.Size = new System.Drawing.Size(200, 20);
            this.txtDatabaseName.TabIndex = 1;
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new System.Drawing.Point(16, 50);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.TabIndex = 2;
            this.lblVersion.Text = "&Version";
            // 
            // cboVersion
            // 
            this.cboVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboVersion.Location = new System.Drawing.Point(136, 47);
            this.cboVersion.Name = "cboVersion";
            this.cboVersion.Size = new System.Drawing.Size(100, 21);
            this.cboVersion.TabIndex = 3;
            // 
            // ConnectionPage
            // 
            // AutoScale is set by the derived page, after it has added its own controls.
            this.Controls.Add(this.grpServer);
            this.Controls.Add(this.grpDatabase);
            this.Name = "ConnectionPage";
            this.Size = new System.Drawing.Size(560, 240);
            this.grpServer.ResumeLayout(false);
            this.grpServer.PerformLayout();
            this.grpDatabase.ResumeLayout(false);
            this.grpDatabase.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
