/*
 * Moves a 2.7 database to 3.0 in one read-uncommitted transaction. Upgrade checks CurrentVersion
 * against PreviousVersion and only on a match runs UpgradeCoreFirst and then UpgradeCoreLast. It
 * commits in either case, and on any exception it rolls back and rethrows. The steps mix 3.0
 * scripts with scripts reused from the 2.5 and 2.7 folders.
 */
using System;
using System.Collections;
using System.Data;

using Lorviro.DBInstaller.Version2_4.Upgrade;

namespace Lorviro.DBInstaller.Version3_0.Upgrade
{
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state) : base(state) { }

        public override void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted, null);

                // On a mismatch, nothing runs and the empty transaction is committed.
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
            // Only the constraint-rename script is 3.0's own. The cleanup scripts 2C through 2H
            // are reused from the 2.5 folder.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Upgrade.2B PreFix ConstraintRenames.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2C PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2D PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2E PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2F PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2G PreFix CleanUp.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2H PreFix CleanUp.sql");

            // The order is prefix scripts, DropAllCode, three schema scripts, the post script, and
            // then code followed by triggers.
            DropAllCode();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Upgrade.3A Schema1.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Upgrade.3B SchemaData.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Upgrade.3C Schema2.sql");

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Upgrade.4 Post.sql");

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Setup.2 Code.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version3_0.Setup.2 CodeTriggers.sql");
        }

        protected void UpgradeCoreLast()
        {
            // The final step reuses the 2.7 post script. It runs before Commit, so its failure
            // undoes the whole upgrade.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_7.Upgrade.5 Post ExecUpdateSpecsIX.sql");
        }

        /// <summary>
        /// new Version("2.7") equals only a two-part 2.7. Any other database version leaves Upgrade
        /// with nothing to do but commit.
        /// </summary>
        protected static Version PreviousVersion = new Version("2.7");
    }
}
