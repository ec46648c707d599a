using System;
using System.Collections;
using System.Data;
using Renraro.Data;

namespace Lorviro.DBInstaller.Version2_4.Upgrade
{
    /// <summary>
    /// This is the version-specific class executing the UPGRADE action from version 2.3 to 2.4. The methods contained
    /// perform the core of each upgrade. The naming and location of the class are fixed, but the contents are not.
    /// </summary>
    public class UpgradeCore : DBSetupBase
    {
        #region Constructors

        public UpgradeCore(IDictionary state)
            : base(state)
        {
        }

        #endregion
        #region Overrides

        /// <summary>
        /// The whole upgrade runs in one transaction; any failure rolls it back and rethrows, and
        /// the connection is always closed.
        /// </summary>
        public override void Upgrade()
        {
            try
            {
                // ReadUncommitted is set for the transaction used by the upgrade scripts.
                DBU.OpenConnection(IsolationLevel.ReadUncommitted);

                // Upgrade from a 2.3 database
                if (CurrentVersion == PreviousVersion)
                {
                    UpgradeCoreFirst();

                    // The following methods are called after all version specific upgrade
                    // methods have been run.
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

        #endregion

        #region Protected methods

        /// <summary>
        /// Order matters: the prefixes and constraint renames run first, then all code is dropped
        /// so the schema can change, and the code is recreated last.
        /// </summary>
        protected void UpgradeCoreFirst()
        {
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Upgrade.2 PreFix.sql");
            // This constraint-rename prefix comes from the 2.5 resources, not 2.4.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_5.Upgrade.2B PreFix ConstraintRenames.sql");
            DropAllCode();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Upgrade.3 Schema.sql");
            // Upgrade the core since it is not versioned
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
        }


        /// <summary>
        /// Methods that need to be called after all version specific upgrade methods have been run ahould be called from here
        /// </summary>
        protected void UpgradeCoreLast()
        {
            
        }


        #endregion


        #region Protected variables

        protected static Version PreviousVersion = new Version("2.3");

        #endregion
    }
}
