/*
 * Upgrades a 5.0.1 database to 5.1 inside one transaction. Upgrade opens the connection and runs
 * UpgradeCoreFirst and then UpgradeCoreLast only when CurrentVersion equals PreviousVersion. It
 * then commits, or on any exception rolls back and rethrows. UpgradeCoreFirst applies the schema
 * changes and recreates code, and UpgradeCoreLast turns optional triggers and the indexed view
 * back on from flags in State.
 */
using System;
using System.Collections;

namespace Lorviro.DBInstaller.Version5_1.Upgrade
{
	public class UpgradeCore : DBSetupBase
	{
		#region Constructors and basic operations

		public UpgradeCore (IDictionary state) : base (state)
		{
		}

		public override void Upgrade()
		{
			try
			{
				// Read-uncommitted isolation applies to the transaction that the Commit and
				// Rollback below end.
				DBU.OpenConnection(System.Data.IsolationLevel.ReadUncommitted, null);

				// If CurrentVersion is anything but 5.0.1, no script runs, yet Commit is still
				// called on the empty transaction.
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
			// These scripts run in this order, in the transaction opened by Upgrade. A failure in
			// any of them reaches Upgrade's catch, which calls Rollback for the whole upgrade.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.1 Remove indexed SpecsAllView.sql");
			DropAllCode();
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2A CreateSupplierPortalTables.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2B CreateSupplierPortalIndices.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2C CreateSupplierPortalTriggers.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2D CreateSupplierPortalViews.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2E CreateSupplierPortalFunctions.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2F Add SupplierHelpToTypesTxt.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2G ExtendUserId.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2H Post SchemaData.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2I CreateDashboardTables.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2J CreateContextSensitiveSelectableConfigurationTables.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2K CreateGlobalSectionSearchTables.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2M Drop Table MetadataCompatibleDBIteration.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.CreateCacheInfo.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.CreateMultiFactorAuthenticationTables.sql");
			// From here on, code scripts from earlier version folders are reused alongside the 5.1
			// ones, after all the table changes above.
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_10.Setup.2C CodeTriggersOnActionsExecutionQueue.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2C CodeTriggersOnBinaries.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2A CodeUDF.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2B CodeSP.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Setup.2C CodeTriggersOnSpecs.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Setup.2C CodeTriggersOnItems.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Setup.CodeTriggersForCacheInfo.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_1.Upgrade.2N UpdateDeleteTriggerForItemsWithSupplierItems.sql");
		}

		protected static Version PreviousVersion = new Version("5.0.1");
		protected void UpgradeCoreLast()
		{
			// Each flag is unboxed straight to bool. A missing or non-bool entry makes this step
			// throw, which rolls back the upgrade when it is called from Upgrade.
			if ((bool)State["LoggingTriggersEnabled"])
			{
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
			}

			if ((bool)State["BinaryLoggingTriggerEnabled"])
			{
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
			}

			if ((bool)State["ItemTriggersEnabled"])
			{
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version5_0.Upgrade.ItemTriggersEnabled.sql");
			}

			if ((bool)State["SpecsAllViewIsIndexed"])
			{
				// Restores the indexed SpecsAllView only if it was indexed, since UpgradeCoreFirst
				// begins by running the script that removes it.
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 Install indexed SpecsAllView.sql");
			}

		}
		#endregion Constructors and basic operations
	}
}
