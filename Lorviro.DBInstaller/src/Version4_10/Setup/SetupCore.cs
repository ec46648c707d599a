/*
 * Creates a 4.10 database in three stages. It builds the 2.4 schema, code and metadata with no
 * table data, runs the 4.10 upgrade over that, and then loads either standard clean data or demo
 * data. Both data sets come from the 4.9 scripts and end with the same 4.8 null-value script.
 * DbProps.IncludeDemoData picks the data stage. When updateProgress is not null, it gets one
 * message before the structure is built and one before data is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Lorviro.DBInstaller.Version4_10.Upgrade;

namespace Lorviro.DBInstaller.Version4_10.Setup
{
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state) : base(state) { }

        public override void Setup(Action<string> updateProgress)
        {
            //install V2.4 clean, upgrade to V4.10, and insert the data needed
            if (!DbProps.IncludeDemoData)
            {
                // Each progress call is guarded, so null is a valid updateProgress and simply
                // means no messages.
                if (updateProgress != null)
                    updateProgress("Creating database structure");
                // Both branches build the structure the same way; they differ only in the message
                // text and the data method that follows.
                installV24DbWithouAnyData();
                updateFromV24Db();
                if (updateProgress != null)
                    updateProgress("Inserting default data");
                // Clean data is loaded only in this branch, so a demo install gets the demo
                // scripts and none of the clean ones.
                addTheStandardV49Data();
            }
            else
            {
                if (updateProgress != null)
                    updateProgress("Creating database structure");
                installV24DbWithouAnyData();
                updateFromV24Db();
                if (updateProgress != null)
                    updateProgress("Inserting demo data");
                addDemoData();
            }
        }

        /// <summary>
        /// Passes the shared State to the 4.10 UpgradeCore and calls UpgradeToSelectedVersion with
        /// null. Setup calls it only after installV24DbWithouAnyData has closed its connection.
        /// </summary>
        private void updateFromV24Db()
        {
            UpgradeCore core = new UpgradeCore(State);
            core.UpgradeToSelectedVersion(null);
        }

        ////Clean DB
        private void installV24DbWithouAnyData()
        {
            // The finally closes the connection whether or not the scripts succeed. An exception
            // from any of the three scripts ends Setup before the upgrade and data steps.
            try
            {
                DBU.OpenConnection();
                // Sets date parsing to year-month-day for this session before any script runs.
                DBU.ExecuteNonQuery("SET DATEFORMAT ymd");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
                // Of the 2.4 data scripts, only metadata runs here. Table data comes later from
                // the 4.9 scripts, after the upgrade.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
            }
            finally
            {
                DBU.CloseConnection();
            }
        }

        /// <summary>
        /// Runs only on the clean path, after the 4.10 upgrade. It passes eighteen 4.9 clean-data
        /// scripts to ExecuteScripts as one list, in the order written.
        /// </summary>
        private void addTheStandardV49Data()
        {
            // standard data for V4.9
            List<string> scripts = new List<string>
            {
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Binaries.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Configs.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.FilterMembers.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Filters.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.GroupUsers.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.InfoGroups.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Items.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Languages.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.RemoteConnections.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Remotes.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Sections.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Sections_txt.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.SectionViews.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Specs.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Types.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Types_txt.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.UserLanguages.sql",
                   "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Users.sql"};
            this.ExecuteScripts(scripts);

            //update null values
            List<string> secondstandadscripts = new List<string>
            {
                "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
            };
            // The second ExecuteScripts call keeps the 4.8 null-value script after the whole 4.9
            // list. The demo path ends the same way.
            this.ExecuteScripts(secondstandadscripts);
        }

       private void addDemoData()
        {
            // Setup already calls this only when IncludeDemoData is true. With the check, a call
            // made any other way returns without running a script.
            if (!DbProps.IncludeDemoData)
                return;

            // demo scripts
            List<string> scripts = new List<string>
                                   {
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Languages.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.InfoGroups.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Types.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Types_txt.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Items.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Specs.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Binaries.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.ListSorting.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Configs.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.ConfigSpecs.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.GroupUsers.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Users.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.UserLanguages.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.UserPermits.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.RemoteConnections.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Remotes.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Dictionaries.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.FilterMembers.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Filters.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections_txt.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.SectionViews.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.TaskGlobalSettings.sql",
                                       "DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Tasks.sql"

                                   };
            // The 24 demo scripts are in their own order, not the clean list's: languages, info
            // groups and types come first, and tasks come last.
            this.ExecuteScripts(scripts);

            //update null values
            List<string> secondScript = new List<string>
            {
                "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
            };
            // The same 4.8 null-value script as the clean path, run only after all demo data.
            this.ExecuteScripts(secondScript);
        }
    }
}
