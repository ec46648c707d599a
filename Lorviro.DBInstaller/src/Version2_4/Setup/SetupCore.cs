/*
 * Creates a fresh version 2.4 database on one connection. The session date format is set first,
 * then come the schema and code scripts, the standard data, the optional demo data, and finally
 * the metadata. Every script is an embedded resource run through DBU. The connection is closed in
 * finally, whether the scripts succeed or not. The data scripts mostly come from the Version2_3
 * folder; only a few are taken from Version2_4.
 */
using System;
using System.Collections;
using Renraro.Data;

namespace Lorviro.DBInstaller.Version2_4.Setup
{
    /// <summary>
    /// This is the version-specific class executing the SETUP action for version 2.4. The methods contained
    /// perform the core of each setup. The naming and location of the class are fixed, but the contents are not.
    /// </summary>
    public class SetupCore : DBSetupBase
    {
        #region Constructors

        /// <summary>
        /// The state dictionary goes unchanged to DBSetupBase. The DBU and DbProps used below come
        /// from the base.
        /// </summary>
        public SetupCore(IDictionary state)
            : base(state)
        {
        }

        #endregion


        #region Overrides

        /// <summary>
        /// Method containing the version-specific setup schema and code if any.
        /// </summary>
        public override void Setup(Action<string> updateProgress = null)
        {
            // All scripts share the connection opened here. A script that throws stops the ones
            // after it, and finally still closes the connection.
            try
            {
                DBU.OpenConnection();
                // A session setting, so it only affects scripts run on this same connection. It
                // makes a literal such as '2010-03-04' read as 4 March.
                DBU.ExecuteNonQuery("SET DATEFORMAT ymd");

                // Schema has to come before code, and both before the data scripts that fill the
                // tables.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
                addTheStandardData();
                addTheDemoData();

                // Metadata runs last, after the standard and any demo data are in place.
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
            }
            finally
            {
                DBU.CloseConnection();
            }
        }

        #endregion


        #region Private methods

        /// <summary>
        /// Data included both in Live and Demo
        /// </summary>
        private void addTheStandardData()
        {
            // All standard data scripts are from Version2_3 except RemoteConnections, Remotes and
            // Types, which come from Version2_4.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Binaries.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Configs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.FilterMembers.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Filters.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.GroupUsers.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.InfoGroups.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Items.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Languages.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Clean.RemoteConnections.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Clean.Remotes.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Sections.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Sections_txt.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.SectionViews.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Specs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Clean.Types.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Types_txt.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.UserLanguages.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Clean.Users.sql");
        }


        /// <summary>
        /// Data that is only included in the Demo
        /// </summary>
        private void addTheDemoData()
        {
            // When demo data is off, this returns before any demo script runs, so Demo.Schema is
            // skipped too.
            if (!DbProps.IncludeDemoData)
            {
                return;
            }
            // The demo schema is created before the demo data scripts that follow.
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
            // Specs and Types demo data come from Version2_4, while Types_txt and the rest come
            // from Version2_3.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Demo.Specs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Demo.Types.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.Data.Demo.Types_txt.sql");
        }


        #endregion
    }
}
