/*
 * Drives the installer wizard page by page as a user would. Fields are filled by control name, and
 * Next is clicked through WizardDialog.NextClick. A timer captures and closes any message box the
 * click raises, so the test never blocks. The DatabaseProperties object in the dialog's State is
 * the shared result that the pages fill in and the summary reads.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Lorviro.DBInstaller.Dialogs;
using Lorviro.DBInstaller.Dialogs.Setup;
using Lorviro.DBInstaller.Dialogs.Upgrade;
using Microsoft.Data.SqlClient;
using Renraro.Win;
using Xunit;

namespace Lorviro.DBInstaller.Tests
{
    /// <summary>
    /// The installer wizard's pages driven through WizardDialog, against the SQL Server stand-in where a server is
    /// needed. Run under xvfb-run.
    /// </summary>
    public class WizardTests
    {
        [Fact]
        public void Setup_CarriesThePageFieldsIntoDatabaseProperties()
        {
            using (var server = new StandIn())
            {
                var wd = startWizard();
                // A null result means no message box appeared and the page moved on; with no
                // choice made, Start leads to the setup connection page.
                Assert.Null(next(wd));
                Assert.IsType<SetupConnection>(wd.WizardControl);
                set(wd, "txtServer", "127.0.0.1," + server.Port);
                set(wd, "txtLogin", "sa");
                set(wd, "txtDatabaseName", "NewDb");
                find<CheckBox>(wd, "chkIncludeDemoData").Checked = true;
                // This Next connects to the server at the given port, so the StandIn process must
                // be running; the unreachable-server test shows that a failed connection keeps the
                // page.
                Assert.Null(next(wd));

                Assert.IsType<SetupOptions>(wd.WizardControl);
                find<ComboBox>(wd, "cboCollation").SelectedIndex = 1;
                find<ComboBox>(wd, "cboRecoveryModel").SelectedItem = "Full";
                find<CheckBox>(wd, "chkUseDefaultLocation").Checked = false;
                set(wd, "txtDataLocation", "/data/NewDb.mdf");
                find<CheckBox>(wd, "chkUpdateLicense").Checked = false;
                set(wd, "txtServiceAccountPassword", "Secret1");
                Assert.Null(next(wd));

                Assert.IsType<SetupSummary>(wd.WizardControl);
                var props = (DatabaseProperties)wd.State["DatabaseProperties"];
                Assert.Equal("127.0.0.1," + server.Port, new SqlConnectionStringBuilder(props.ConnectionString).DataSource);
                Assert.Equal("NewDb", props.DatabaseName);
                Assert.True(props.IncludeDemoData);
                // Collation is picked by index into SqlDatabaseCreator.Collations, so index 1 maps
                // to that list's second entry.
                Assert.Equal(SqlDatabaseCreator.Collations[1], props.CollationName);
                Assert.Equal("Full", props.RecoveryModel);
                Assert.False(props.UseDefaultLocation);
                Assert.Equal("/data/NewDb.mdf", props.DataLocation);
                Assert.False(props.EnableUpdateLicenseTask);
                // No page in this test touches this option, so its default is on.
                Assert.True(props.EnableRebuildDatabaseIndicesTask);
                Assert.Equal("Secret1", props.ServiceAccountPassword);
                // No page field sets the version; it arrives as 6.0.
                Assert.Equal("6.0", props.Version);
                Assert.Contains("Database Name: NewDb", find<TextBox>(wd, "txtSummary").Text);
            }
        }

        [Fact]
        public void Upgrade_GoesFromStartThroughTheUpgradePages()
        {
            using (var server = new StandIn("--seed", "Renraro=5.9"))
            {
                var wd = startWizard();
                find<RadioButton>(wd, "rdoUpgrade").Checked = true;
                Assert.Null(next(wd));
                Assert.IsType<UpgradeConnection>(wd.WizardControl);
                set(wd, "txtServer", "127.0.0.1," + server.Port);
                set(wd, "txtLogin", "sa");
                set(wd, "txtDatabaseName", "Renraro");
                Assert.Null(next(wd));

                Assert.IsType<UpgradeScheduledTasks>(wd.WizardControl);
                Assert.Null(next(wd));
                Assert.IsType<UpgradeSummary>(wd.WizardControl);
                Assert.Contains("to version 6.0", find<TextBox>(wd, "txtSummary").Text);
            }
        }

        [Fact]
        public void EmptyDatabaseName_IsReportedAndThePageStays()
        {
            var wd = startWizard();
            next(wd);
            set(wd, "txtServer", "127.0.0.1,1");

            // The database name is checked before any connection attempt, so the address does not
            // matter here.
            Assert.Equal("Enter the name of the database.", next(wd));
            Assert.IsType<SetupConnection>(wd.WizardControl);
        }

        [Fact]
        public void UnreachableServer_IsReportedAndThePageStays()
        {
            var wd = startWizard();
            next(wd);
            set(wd, "txtServer", "127.0.0.1,1");
            set(wd, "txtDatabaseName", "NewDb");

            // With a name given, the connection attempt fails, the exception type appears in the
            // shown message, and the page stays for correction.
            Assert.Contains("SqlException", next(wd));
            Assert.IsType<SetupConnection>(wd.WizardControl);
        }

        private static WizardDialog startWizard()
        {
            var wd = new WizardDialog();
            wd.WizardControl = new Start();
            return wd;
        }

        /// <summary>
        /// Clicks Next and returns the text of the message box the wizard showed (closing it), or null.
        /// </summary>
        private static string next(WizardDialog wd)
        {
            string shown = null;
            // The timer ticks on the UI thread only while a message loop pumps. The modal message
            // box opened inside NextClick supplies that loop, and the tick closes the box so that
            // NextClick can return.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Any open form other than the wizard is taken to be the message box just shown.
                foreach (Form form in Application.OpenForms)
                {
                    if (form == wd)
                        continue;
                    // The message text is read by reflection from a private msgbox_text field when
                    // the form type has one; otherwise the form's title is used.
                    shown = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form) ?? form.Text;
                    form.Close();
                    break;
                }
            };
            timer.Start();
            wd.NextClick();
            // Disposed once NextClick returns, so no later tick can close an unrelated form.
            timer.Dispose();
            return shown;
        }

        /// <summary>
        /// Searches all nested controls and takes the first one with the name; a missing name
        /// throws.
        /// </summary>
        private static T find<T>(WizardDialog wd, string name) where T : Control => (T)wd.Controls.Find(name, true)[0];

        private static void set(WizardDialog wd, string name, string text) => find<TextBox>(wd, name).Text = text;
    }
}
