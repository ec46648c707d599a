/*
 * Upgrades a database recorded at 4.8.1 to 4.8.2 with no schema script at all. Within one
 * ReadUncommitted transaction it drops all code, recreates functions and procedures from the 4.8.2
 * set and triggers from the 4.7 and 4.8 sets, then re-enables logging triggers according to State.
 * Failures roll back and rethrow.
 */
using System.Data;

namespace Lorviro.DBInstaller.Version4_8_2.Upgrade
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

			// Only the function and procedure scripts come from the 4.8.2 set; triggers are
			// reloaded from older sets.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2A CodeUDF.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2B CodeSP.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnItems.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnSpecs.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnBinaries.sql");

			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
		}

		protected void UpgradeCoreLast()
		{
			// A missing or non-bool State entry makes the cast throw, which rolls the whole
			// upgrade back.
			if ((bool)this.State["LoggingTriggersEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");

			if ((bool)this.State["BinaryLoggingTriggerEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
		}
		#endregion

		#region Private fields and constants
		/// <summary>
		/// The exact version required before this step changes anything.
		/// </summary>
		protected static System.Version PreviousVersion = new System.Version("4.8.1");
		#endregion
	}
}
