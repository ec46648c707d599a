/*
 * Moves a 2.6 database to 2.7 in one read-uncommitted transaction. When CurrentVersion equals
 * PreviousVersion, it runs the 2.5 prefix series, drops code, runs a search script, re-runs the
 * code and trigger scripts, and then runs a final script. Any exception rolls all of it back and
 * is rethrown.
 */
using System;
using System.Collections;
using System.Data;

using Lorviro.DBInstaller.Version2_4.Upgrade;

namespace Lorviro.DBInstaller.Version2_7.Upgrade
{
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state) : base(state) { }

        public override void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted, null);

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
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2B PreFix ConstraintRenames.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2C PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2D PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2E PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2F PreFix CleanUp.sql");
            // 2G extends the reused 2.5 prefix series and is still taken from the 2.5 folder.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2G PreFix CleanUp.sql");

            DropAllCode();
            // The search script runs after DropAllCode and before both code scripts.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_7.Upgrade.4 Post NewDataTypeSearch.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_7.Setup.2 Code.sql");
            // Triggers come from a separate script that runs after the main code script.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_7.Setup.2 CodeTriggers.sql");
        }

        /// <summary>
        /// Unlike the earlier versions, this has a step. It still runs before Commit, so a failure
        /// here also rolls back everything UpgradeCoreFirst did.
        /// </summary>
        protected void UpgradeCoreLast()
        {
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_7.Upgrade.5 Post ExecUpdateSpecsIX.sql");
        }

        /// <summary>
        /// Only a database at exactly two-part 2.6 is upgraded.
        /// </summary>
        protected static Version PreviousVersion = new Version("2.6");
    }
}
