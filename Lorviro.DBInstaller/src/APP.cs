/*
 * Holds the installer's product strings and the supported database version range, and picks the
 * next wizard page for setup and upgrade. The static constructor reads DBScripts.DBVersions: the
 * first entry becomes MinimumRequiredRenraroVersion, the last becomes NewestVersion and the one
 * before it becomes SecondNewestVersion, so the list needs at least two entries. GetNextSetupForm
 * and GetNextUpgradeForm both read the chosen DatabaseProperties from the shared wizard state
 * dictionary and query the database under a wait cursor. They write their findings back into that
 * dictionary under fixed string keys and return the page that follows.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lorviro.DBInstaller.Data;
using Lorviro.DBInstaller.Dialogs.Setup;
using Lorviro.DBInstaller.Dialogs.Upgrade;
using Renraro;
using Renraro.Win;
using Renraro.Win.Wizard;

namespace Lorviro.DBInstaller {
    public static class APP {
        public const string ProductName    = @"Renraro Database Installer";
        public const string DisplayVersion = @"2026-R2";

        public static System.Version  MinimumRequiredSqlVersion    = SqlServerVersion.SqlServer2017;
        public static System.Version  MinimumRequiredRenraroVersion;

        public static string BuildScript_BuildVersion {
            get {
                return getBuildNo();
            }
        }

        public static string BuildScript_PackageVersion {
            get {
                return  "(build " + getBuildNo() + ")";
            }
        }

        private static string getBuildNo() {
            System.Reflection.Assembly assembly = typeof(APP).Assembly;
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            Version version = new Version(fileInfo.ProductVersion);
            return version.ToString();
        }

        /// <summary>
        /// Evaluated once when the type is initialized, so getBuildNo runs as soon as APP is first
        /// used.
        /// </summary>
        public static string ProductVersionName = ProductName + @" " + DisplayVersion + " (" + getBuildNo() + @")";
        public static string WIZARDSETUPBANNER   = ProductName + Environment.NewLine + @"Setup new database";
        public static string WIZARDUPGRADEBANNER = ProductName + Environment.NewLine + @"Upgrade existing Database";

        // Versions
        public static System.Version NewestVersion;
        public static System.Version SecondNewestVersion;

        public static bool CanUpgrade = true;

        public static bool CanInstall = true;

        static APP() {

            MinimumRequiredRenraroVersion = new Version(DBScripts.DBVersions.First());
            NewestVersion = new Version(DBScripts.DBVersions.Last());
            SecondNewestVersion = new Version(DBScripts.DBVersions[DBScripts.DBVersions.Count-2]);
        }



        /// <summary>
        /// Expects state["DatabaseProperties"] to hold a DatabaseProperties whose Version string
        /// parses as a Version; the setup warnings found for that version are stored under
        /// "Messages" before SetupSummary is returned.
        /// </summary>
        public static WizardControlBase GetNextSetupForm(IDictionary state) {

            Busy.ShowWaitCursorFor(() => {
                DBSetupBase updater = new DBSetupBase(state, CancellationToken.None);
                DatabaseProperties props = state["DatabaseProperties"] as DatabaseProperties;
                Version wantedVersion = new Version(props.Version);
                state["Messages"] = updater.InvestigateForSetupWarnings(wantedVersion);
            });

            return new SetupSummary();
        }

        public static WizardControlBase GetNextUpgradeForm(IDictionary state) {

            Busy.ShowWaitCursorFor(() => {

                DBSetupBase _updater = new DBSetupBase(state, CancellationToken.None);

                Version currentVersion = _updater.CurrentVersion;

                DatabaseProperties props = state["DatabaseProperties"] as DatabaseProperties;
                Version wantedVersion = new Version(props.Version);
                // The order of checks matters: downgrades and no-op upgrades are rejected first,
                // so the unavailable-database check below is reached only when the wanted version
                // is above the current one.
                if (wantedVersion < currentVersion) {
                    throw new PUserException("You cannot downgrade the database to an earlier version!");
                }
                if (wantedVersion == currentVersion) {
                    throw new PUserException(String.Format("The database does not need to be upgraded, it is already version '{0}'", currentVersion));
                }

                // A current version of 0.0 is treated as a database that cannot be read. The last
                // successful version is fetched only for the error message, and no state is
                // updated.
                if (currentVersion.ToString() == "0.0") {
                    var lastSuccessfulVersion = _updater.getLastSuccessFulDatabaseVersion();

                    throw new Exception(
                        @"The installer has detected that you database is unavailable!" + Environment.NewLine +
                        @"This is most likely due to a database upgrade already running or an upgrade that has ended with a failure." + Environment.NewLine + Environment.NewLine +
                        $"The database was last successfully upgraded to version {lastSuccessfulVersion}." + Environment.NewLine +
                        @"It is advised that you restore the database from a previous backup and run the upgrade again!" + Environment.NewLine +
                        @"Contact Renraro support if you have any questions!");
                }

                updateState(state, _updater, wantedVersion);
            });

            return new UpgradeScheduledTasks();
        }

        /// <summary>
        /// Stores the upgrade warnings, the enabled state of three logging trigger kinds, the
        /// default collation and whether the specs view is indexed into the wizard state for the
        /// upgrade pages that follow.
        /// </summary>
        private static void updateState(IDictionary state, DBSetupBase upg, Version wantedVersion) {
            state[@"Messages"] = upg.InvestigateForUpgradeWarnings(wantedVersion);
            state[@"LoggingTriggersEnabled"] = upg.IsLoggingTriggersEnabled(LoggingTrigger.ItemsAndSpecs);
            state[@"BinaryLoggingTriggerEnabled"] = upg.IsLoggingTriggersEnabled(LoggingTrigger.Binaries);
            state[@"DefaultCollation"] = upg.GetDefaultCollation();
            state[@"SpecsAllViewIsIndexed"] = upg.IsSpecsAllViewIndexed();
            state[@"ItemTriggersEnabled"] = upg.IsLoggingTriggersEnabled(LoggingTrigger.ItemTriggers);
        }
    }
}
