/*
 * Upgrades a database's schema and data. ExecuteScripts first runs a fixed sequence of embedded
 * SQL scripts and then a chain of in-code migrations that need C# logic. Each migration follows
 * the same pattern: load candidate rows into a DataTable, transform them in memory, and write back
 * only the rows that change with a parameterized UPDATE. Together they encrypt sensitive Settings
 * values and remote connection info, move the legacy XML settings in Metadata into typed settings
 * objects before dropping that column, rewrite task action XML, and renumber user date formats
 * stored in JSON.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using Lorviro.DBInstaller.Data;
using Lorviro.DBInstaller.Models;
using Renraro;
using Renraro.Data;
using Renraro.Model.Admin;
using Renraro.Model;
using Renraro.PasswordUtil;
using Renraro.Security;
using System.Text.Json.Nodes;
using System.Text.Json;

namespace Lorviro.DBInstaller
{
	public class DBScriptsVersion6_0
	{
		/// <summary>
		/// Prefix of the embedded resource names; appending a script file name yields, for example,
		/// "DBInstaller.Version6_0.AddIntListType.sql".
		/// </summary>
		private const string SQLPATH = "DBInstaller.Version6_0.";

		/// <summary>
		/// Later scripts can depend on objects that earlier ones create or change, as the note on
		/// the weekly task script shows, so the order of these calls is part of their correctness.
		/// </summary>
		public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
		{
			dbu.ExecuteNonQueryRessource(SQLPATH + "InstallActionCommand.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Action_SetActionMapActionToDoListSorting.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "AddIntListType.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Users_GroupUsers_UserLanguages_ForeignKeys.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Users_GroupUsers_GroupID_DeleteTr.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "AddTableUserAttributes.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Users_FixADServiceOnlyAccessType.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Languages_Add_Order.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "UserLanguages_Add_Order.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "OrganizationUsers_PasswordChangeColumns.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Binaries_Checksum.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Binaries_VariantID_BinaryID.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_BinaryData_SessionId.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_SpecsLog_BinaryId_NotNull.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsLog_ClusteredIndex_AddLogID.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Organizations_CanImport.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "OrganizationUsers_CanImport.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Organizations_DefaultWorkMode.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "NotificationCommentsHistory_RenameBaseFeatureId.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Specs_ModifiedDate.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_SpecsIx_SpecType.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsUpdateParentIDIXTr.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Auditlog_TimestampUtc_Ascending.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "ECommerceApi_RemoveDoListSorting.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Settings_AssetCloud.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "ImportLockQueue.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "RenameImportSessionIdSequence.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "Tasks_InsertADeleteSystemLogsWeekly.sql"); // Must be run after Users_FixADServiceOnlyAccessType
			dbu.ExecuteNonQueryRessource(SQLPATH + "Settings_ValueEncrypted.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "PublicationsExcludeEmptyReports_CopyIfMissing.sql");
			dbu.ExecuteNonQueryRessource(SQLPATH + "AddTableOrganizationUserAttributes.sql");

			// The in-code migrations run only after every script. encryptSensitiveSettings selects
			// Settings.ValueEncrypted, and the other migrations query tables the scripts touch, so
			// those columns must already exist.
			encryptSensitiveSettings(dbu);
			encryptRemoteConnectionInfos(dbu);
			migrateSettings(dbu, dbProps);
			migrateWidgetUpdateTaskActionWidgetIdToWidgetIds(dbu);
			migrateUserDateFormats(dbu);
		}

		/// <summary>
		/// Rewrites the dateFormat entry inside each user's GeneralClientSettings JSON. Rows for
		/// which convertDateFormatFrom59 returns null are not updated.
		/// </summary>
		private static void migrateUserDateFormats(DbUtils dbu)
		{
			SqlBuilder select = new SqlBuilder();
			select.Append($"SELECT UserID, GeneralClientSettings FROM UserClientSettingsExtended WHERE GeneralClientSettings IS NOT NULL");
			DataTable dt = new DataTable("UserClientSettingsExtended");
			dbu.Fill(select, dt);
			foreach (DataRow dr in dt.Rows)
			{
				var generalClientSettingsJson = dr.Field<string>("GeneralClientSettings");
				var migratedValue = convertDateFormatFrom59(generalClientSettingsJson);
				if (migratedValue != null)
				{
					SqlBuilder update = new SqlBuilder();
					update.Append($"UPDATE UserClientSettingsExtended SET GeneralClientSettings = @generalClientSettings WHERE UserID = @userId");
					update.Parameters.AddWithValue("@generalClientSettings", migratedValue);
					update.Parameters.AddWithValue("@userId", dr.Field<string>("UserID"));
					dbu.ExecuteNonQuery(update);
				}
			}
		}

		/// <summary>
		/// Returns the re-serialized JSON with a remapped dateFormat, or null when the row should
		/// be left alone. That happens when the text is not valid JSON or not an object, dateFormat
		/// is missing or not an integer, the integer is not a UserDateFormat59 member, or the
		/// mapped number equals the old one. Example: {"dateFormat":1} is DDMMYYY, which maps to
		/// UserDateFormat.ddMMyyyy and is written back as that member's number.
		/// </summary>
		private static string? convertDateFormatFrom59(string generalClientSettingsJson)
		{
			JsonObject? jsonObject;

			try
			{
				jsonObject = JsonNode.Parse(generalClientSettingsJson) as JsonObject;
			}
			catch (JsonException)
			{
				//Settings that are not JSON are left as they are.
				return null;
			}

			// A valid JSON root that is not an object makes jsonObject null. The null-conditional
			// index then yields no JsonValue, so such text also returns here.
			if (jsonObject?["dateFormat"] is not JsonValue jsonValue
				|| !jsonValue.TryGetValue<int>(out int valueAsInt))
			{
				return null;
			}

			// This is checked before mapping because UserDateFormat59ToUserDateFormat throws for
			// undefined values. A stored 7, for example, would otherwise abort the whole
			// migration.
			if (!Enum.IsDefined(typeof(UserDateFormat59), valueAsInt))
			{
				return null;
			}

			UserDateFormat59 oldDateFormat = (UserDateFormat59)valueAsInt;
			UserDateFormat newDateFormat = UserDateFormat59ToUserDateFormat(oldDateFormat);
			int newVal = (int)newDateFormat;
			// An unchanged number means no UPDATE is issued for that user.
			if (newVal == valueAsInt)
			{
				return null;
			}

			// jsonObject is non-null here because the dateFormat lookup above succeeded on it.
			// Other properties are kept; only this one is replaced.
			jsonObject["dateFormat"] = newVal;

			return jsonObject.ToJsonString();
		}

		/// <summary>
		/// Encrypts the Value of each Settings row whose type SettingsDb.IsSensitive reports as
		/// sensitive and whose ValueEncrypted flag is still false. The flag is set in the same
		/// UPDATE, so a later run skips the row instead of encrypting it twice.
		/// </summary>
		private static void encryptSensitiveSettings(DbUtils dbu)
		{
			SqlBuilder select = new SqlBuilder();
			select.Append($"SELECT Id, Type, Value, ValueEncrypted FROM Settings WHERE Value IS NOT NULL");

			DataTable dt = new DataTable("Settings");
			dbu.Fill(select, dt);

			foreach (DataRow dr in dt.Rows)
			{
				SettingType settingType = (SettingType)dr.Field<int>("Type");
				bool valueEncyrpted = dr.Field<bool>("ValueEncrypted");

				//Encrypt everything sensitive
				if (SettingsDb.IsSensitive(settingType) && !valueEncyrpted)
				{
					int id = dr.Field<int>("Id");
					// The null-forgiving operator relies on the query's Value IS NOT NULL filter.
					string value = dr.Field<string>("Value")!;

					SqlBuilder update = new SqlBuilder();
					update.Append($"UPDATE Settings SET Value = @value, ValueEncrypted = 1 WHERE Id = @id");
					update.Parameters.AddWithValue("@value", DataProtection.Encrypt(value));
					update.Parameters.AddWithValue("@id", id);
					dbu.ExecuteNonQuery(update);
				}
			}
		}

		/// <summary>
		/// Encrypts stored connection info in place. There is no flag column here, so
		/// DataProtection.IsEncrypted applied to the value itself decides which rows are already
		/// done.
		/// </summary>
		private static void encryptRemoteConnectionInfos(DbUtils dbu)
		{
			SqlBuilder select = new SqlBuilder();
			select.Append($"SELECT Id, ConnectionInfo FROM RemoteConnectionInfos WHERE ConnectionInfo IS NOT NULL");

			DataTable dt = new DataTable("RemoteConnectionInfos");
			dbu.Fill(select, dt);


			foreach (DataRow dr in dt.Rows)
			{
				string connectionInfo = dr.Field<string>("ConnectionInfo")!;
				if (DataProtection.IsEncrypted(connectionInfo) == false)
				{
					int id = dr.Field<int>("Id");
					SqlBuilder update = new SqlBuilder();
					update.Append($"UPDATE RemoteConnectionInfos SET ConnectionInfo = @value WHERE Id = @id");
					update.Parameters.AddWithValue("@value", DataProtection.Encrypt(connectionInfo));
					update.Parameters.AddWithValue("@id", id);
					dbu.ExecuteNonQuery(update);
				}
			}
		}
				 

		/// <summary>
		/// Converts the WidgetId of each UpdateDashboardWidgetResultCache task action into a
		/// WidgetIds element holding a bracketed list. For example,
		/// &lt;WidgetId&gt;42&lt;/WidgetId&gt; becomes &lt;WidgetIds&gt;[42]&lt;/WidgetIds&gt; at
		/// the same position.
		/// </summary>
		private static void migrateWidgetUpdateTaskActionWidgetIdToWidgetIds(DbUtils dbu)
		{
			SqlBuilder select = new SqlBuilder();
			// The XQuery exist() filter narrows rows on the server; the action type is checked
			// afterwards in C#.
			select.Append($"SELECT Id, Actions FROM Tasks WHERE Actions.exist('(/TaskActions/TaskAction/WidgetId)')=1");

			DataTable dt = new DataTable("Tasks");
			dbu.Fill(select, dt);


			foreach (DataRow dr in dt.Rows)
			{
				int id = dr.Field<int>("Id");
				string actionsXml = dr.Field<string>("Actions")!;
				XDocument doc = XDocument.Parse(actionsXml);
				
				// The query is materialized with ToList because the loop below removes the matched
				// elements, which would disturb a lazy query still walking the tree.
				var widgetIdElements = doc.Root!.Elements("TaskAction")
					.Where(e => (string?)e.Element("Type") == "UpdateDashboardWidgetResultCache")
					.Select(e => e.Element("WidgetId"))
					.Where(e => e != null)
					.ToList();
				
				// Tasks whose WidgetId sits only under other action types are not written back.
				if (widgetIdElements.Count == 0)
				{
					continue;
				}

				foreach (var widgetIdElement in widgetIdElements)
				{
					// The new element is added before the old one is removed, so it keeps the
					// original sibling position.
					widgetIdElement!.AddAfterSelf(new XElement("WidgetIds", $"[{widgetIdElement.Value}]"));
					widgetIdElement.Remove();
				}

				SqlBuilder update = new SqlBuilder();
				update.Append("UPDATE Tasks SET Actions = @actions WHERE Id = @id");
				// Disabling formatting keeps indentation whitespace out of the stored XML.
				update.Parameters.AddWithValue("@actions", doc.ToString(SaveOptions.DisableFormatting));
				update.Parameters.AddWithValue("@id", id);
				dbu.ExecuteNonQuery(update);
			}
		}

		/// <summary>
		/// Moves the legacy XML settings in Metadata.Settings into separately saved settings
		/// objects and then drops that column. Each target is loaded first, or created when absent,
		/// so fields not copied here keep their current values.
		/// </summary>
		private static void migrateSettings(DbUtils dbu, DatabaseProperties dbProps)
		{
			//Settings column exist only in engine 56-> 59.3 & engine 60+.
			if ((dbu.ExecuteScalar($@"SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.Metadata') AND name = 'Settings'") as int?) != 1)
				return;

			// Once the column has been dropped, the check above returns early, so a repeated run
			// does nothing. A NULL or non-string value also returns below and leaves the column in
			// place.
			object? settingsObj = dbu.ExecuteScalar(@"SELECT TOP(1) Settings from Metadata");
			if (settingsObj is not string settingsStr)
				return;

			SettingsDb_60 newSettings = new SettingsDb_60(dbProps.ConnectionStringSettings);
			Settings59 old = new Settings59(settingsStr);

			// AD sections are copied only when present in the old settings, so absent sections do
			// not overwrite existing values.
			if(old.ADIntegration is not null)
			{
				if (old.ADIntegration.AzureAD is not null)
				{
					AzureADSettings settings = newSettings.Get<AzureADSettings>() ?? new AzureADSettings();
					settings.Active = old.ADIntegration.AzureAD.Active;
					settings.TenantID = old.ADIntegration.AzureAD.TenantID;
					settings.ClientID = old.ADIntegration.AzureAD.ClientID;
					settings.ClientSecret = old.ADIntegration.AzureAD.ClientSecret;
					settings.GroupPrefix = old.ADIntegration.AzureAD.GroupPrefix;
					settings.SimpleIntegration = old.ADIntegration.AzureAD.SimpleIntegration;

					newSettings.Save(settings);
				}

				if (old.ADIntegration.MultiFactorAuthentication is not null)
				{
					MultiFactorAuthenticationSettings settings = newSettings.Get<MultiFactorAuthenticationSettings>() ?? new MultiFactorAuthenticationSettings();
					settings.SmtpConnectionId = old.ADIntegration.MultiFactorAuthentication.SmtpConnectionId;
					settings.OnlyWebClient = old.ADIntegration.MultiFactorAuthentication.OnlyWebClient;
					settings.UseMultiFactorAuthenticationRenraroClient = old.ADIntegration.MultiFactorAuthentication.UseMultiFactorAuthenticationRenraroClient;
					settings.UseMultiFactorAuthenticationSupplierPortal = old.ADIntegration.MultiFactorAuthentication.UseMultiFactorAuthenticationSupplierPortal;

					newSettings.Save(settings);
				}
			}

			if (old.RtfPath is not null)
			{
				RtfPathSettings settings = newSettings.Get<RtfPathSettings>() ?? new RtfPathSettings();
				settings.RtfPath = old.RtfPath;
				newSettings.Save(settings);
			}

			if (old.TableDesignerStyles is not null)
			{
				TableDesignerStylesSettings settings = newSettings.Get<TableDesignerStylesSettings>() ?? new TableDesignerStylesSettings();
				settings.TableDesignerStyles = old.TableDesignerStyles;
				newSettings.Save(settings);
			}

			// Unlike the other sections, ApplicationServerFunctionality is copied unconditionally.
			ApplicationServerSettings appSettings = newSettings.Get<ApplicationServerSettings>() ?? new ApplicationServerSettings();
			appSettings.ApplicationServerFunctionality = old.ApplicationServerFunctionality;
			newSettings.Save(appSettings);

			//Remove the settings column.
			SqlBuilder update = new SqlBuilder("ALTER TABLE Metadata DROP Column Settings;", 100);
			// The column is dropped only after every Save. An exception while copying leaves the
			// column in place, so the migration can run again.
			dbu.ExecuteNonQuery(update);
		}

		/// <summary>
		///     Maps a date format stored by version 5.9 to the current UserDateFormat.
		/// </summary>
		public static UserDateFormat UserDateFormat59ToUserDateFormat(UserDateFormat59 dateFormat)
		{
			// Old values 0 and 1 both map to ddMMyyyy. Any value outside the four members throws
			// ArgumentOutOfRangeException.
			return dateFormat switch
			{
				UserDateFormat59.ddMMyyyy => UserDateFormat.ddMMyyyy,
				UserDateFormat59.DDMMYYY => UserDateFormat.ddMMyyyy,
				UserDateFormat59.MMDDYYYY => UserDateFormat.MMddyyyy,
				UserDateFormat59.YYYYMMDD => UserDateFormat.yyyyMMdd,
				_ => throw new ArgumentOutOfRangeException(nameof(dateFormat), dateFormat, null)
			};
		}

		/// <summary>
		/// These are the numbers stored in user JSON. convertDateFormatFrom59 validates raw
		/// integers against them with Enum.IsDefined, so renumbering them would change which stored
		/// values are converted.
		/// </summary>
		public enum UserDateFormat59
		{
			ddMMyyyy = 0,
			DDMMYYY = 1,
			MMDDYYYY = 2,
			YYYYMMDD = 3,
		}
	}
}
