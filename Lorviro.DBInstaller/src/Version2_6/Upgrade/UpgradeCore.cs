/*
 * Moves a 2.5 database to 2.6 in one read-uncommitted transaction. The version-specific steps run
 * only when CurrentVersion equals PreviousVersion, and a commit follows either way. On any
 * exception it rolls back and rethrows, and the connection is always closed.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Lorviro.DBInstaller.Version2_4.Upgrade;

namespace Lorviro.DBInstaller.Version2_6.Upgrade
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
            // It reuses the 2B to 2F prefix scripts from the 2.5 folder unchanged.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2B PreFix ConstraintRenames.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2C PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2D PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2E PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2F PreFix CleanUp.sql");

            // The 2.6 prefix script runs after the reused ones. No schema script follows, only
            // DropAllCode and the 2.6 code script.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_6.Upgrade.2 PreFix.sql");

            DropAllCode();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_6.Setup.2 Code.sql");
        }

        /// <summary>
        /// Has no steps, but it still runs inside the transaction.
        /// </summary>
        protected void UpgradeCoreLast()
        {
        }

        /// <summary>
        /// System.Version is written out in full because this file has no using System directive.
        /// </summary>
        protected static System.Version PreviousVersion = new System.Version("2.5");
    }
}
