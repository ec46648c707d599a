/*
 * Builds a new 4.9 database in layers. It installs the 2.4 schema, code and metadata, then runs
 * the 4.9 UpgradeCore on the same State, then loads either the 4.9 demo data set or the 4.9
 * standard clean set. Either data step ends with the 4.8 language null-value script. For the demo
 * data, the unique-value triggers are disabled for the duration of the load and re-enabled in a
 * finally block, so they are switched back on even when a demo script fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorviro.DBInstaller.Version4_9.Upgrade;

namespace Lorviro.DBInstaller.Version4_9.Setup
{
    /// <summary>
    /// Summary description for Setup.
    /// </summary>
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state) : base(state) { }

        /// <summary>
        /// Both branches first create and upgrade the structure; only the data step differs. A null
        /// updateProgress callback is skipped.
        /// </summary>
        public override void Setup(Action<string> updateProgress)
        {
            if (DbProps.IncludeDemoData)
            {
                updateProgress?.Invoke("Creating database structure");
                installV24DbWithouAnyData();
                // The upgrade must finish before any data is inserted, because the data scripts
                // are written against the 4.9 structure.
                updateV24DbToV49();
                updateProgress?.Invoke("Inserting demo data");
                addv49DemoData(); 
            }
            else
            {
                updateProgress?.Invoke("Creating database structure");
                installV24DbWithouAnyData();
                updateV24DbToV49();
                updateProgress?.Invoke("Inserting default data");
                addTheStandardV49Data();
            }
        }

        private void updateV24DbToV49()
        {
            // The 4.9 upgrade gets the same State dictionary as this setup, so the flags it reads
            // match.
            Upgrade.UpgradeCore core = new Upgrade.UpgradeCore(State);
            core.UpgradeToSelectedVersion(null);
        }

        private void installV24DbWithouAnyData()
        {
            try
            {
                // The connection is closed in finally. A failing script propagates its exception,
                // and Setup then never reaches the upgrade or the data step.
                DBU.OpenConnection();
                // Date literals in the following scripts are read as year-month-day on this
                // session.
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

        private void addTheStandardV49Data()
        {
            // The standard set uses the 4.9 Clean scripts, one per table, handed to ExecuteScripts
            // in this listed order.
            var addStandardData = new List<string> {
            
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
            "DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Users.sql" };

            ExecuteScripts(addStandardData);
            // The language null-value script is still taken from the 4.8 folder and runs after the
            // standard data.
            var addLastMinMaxForV482 = new List<string>
            { 
            "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
            };
            ExecuteScripts(addLastMinMaxForV482);
        }

        private void addv49DemoData()
        {
            // The method returns at once when demo data is off, so the trigger disable and enable
            // scripts also never run in that case.
            if (!DbProps.IncludeDemoData) return;

            // we need to disable unique value triggers because they will in fact never satisfy the condition 
            // set by the demo data
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Setup.4 DisableUniqueValuesTriggers.sql");
            // The disable script runs before the try. If it fails, the enable script is not
            // attempted. Once inside the try, the finally re-enables the triggers whether the demo
            // load succeeds or throws.
            try {
                // The 4.9 Demo scripts cover the same tables as the 4.7 demo set, in the same
                // order.
                var addDemoData = new List<string> {
                // Demo Set - Languages and infogroups could be included in EmptydataSet, 
                // but I folded them in, to make it easior to inspect the DemoSet.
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

                // The demo rows are inserted while the unique-value triggers are off, so those
                // triggers do not check them.
                ExecuteScripts(addDemoData);
                var addLastMinMaxForV482 = new List<string>
                {
                "DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
                };

                // The language null-value script runs while the triggers are still disabled,
                // before finally turns them back on.
                ExecuteScripts(addLastMinMaxForV482);
            } finally {
                // we need to remember to turn the trigers back on
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Setup.4 EnableUniqueValuesTriggers.sql");
            }
        }
    }
}
