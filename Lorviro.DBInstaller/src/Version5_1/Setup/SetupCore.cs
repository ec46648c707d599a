/*
 * Builds a fresh database and brings it to the 5.1 level in three ordered phases: the 2.4 base
 * scripts, then the Version5_1 UpgradeCore, then either demo or clean default data, depending on
 * DbProps.IncludeDemoData. Both branches run identical structure steps and differ only in the data
 * loaded and the progress text. The optional updateProgress callback gets one message before the
 * structure phase and one before the data phase.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Renraro.Lib;

namespace Lorviro.DBInstaller.Version5_1.Setup
{
	public class SetupCore : DBSetupBase
	{
		#region §§Methods


		public SetupCore(IDictionary state)
			: base (state)
		{
		}


		/// <summary>
		/// Example: with IncludeDemoData true the caller sees "Creating database structure" then
		/// "Inserting demo data". With it false, the second message is "Inserting default data".
		/// </summary>
		public override void Setup(Action<string> updateProgress)
		{
			if (DbProps.IncludeDemoData)
			{
                if (updateProgress != null)
                {
					updateProgress("Creating database structure");
                }
				installV24DbWithouAnyData();
				updateFromV24Db();

                if (updateProgress != null)
                {
					updateProgress("Inserting demo data");
                }
				addDemoData();
			}
			else
			{
				if (updateProgress != null)
				{
					updateProgress("Creating database structure");
				}
				installV24DbWithouAnyData();
				updateFromV24Db();
				if (updateProgress != null)
				{
					updateProgress("Inserting default data");
				}
				addTheStandardV49V50Data();
			}
		}

		private void updateFromV24Db()
		{
			// Fully qualified because this file has no using for the 5.1 upgrade namespace. It
			// runs after installV24DbWithouAnyData has released its connection, and it receives
			// null as its argument.
			var upgradeCore = new Version5_1.Upgrade.UpgradeCore(State);
			upgradeCore.UpgradeToSelectedVersion(null);
		}

		private void installV24DbWithouAnyData()
		{
			try
			{
				// The connection is opened here and closed in finally, so a failing schema script
				// still releases it before the exception leaves Setup. This method issues no
				// commit or rollback.
				DBU.OpenConnection(null);
				// Sets year-month-day parsing of date literals for this session. It has to come
				// before the scripts below, which run on the same connection.
				DBU.ExecuteNonQuery("SET DATEFORMAT ymd");

				//Create Schema:
				DBU.ExecuteNonQueryRessource(@"DBInstallerBefore5_2.Version2_4.Setup.1 Schema.sql");
				DBU.ExecuteNonQueryRessource(@"DBInstallerBefore5_2.Version2_4.Setup.2 Code.sql");
				DBU.ExecuteNonQueryRessource(@"DBInstallerBefore5_2.Version2_4.Setup.Data.Metadata.sql");

			}
			finally
			{
				DBU.CloseConnection();
			}
		}

		/// <summary>
		/// Non-demo data load. The language null-value update sits in its own list and its own
		/// call, after the eighteen clean scripts.
		/// </summary>
		private void addTheStandardV49V50Data()
		{
			var cleanDataFiles = new List<string>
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
				"DBInstallerBefore5_2.Version5_0.Setup.Data.Clean.Types_txt.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.UserLanguages.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Clean.Users.sql",
			};
			ExecuteScripts(cleanDataFiles);

			var dataFiles = new List<string>
			{
				"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
			};
			ExecuteScripts(dataFiles);
		}

		private void addDemoData()
		{
			// This guard repeats Setup's check: with demo data off, the method does nothing.
			if (!DbProps.IncludeDemoData)
			{
				return;
			}

			// Demo scripts are handed over in this order, with Types_txt right after Types and the
			// filter, section and task groups at the end.
			var demoDataFiles = new List<string>
			{
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Languages.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.InfoGroups.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Types.sql",
				"DBInstallerBefore5_2.Version5_0.Setup.Data.Demo.Types_txt.sql",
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

				//Dictionaries
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Dictionaries.sql",

				//Filters
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.FilterMembers.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Filters.sql",

				//Sections
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Sections_txt.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.SectionViews.sql",

				//Tasks
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.TaskGlobalSettings.sql",
				"DBInstallerBefore5_2.Version4_9.Setup.Data.Demo.Tasks.sql"
			};
			ExecuteScripts(demoDataFiles);

			// Once the demo data is in, the clean 5.0 Types_txt script and the language null-value
			// update follow, just as at the end of the default load.
			var cleanDataFiles = new List<string>
			{
				"DBInstallerBefore5_2.Version5_0.Setup.Data.Clean.Types_txt.sql",
			};
			ExecuteScripts(cleanDataFiles);

			var dataFiles = new List<string>
			{
				"DBInstallerBefore5_2.Version4_8.Setup.UpdateNullValuesLanguages.sql"
			};
			ExecuteScripts(dataFiles);

		}
		#endregion §§Methods
	}
}
