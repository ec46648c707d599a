/*
 * Creates a fresh database at the 4.9.1 level. Setup runs the 2.4 schema, code and metadata
 * scripts on a connection it opens and closes itself, passes the shared State to the 4.9.1
 * UpgradeCore, and then inserts either demo or default data from the 4.9 script set. Demo loading
 * is wrapped between a trigger-disable and a trigger-enable script so rows that would break the
 * uniqueness check can go in, and the enable script runs even when a demo script fails.
 */
using System;
using Renraro.Data;

namespace Lorviro.DBInstaller.Version4_9_1.Setup
{
	#region SetupCore
	public class SetupCore : DBSetupBase
	{
		#region Constructors
		public SetupCore(System.Collections.IDictionary state) : base(state) { }
		#endregion

		#region Overridden Methods
		/// <summary>
		/// IncludeDemoData picks the branch; the early return keeps default data from following
		/// demo data, and a null updateProgress only suppresses the messages.
		/// </summary>
		public override void Setup(Action<string> updateProgress)
		{
			// 1st part is to setup and update the database to the latest version
			if (DbProps.IncludeDemoData)
			{
				if (updateProgress != null)
					updateProgress("Creating database structure");
				installV24DbWithouAnyData();
				// Runs after the 2.4 install has closed its connection, with the upgrade reading
				// the same State dictionary.
				updateV24DbToV49();

				if (updateProgress != null)
					updateProgress("Inserting demo data");
				addv49DemoData();
				return;
			}

			if (updateProgress != null)
				updateProgress("Creating database structure");
			installV24DbWithouAnyData();
			updateV24DbToV49();

			if (updateProgress != null)
				updateProgress("Inserting default data");

			addTheStandardV49Data();
		}

		private void updateV24DbToV49()
		{
			// Upgrade resolves to Version4_9_1.Upgrade; UpgradeToSelectedVersion is inherited from
			// DBSetupBase.
			var upgradeCore = new Upgrade.UpgradeCore(State);
			upgradeCore.UpgradeToSelectedVersion();
		}

		private void installV24DbWithouAnyData()
		{
			try
			{
				DBU.OpenConnection();
				// Year-month-day date parsing is set on the newly opened connection before any
				// script runs.
				DBU.ExecuteNonQuery("SET DATEFORMAT ymd");
				// Schema, code and metadata load in that order, and the finally block closes the
				// connection even when a script throws.
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");
			}
			finally
			{
				DBU.CloseConnection();
			}
		}
		#endregion

		#region Overridden Methods
		// standard data
		private void addTheStandardV49Data()
		{
			// Eighteen Clean scripts, now from the 4.9 set, make up the default data.
			var dataScripts1 = new System.Collections.Generic.List<string>
			{
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Binaries.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Configs.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.FilterMembers.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Filters.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.GroupUsers.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.InfoGroups.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Items.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Languages.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.RemoteConnections.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Remotes.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Sections.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Sections_txt.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.SectionViews.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Specs.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Types.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Types_txt.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.UserLanguages.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Users.sql",
			};
			ExecuteScripts(dataScripts1);
			// The language null-value script still comes from the 4.8 set and runs after all Clean
			// data.
			var dataScripts2 = new System.Collections.Generic.List<string>
			{
				"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql",
			};

			ExecuteScripts(dataScripts2);

		}

		private void addv49DemoData()
		{
			// Mirrors the check in Setup, so nothing is inserted, and no triggers are touched,
			// when IncludeDemoData is false.
			if (!DbProps.IncludeDemoData)
				return;

			// disable TYPE_UNIQUE_CONSTRAINT check when inserting duplictional child rows
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Setup.4 DisableUniqueValuesTriggers.sql");
			// The disable script runs before the try, so if it fails the enable script is not run;
			// once it succeeds, the finally block always restores the triggers.
			try
			{
				// Twenty-four Demo scripts from the 4.9 set, with Languages, InfoGroups and Types
				// ahead of Items and Specs.
				var dataScripts1 = new System.Collections.Generic.List<string>
				{
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Languages.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.InfoGroups.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Types.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Types_txt.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Items.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Specs.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Binaries.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.ListSorting.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Configs.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.ConfigSpecs.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.GroupUsers.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Users.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.UserLanguages.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.UserPermits.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.RemoteConnections.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Remotes.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Dictionaries.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.FilterMembers.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Filters.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections_txt.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.SectionViews.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.TaskGlobalSettings.sql",
					"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Tasks.sql",
				};

				ExecuteScripts(dataScripts1);



				var dataScripts2 = new System.Collections.Generic.List<string>
				{
					"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql",
				};

				// Runs inside the try, so the uniqueness triggers are still disabled during the
				// language null-value pass.
				ExecuteScripts(dataScripts2);
			}
			finally
			{
				// Restores the uniqueness triggers whether the demo scripts succeeded or threw,
				// and any exception continues to the caller afterwards.
				DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Setup.4 EnableUniqueValuesTriggers.sql");
			}
		}
		#endregion
	}
	#endregion
}
