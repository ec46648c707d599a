/*
 * Upgrades a database from version 4.6 inside one transaction. Upgrade opens the connection and
 * runs UpgradeCoreFirst and then UpgradeCoreLast only when the current version equals 4.6. On any
 * exception it rolls back and rethrows, and it closes the connection in every case.
 * UpgradeCoreFirst removes the indexed view and the code objects, applies the schema and data
 * scripts, and recreates the code. UpgradeCoreLast then restores the logging triggers and the
 * indexed view, according to flags read from the shared State dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Lorviro.DBInstaller.Version4_7.Upgrade
{
    /// <summary>
    /// Summary description for Upgrade.
    /// </summary>
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state)
            : base(state)
        {
        }

        /// <summary>
        /// This is the only source version the upgrade acts on. Version equality compares every
        /// component, so new Version(4,6) does not equal new Version(4,6,0): the build number is -1
        /// in the first and 0 in the second.
        /// </summary>
        protected static Version PreviousVersion = new Version(4, 6);

        override public void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted);
                // When the versions differ, no script runs but Commit still executes, so calling
                // Upgrade on any other version leaves the database as it was.
                if (CurrentVersion == PreviousVersion)
                {
                    UpgradeCoreFirst();
                    UpgradeCoreLast();
                }
                DBU.Commit();
            }
            catch (Exception)
            {
                DBU.Rollback();
                throw;
            }
            finally
            {
                DBU.CloseConnection();
            }
        }

        protected void UpgradeCoreFirst()
        {
            // The indexed view is dropped before the schema scripts run. UpgradeCoreLast
            // reinstalls it only when SpecsAllViewIsIndexed is true.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.1 Remove indexed SpecsAllView.sql");

            // Remove triggers, before updating
            DropAllCode();

            // Update schema
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2A Pre SchemaData.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema1.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema2.sql");

            // Test for default collation setting
            var collation = (string)State["DefaultCollation"];
            string script;
            // Schema3 runs only for a non-empty collation other than Danish_Norwegian_CI_AI. A
            // null or empty value skips it, and its #collation# placeholder is filled by plain
            // text replacement.
            if (!string.IsNullOrEmpty(collation) && collation != "Danish_Norwegian_CI_AI")
            {
                script = Renraro.Do.GetRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema3.sql");
                script = script.Replace("#collation#", collation);
                DBU.ExecuteNonQuery(script);
            }

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema4.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema5.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema6.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2B Schema7.sql");

            // Upgrade data
            script = Renraro.Do.GetRessource("DBInstallerBefore5_2.Version4_7.Upgrade.2C Post SchemaData.sql");
            // The mapping is inverted: the placeholder gets "0" when demo data is included and "1"
            // when it is not.
            script = script.Replace("#AddRelatedValues#", DbProps.IncludeDemoData ? "0" : "1");
            DBU.ExecuteNonQuery(script);

            // CREATE CODE
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2A CodeUDF.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2B CodeSP.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnItems.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnSpecs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnBinaries.sql");
        }

        /// <summary>
        /// Each flag is unboxed with a direct bool cast, so a missing or non-bool entry throws.
        /// That exception lands in Upgrade's catch and rolls back the whole upgrade.
        /// </summary>
        protected void UpgradeCoreLast()
        {
            // Enable triggers
            if ((bool)State["LoggingTriggersEnabled"])
            {
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
            }

            if ((bool)State["BinaryLoggingTriggerEnabled"])
            {
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
            }

            if ((bool)State["SpecsAllViewIsIndexed"])
            {
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 Install indexed SpecsAllView.sql");
            }
        }
    }
}
