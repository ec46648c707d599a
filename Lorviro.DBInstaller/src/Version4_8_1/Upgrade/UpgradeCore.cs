/*
 * Upgrades a database recorded at 4.8 to 4.8.1 in one ReadUncommitted transaction, committing on
 * success and rolling back and rethrowing on any exception. After dropping all code it applies a
 * single 4.8.1 schema script, then rebuilds functions, procedures and triggers from the 4.8 and
 * 4.7 script sets before optional logging triggers are re-enabled from State.
 */
using System.Data;

namespace Lorviro.DBInstaller.Version4_8_1.Upgrade
{
	public class UpgradeCore : DBSetupBase
	{
		#region Constructors
		public UpgradeCore(System.Collections.IDictionary state) : base(state) { }
		#endregion

		#region Instance Methods
		public override void Upgrade()
		{
			try
			{
				DBU.OpenConnection(System.Data.IsolationLevel.ReadUncommitted);
				// Matches only exactly 4.8; any other version leaves the database untouched but
				// still commits.
				if (this.CurrentVersion == UpgradeCore.PreviousVersion)
				{
					this.UpgradeCoreFirst();
					this.UpgradeCoreLast();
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
		protected void UpgradeCoreFirst()
		{
			//Some of the scripts may depend on object to be dropped. So do it before
			DropAllCode();

			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_1.Upgrade.2B Schema1.sql");

			// Dropped code is recreated in the same order as in the 4.8 step, functions before
			// procedures before triggers.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2A CodeUDF.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2B CodeSP.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnItems.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnSpecs.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnBinaries.sql");

			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
		}

		protected void UpgradeCoreLast()
		{
			// Both State entries must exist and hold bools, otherwise the cast throws and the
			// whole upgrade rolls back.
			if ((bool)this.State["LoggingTriggersEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");

			if ((bool)this.State["BinaryLoggingTriggerEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
		}
		#endregion

		#region Private fields and constants
		protected static System.Version PreviousVersion = new System.Version("4.8");
		#endregion
	}
}
