/*
 * Moves a 4.9 database to 4.9.1 in one read-uncommitted transaction. Upgrade runs UpgradeCoreFirst
 * and then UpgradeCoreLast only when CurrentVersion equals PreviousVersion, commits afterwards,
 * and on any exception rolls back and rethrows. UpgradeCoreFirst drops code, runs one schema
 * script and then the code scripts. UpgradeCoreLast runs up to two logging scripts chosen by flags
 * in State.
 */
using System;
using System.Collections;
using System.Data;

namespace Lorviro.DBInstaller.Version4_9_1.Upgrade
{
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state) : base(state) { }

        public override void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted, null);

                // If the versions differ, nothing runs and the empty transaction is committed.
                if (CurrentVersion == PreviousVersion)
                {
                    UpgradeCoreFirst();
                    UpgradeCoreLast();
                }

                DBU.Commit();
            }
            catch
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
            // The order is DropAllCode, then the single schema script, then all code scripts.
            DropAllCode();

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9_1.Upgrade.2B Schema1.sql");

            // The spec and item trigger scripts come from the 4.9.1 set. The binaries, function,
            // procedure and job scripts are reused from the 4.9, 4.8.2 and 4.8 folders.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9_1.Setup.2C CodeTriggersOnSpecs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9_1.Setup.2C CodeTriggersOnItems.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2C CodeTriggersOnBinaries.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2A CodeUDF.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2B CodeSP.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
        }

        protected void UpgradeCoreLast()
        {
            // Each flag is cast straight to bool, so a missing or non-bool value throws inside the
            // transaction and rolls back the whole upgrade.
            if ((bool)State["LoggingTriggersEnabled"])
            {
                ////no change to this since 4.7
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
            }

            // This flag is checked on its own, independent of the one above.
            if ((bool)State["BinaryLoggingTriggerEnabled"])
            {
                ////no change to this since 4.7
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
            }
        }

        /// <summary>
        /// Only a database at exactly two-part 4.9 is upgraded by this class.
        /// </summary>
        protected static Version PreviousVersion = new Version("4.9");
    }
}
