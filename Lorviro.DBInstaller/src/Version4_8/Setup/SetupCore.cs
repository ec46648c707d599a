/*
 * Creates a fresh database at the 4.8 level. Setup first runs the 2.4 schema, code and metadata
 * scripts on a connection it opens and closes itself, then hands the shared State to the 4.8
 * UpgradeCore to bring the structure forward, and only after that inserts data. Demo and default
 * installs run the same structure steps and differ only in the progress text and in which 4.7 data
 * scripts follow.
 */
using System;
using Renraro.Data;

namespace Lorviro.DBInstaller.Version4_8.Setup
{
	public class SetupCore : DBSetupBase
	{
		#region Constructors
		public SetupCore(System.Collections.IDictionary state) : base(state) { }
		#endregion

		#region Overridden Methods
		/// <summary>
		/// Chooses the data set from DbProps.IncludeDemoData. A null updateProgress is allowed
		/// because every report is guarded, and the demo branch returns early so default data is
		/// never added on top of demo data.
		/// </summary>
		public override void Setup(Action<string> updateProgress)
		{
			// 1st part is to setup and update the database to the latest version
			if (DbProps.IncludeDemoData)
			{
				if (updateProgress != null)
					updateProgress("Creating database structure");
				installV24DbWithouAnyData();
				// Runs after the 2.4 install has closed its connection, and the upgrade object
				// works from the same State dictionary as this instance.
				updateV24DbToV48();

				if (updateProgress != null)
					updateProgress("Inserting demo data");
				// Demo data replaces the default set rather than adding to it.
				addv47DemoData();
				return;
			}

			if (updateProgress != null)
				updateProgress("Creating database structure");
			installV24DbWithouAnyData();
			updateV24DbToV48();

			if (updateProgress != null)
				updateProgress("Inserting default data");

			addTheStandardV47Data();
		}

		private void updateV24DbToV48()
		{
			// Upgrade resolves to the sibling Version4_8.Upgrade namespace, so this is the 4.8
			// UpgradeCore; UpgradeToSelectedVersion is inherited from DBSetupBase.
			var upgradeCore = new Upgrade.UpgradeCore(this.State);
			upgradeCore.UpgradeToSelectedVersion();
		}

		private void installV24DbWithouAnyData()
		{
			try
			{
				DBU.OpenConnection();
				// Makes the session read date literals as year-month-day before any script runs;
				// it is issued on the connection just opened, so it must follow OpenConnection.
				DBU.ExecuteNonQuery("SET DATEFORMAT ymd");
				// The base structure is loaded as schema, then code, then metadata, and the
				// finally block closes the connection even when one script fails, letting the
				// exception reach the caller.
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
			}
			finally
			{
				DBU.CloseConnection();
			}
		}

		// standard data
		private void addTheStandardV47Data()
		{
			// Eighteen Clean scripts from the 4.7 set make up the default data for a 4.8 database.
			var dataScripts1 = new System.Collections.Generic.List<string>
			{
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Binaries.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Configs.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.FilterMembers.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Filters.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.GroupUsers.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.InfoGroups.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Items.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Languages.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.RemoteConnections.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Remotes.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Sections.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Sections_txt.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.SectionViews.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Specs.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Types.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Types_txt.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.UserLanguages.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Clean.Users.sql",
			};
			ExecuteScripts(dataScripts1);
			// The 4.8 language null-value script runs as a separate batch only after all Clean
			// data is in place.
			var dataScripts2 = new System.Collections.Generic.List<string>
			{
				"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql",
			};

			ExecuteScripts(dataScripts2);

		}

		private void addv47DemoData()
		{
			// Repeats the flag check made in Setup, so with IncludeDemoData off this method
			// inserts nothing.
			if (!DbProps.IncludeDemoData)
				return;
			// Twenty-four Demo scripts from the 4.7 set, ordered with Languages, InfoGroups and
			// Types ahead of Items and Specs, unlike the Clean list.
			var dataScripts1 = new System.Collections.Generic.List<string>
			{
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Languages.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.InfoGroups.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Types.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Types_txt.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Items.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Specs.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Binaries.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.ListSorting.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Configs.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.ConfigSpecs.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.GroupUsers.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Users.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.UserLanguages.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.UserPermits.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.RemoteConnections.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Remotes.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Dictionaries.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.FilterMembers.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Filters.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Sections.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Sections_txt.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.SectionViews.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.TaskGlobalSettings.sql",
				"DBInstallerBefore5_2.Version4_7.Setup.Data.Demo.Tasks.sql",
			};

			ExecuteScripts(dataScripts1);
			// Same language null-value pass as the default path, applied after all demo rows.
			var dataScripts2 = new System.Collections.Generic.List<string>
				{
					"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql",
				};

			ExecuteScripts(dataScripts2);
		}
		#endregion
	}
}
