/*
 * Builds a new database in three stages. It installs the schema, code and metadata of the older
 * version, upgrades them through UpgradeCore using the same State, then loads either demo data or
 * the standard data, as DbProps.IncludeDemoData decides. The structure steps are identical in both
 * branches; only the data scripts differ. Each data set is a fixed list of embedded resource
 * script names handed to ExecuteScripts, and the demo path also runs two trigger-enabling scripts
 * at the end.
 */
using System;
using System.Collections;
using Lorviro.DBInstaller.Version4_7.Upgrade;

namespace Lorviro.DBInstaller.Version4_7.Setup
{
    /// <summary>
    /// Fresh-database setup; the state dictionary goes to the base class and is handed on to the
    /// upgrade step.
    /// </summary>
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state)
            : base(state)
        { }

        /// <summary>
        /// Creates a RENRARO_DB instance of the specified version from scratch, including metadata and necessary data.
        /// </summary>
        public override void Setup(Action<string> updateProgress)
        {
            // Both branches create and upgrade the structure the same way; the flag decides only
            // which data set follows and which progress text is shown.
            if (DbProps.IncludeDemoData)
            {

                updateProgress?.Invoke("Creating database structure");

                // Install the empty V2_4 database
                installV24DbWithouAnyData();

                // Upgrade the V2_4 database up and including V4_7
                updateV24DbToV47();

                // Add data
                updateProgress?.Invoke("Inserting demo data");
                addv47DemoData();
            }
            else
            {

                updateProgress?.Invoke("Creating database structure");

                // Install the empty V2_4 database
                installV24DbWithouAnyData();

                // Upgrade the V2_4 database up and including V4_7
                updateV24DbToV47();

                // Add data
                updateProgress?.Invoke("Inserting default data");
                // Runs after the upgrade, so the Clean scripts act on the upgraded schema rather
                // than the older one.
                addTheStandardV47Data();
            }
        }

        private void updateV24DbToV47()
        {
            // The upgrade is built from this instance's State, so it reads the same settings
            // dictionary this setup was given.
            UpgradeCore upgrade = new UpgradeCore(State);
            upgrade.UpgradeToSelectedVersion();
        }

        private void installV24DbWithouAnyData()
        {
            try
            {
                // The connection is opened explicitly so that SET DATEFORMAT, a session setting,
                // applies to the session in which the following scripts run.
                DBU.OpenConnection();

                // Sets the date format, so that operations like insert and updates compile
                DBU.ExecuteNonQuery("SET DATEFORMAT ymd");

                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
            }
            finally
            {
                // Closed even when a script throws, so a failed install does not leave the
                // connection open.
                DBU.CloseConnection();
            }
        }

        /// <summary>
        /// Firstly empties the database and then adds back the standard V4_7 data.
        /// </summary>
        private void addTheStandardV47Data()
        {
            var scripts = new System.Collections.Generic.List<string>
            {
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Binaries.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Configs.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.FilterMembers.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Filters.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.GroupUsers.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.InfoGroups.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Items.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Languages.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.RemoteConnections.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Remotes.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Sections.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Sections_txt.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.SectionViews.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Specs.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Types.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Types_txt.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.UserLanguages.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Users.sql"
            };

            ExecuteScripts(scripts);
        }

        /// <summary>
        /// Adds demo data. No scripts should be executed if no demo data is required.
        /// </summary>
        private void addv47DemoData()
        {
            // Setup calls this only when the flag is set; the guard makes the method do nothing
            // whenever the flag is off.
            if (DbProps.IncludeDemoData == false) return;

            // The demo list follows its own order, with Languages, InfoGroups and Types ahead of
            // Items and Specs, and ExecuteScripts receives the scripts in exactly this sequence.
            System.Collections.Generic.List<string> scripts = new System.Collections.Generic.List<string>()
            {
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Languages.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.InfoGroups.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Types.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Types_txt.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Items.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Specs.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Binaries.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.ListSorting.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Configs.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.ConfigSpecs.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.GroupUsers.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Users.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.UserLanguages.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.UserPermits.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.RemoteConnections.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Remotes.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Dictionaries.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.FilterMembers.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Filters.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Sections.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Sections_txt.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.SectionViews.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.TaskGlobalSettings.sql",
                "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Tasks.sql",
            };

            // The two trigger scripts below run only after all demo data is in, and only on the
            // demo path, so the standard-data path leaves triggers as the upgrade left them.
            ExecuteScripts(scripts);

            // Enable triggers
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
        }

    }
}
