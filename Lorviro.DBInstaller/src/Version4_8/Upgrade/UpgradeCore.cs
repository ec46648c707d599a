/*
 * Upgrades a database recorded at 4.7 to 4.8 inside one transaction opened at ReadUncommitted
 * isolation. Upgrade checks the current version, then UpgradeCoreFirst drops all code objects,
 * applies schema scripts and recreates functions, procedures and triggers, and UpgradeCoreLast
 * re-enables optional logging triggers from State flags. Any exception rolls the transaction back
 * and is rethrown, and the connection is closed in every case.
 */
using System.Collections.Generic;
using System.Data;

namespace Lorviro.DBInstaller.Version4_8.Upgrade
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
				// System.Version equality compares every component, so only exactly 4.7 matches; a
				// database at 4.7.0 has Build 0 rather than -1 and is skipped. A mismatch still
				// commits an empty transaction.
				if (this.CurrentVersion == UpgradeCore.PreviousVersion)
				{
					this.UpgradeCoreFirst();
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
		protected void UpgradeCoreFirst()
		{
			//Some of the scripts may depend on object to be dropped. So do it before
			DropAllCode();

			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema1.sql");
			// The language null-value script runs between Schema1 and Schema2, before the
			// remaining schema changes.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema2.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema3.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema4.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema5.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema6.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema7.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Upgrade.2B Schema8.sql");


			// Code is rebuilt in layers, functions then procedures then triggers, mixing 4.8 and
			// 4.7 scripts.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2A CodeUDF.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2B CodeSP.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnItems.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnSpecs.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnBinaries.sql");

			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
		}

		protected void UpgradeCoreLast()
		{
			// A missing key unboxes null and throws, as does a non-bool value; Upgrade then rolls
			// back everything done so far.
			if ((bool)this.State["LoggingTriggersEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");

			if ((bool)this.State["BinaryLoggingTriggerEnabled"])
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
		}
		#endregion

		#region Private fields and constants
		/// <summary>
		/// The exact version a database must report for this step to change anything.
		/// </summary>
		protected static System.Version PreviousVersion = new System.Version("4.7");
		#endregion
	}
}
