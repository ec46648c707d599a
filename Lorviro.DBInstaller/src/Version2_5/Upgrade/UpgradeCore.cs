/*
 * Moves a 2.4 database to 2.5 in one read-uncommitted transaction. Upgrade runs UpgradeCoreFirst
 * and then UpgradeCoreLast only when CurrentVersion equals PreviousVersion, and commits
 * afterwards. On any exception it rolls back and rethrows, and the connection is closed in every
 * case.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Lorviro.DBInstaller.Version2_4.Upgrade;

namespace Lorviro.DBInstaller.Version2_5.Upgrade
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
            // The five prefix scripts, 2B through 2F, run in lettered order before any code is
            // dropped.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2B PreFix ConstraintRenames.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2C PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2D PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2E PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2F PreFix CleanUp.sql");

            // The order is prefix scripts, DropAllCode, the three schema scripts, and then the 2.5
            // code script as the final step.
            DropAllCode();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.3A Schema1.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.3B SchemaData.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.3C Schema2.sql");

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Setup.2 Code.sql");
        }

        /// <summary>
        /// Has no steps. It runs in the same transaction, right after UpgradeCoreFirst.
        /// </summary>
        protected void UpgradeCoreLast()
        {
        }

        /// <summary>
        /// new Version("2.4") leaves Build at -1, so only an exact two-part 2.4 passes the check.
        /// </summary>
        protected static Version PreviousVersion = new Version("2.4");
    }
}
