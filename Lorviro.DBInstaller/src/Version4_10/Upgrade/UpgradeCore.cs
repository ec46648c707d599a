/*
 * Moves a 4.9.1 database to 4.10 in one read-uncommitted transaction that commits on success and
 * rolls back and rethrows on any exception. When CurrentVersion equals PreviousVersion,
 * UpgradeCoreFirst drops code, runs three table-update scripts, and then runs code scripts from
 * the 4.10, 4.9, 4.8.2 and 4.8 folders. UpgradeCoreLast then runs up to two logging scripts chosen
 * by flags in State.
 */
using System;
using System.Collections;
using System.Data;

namespace Lorviro.DBInstaller.Version4_10.Upgrade
{
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state) : base(state) { }

        public override void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted, null);

                // On a mismatch, neither step runs and the empty transaction is committed.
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
            // DropAllCode is the first step, with no prefix scripts before it.
            DropAllCode();
            
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Upgrade.2C UpdateEventsTables.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Upgrade.2C UpdateActionsExecutionTables.sql");
            // The users-table script runs after the two 2C scripts despite its 2B label, because
            // execution follows call order, not the letters.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Upgrade.2B UpdateUsersTable.sql");

            // All code scripts run after every table update, with triggers first and then
            // functions, procedures and job triggers.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Setup.2C CodeTriggersOnSpecs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Setup.2C CodeTriggersOnItems.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Setup.2C CodeTriggersOnActionsExecutionQueue.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2C CodeTriggersOnBinaries.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2A CodeUDF.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2B CodeSP.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
        }

        protected void UpgradeCoreLast()
        {
            // The cast unboxes the State entry, so the key must hold a bool. A null value throws
            // NullReferenceException and any other type throws InvalidCastException. Either way,
            // the catch in Upgrade rolls back everything UpgradeCoreFirst did.
            if ((bool)State["LoggingTriggersEnabled"])
            {
                ////no change to this since 4.7
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
            }

            // This flag is read on its own, so neither, either or both scripts can run.
            if ((bool)State["BinaryLoggingTriggerEnabled"])
            {
                ////no change to this since 4.7
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
            }
        }

        protected static Version PreviousVersion = new Version("4.9.1");
    }
}
