/*
 * Builds a new 4.8.2 database in layers. It installs the 2.4 schema, code and metadata, then runs
 * the 4.8.2 UpgradeCore on the same State, then loads the data set. Both branches of Setup share
 * the structure steps and differ only in the data they load: the demo set, or the standard clean
 * set, both from the 4.7 script folder. Either data step ends with the 4.8 language null-value
 * script. Progress text is reported through an optional callback before the structure step and
 * before the data step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorviro.DBInstaller.Version4_8_2.Upgrade;

namespace Lorviro.DBInstaller.Version4_8_2.Setup
{
    /// <summary>
    /// Summary description for Setup.
    /// </summary>
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state) : base(state) { }

        /// <summary>
        /// updateProgress may be null; the null-conditional invoke then skips the report without
        /// failing.
        /// </summary>
        public override void Setup(Action<string> updateProgress)
        {
            if (DbProps.IncludeDemoData)
            {
                updateProgress?.Invoke("Creating database structure");
                // The structure must exist and be upgraded before any data script runs, so this
                // order is the same in both branches.
                installV24DbWithouAnyData();
                updateV24DbToV482();
                updateProgress?.Invoke("Inserting demo data");
                addv47DemoData(); 
            }
            else
            {
                updateProgress?.Invoke("Creating database structure");
                installV24DbWithouAnyData();
                updateV24DbToV482();
                updateProgress?.Invoke("Inserting default data");
                addTheStandardV47Data();
            }
        }

        private void updateV24DbToV482()
        {
            // The upgrade gets the same State dictionary, so it sees the same flags and settings
            // as this setup.
            Upgrade.UpgradeCore core = new Upgrade.UpgradeCore(State);
            core.UpgradeToSelectedVersion(null);
        }

        private void installV24DbWithouAnyData()
        {
            try
            {
                // The connection is closed in finally even when a script fails. The exception then
                // propagates and Setup stops before the upgrade runs.
                DBU.OpenConnection();
                // SET DATEFORMAT ymd applies to this session, so date literals in the scripts that
                // follow are read as year-month-day.
                DBU.ExecuteNonQuery("SET DATEFORMAT ymd");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
            }
            finally
            {
                DBU.CloseConnection();
            }

        }

        private void addTheStandardV47Data()
        {
            // The standard data set consists of the 4.7 Clean scripts, one per table, passed to
            // ExecuteScripts in this listed order.
            var addStandardData = new List<string> {
            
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
            "DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Users.sql" };

            ExecuteScripts(addStandardData);
            // The language null-value script lives in the 4.8 folder and is run in its own call
            // after the main data set.
            var addLastMinMaxForV482 = new List<string>
            { 
            "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
            };
            ExecuteScripts(addLastMinMaxForV482);
        }

        private void addv47DemoData()
        {
            // This method returns without loading anything when demo data is off. Setup already
            // reaches it only in the demo branch.
            if (!DbProps.IncludeDemoData) return;

            // The demo data set consists of the 4.7 Demo scripts. Unlike the standard set, it adds
            // list sorting, config specs, user permits, dictionaries and task scripts.
            var addDemoData = new List<string> {
            // Demo Set - Languages and infogroups could be included in EmptydataSet, 
            // but I folded them in, to make it easior to inspect the DemoSet.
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
            "DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Tasks.sql"
            };

            // Demo rows go in first, and the 4.8 language null-value script runs afterwards on top
            // of them, as it does for the standard set.
            ExecuteScripts(addDemoData);
            var addLastMinMaxForV482 = new List<string>
            { 
            "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
            };

            ExecuteScripts(addLastMinMaxForV482);
        }
    }
}
