/*
 * Builds a fresh version 2.3 database over one connection. It fixes the session date format, runs
 * the schema and code scripts, loads the clean base data, optionally adds a demo schema with demo
 * data, and ends with the metadata script. Each step hands one script resource name to DBU, and
 * the order of calls is the order of execution. Setup returns after the metadata script or with
 * the first exception a script raises, and the connection is closed in both cases.
 */
using System;
using System.Collections;

namespace Lorviro.DBInstaller.Version2_3.Setup
{
    public class SetupCore : DBSetupBase
    {
        public SetupCore(IDictionary state) : base(state) { }

        /// <summary>
        /// updateProgress is accepted but never called in this method, so a caller that shows
        /// progress gets no messages during a 2.3 setup.
        /// </summary>
        public override void Setup(Action<string> updateProgress)
        {
            // There is a try/finally but no catch, so an exception from any script still reaches
            // the caller after the connection is closed. Unlike the upgrade classes, no Commit or
            // Rollback is issued here.
            try
            {
                DBU.OpenConnection();
                // SQL Server reads date strings according to DATEFORMAT. Setting it to ymd before
                // any script runs makes date literals parse as year-month-day, whatever the
                // login's default language is.
                DBU.ExecuteNonQuery("SET DATEFORMAT ymd");

                // The schema and code scripts run before every data script in this method.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.1 Schema.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.2 Code.sql");

                // Clean data is loaded on every install, demo or not, one script per table in the
                // order listed.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Binaries.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Configs.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.FilterMembers.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Filters.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.GroupUsers.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.InfoGroups.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Items.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Languages.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.RemoteConnections.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Remotes.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Sections.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Sections_txt.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.SectionViews.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Specs.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Types.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Types_txt.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.UserLanguages.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Users.sql");

                // When IncludeDemoData is false, no demo script runs and control goes straight to
                // the metadata script.
                if (DbProps.IncludeDemoData)
                {
                    // Within the demo branch, the demo schema script runs before any demo data
                    // script.
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Demo.Schema.sql");

                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Binaries.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Compounds.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Configs.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.DemoAXInventTable.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.DemoAXInventTableModule.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.DemoAXPriceDiscTable.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.FilterMembers.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.InfoGroups.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Items.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.ListSorting.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Specs.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Types.sql");
                    DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Types_txt.sql");
                }

                // The metadata script sits outside the demo branch, so it runs last for both clean
                // and demo installs.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Metadata.sql");
            }
            finally
            {
                // This runs whether the scripts finished or one of them threw.
                DBU.CloseConnection();
            }
        }
    }
}
