/*
 * Moves a 2.0 database to 2.3 inside one transaction at read-uncommitted isolation. Upgrade runs
 * UpgradeCoreFirst and then UpgradeCoreLast only when CurrentVersion equals PreviousVersion, and
 * commits in either case. Any exception rolls everything back and is rethrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Lorviro.DBInstaller.Version2_3.Upgrade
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
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Upgrade.2A PreFix.sql");
            // The constraint-rename script comes from the 2.5 upgrade folder, not from 2.3.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2B PreFix ConstraintRenames.sql");

            // DropAllCode sits between the prefix and schema scripts, and the code script runs
            // only after all of them.
            DropAllCode();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Upgrade.3A Schema1.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Upgrade.3B SchemaData.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Upgrade.3C Schema2.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Upgrade.4 Post.sql");

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_3.Setup.2 Code.sql");
        }

        /// <summary>
        /// Has no steps. It still runs inside the transaction, after UpgradeCoreFirst.
        /// </summary>
        protected void UpgradeCoreLast()
        {
        }

        /// <summary>
        /// new Version("2.0") leaves Build at -1, so it equals only a two-part 2.0, not 2.0.0.
        /// </summary>
        protected static Version PreviousVersion = new Version("2.0");
    }
}
