/*
 * Upgrades a database to the 5.8 schema by running embedded SQL scripts in a fixed order and,
 * midway, converting the XML settings stored in Metadata. The conversion reads the settings once
 * and moves the multi-factor SMTP values into a new RemoteConnection row, with one connection-info
 * row per environment. It also copies the translation values into their own settings store. Last,
 * it rewrites the Metadata XML through Settings59, pointing it at the new SMTP connection. The
 * remote connection must be inserted before that rewrite, because the insert is what gives it the
 * ID the rewritten settings refer to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Newtonsoft.Json;
using Renraro.Data;
using Renraro.Lib.Utils;
using Renraro.Model;
using Renraro.Security;
using Renraro.Translation;
using Lorviro.DBInstaller.Models;
using Lorviro.DBInstaller.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_8
    {
        /// <summary>
        /// Prefix of the embedded resource names; joined with a file name it gives, for example,
        /// "DBInstaller.Version5_8.Types_BaseTypeID.sql".
        /// </summary>
        private const string SQLPATH = "DBInstaller.Version5_8.";

        /// <summary>
        /// Runs each step on the caller's connection in the listed order, one script at a time;
        /// nothing here catches exceptions, so if a step throws, the steps after it do not run.
        /// </summary>
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "Types_BaseTypeID.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Types_TypesModifedTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_HierarchyPathColumn.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_HierarchyPathIndex.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_ItemsInsertTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_ItemsUpdateTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_ItemsUpdateParentIDTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Items_ItemsUpdatePermitIDTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_HierarchyPathColumn.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_HierarchyPathIndex.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_ItemsInsertTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_ItemsUpdateTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_ItemsUpdateParentIDTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_ItemsUpdatePermitIDTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "DeleteRolesForImportExportRelatedSortOrder.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "InstallActionCommand.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AddRoleContentStoreToAdminsAndSuperUsers.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ImportMappingSets.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "CompanyMoveNameAndLogo.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierPortalMailTemplatesUniqueCheck.sql");

            // Runs between the scripts; it uses dbProps for the parts that open their own
            // connection instead of dbu.
            convertSettings(dbu, dbProps);

            dbu.ExecuteNonQueryRessource(SQLPATH + "NotificationSettings.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "Binaries_Bytes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Dictionaries_Bytes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ImportMappingSets_Mappings.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ImportMappingSets_Settings.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "PlugIns_AssemblyBytes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Sections_Icon.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "RemoveUnusedFunctions.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItems_LinkItemIdNotNull.sql");
        }

        /// <summary>
        /// Does nothing unless the first Metadata row has a string Settings value; a missing row or
        /// a NULL value gives a non-string result and skips the whole conversion.
        /// </summary>
        private static void convertSettings(DbUtils dbu, DatabaseProperties dbProps)
        {
            object settings = dbu.ExecuteScalar("SELECT TOP(1) Settings from Metadata");

            if (settings is string settingsAsXml)
            {
                var environmentIds = new List<int>();
                // Collects every environment so that the SMTP connection gets one info row per
                // environment.
                var dr = dbu.ExecuteReader(new SqlBuilder($"SELECT id FROM EnvironmentDefinitions"));
                while (dr.Read())
                {
                    // Only int values are kept; a row whose Id is NULL or of another type is
                    // skipped.
                    if (dr["Id"] is int id)
                        environmentIds.Add(id);
                }
                // The reader is closed before any further command is issued on dbu.
                dr.Close();

                // Null when the XML has no MultiFactorAuthentication Host; then no connection is
                // inserted and the SMTP connection id in the settings is left as it was.
                var remoteConnection = getSmtpSettingsFromXml(settingsAsXml, environmentIds);
                if (remoteConnection != null)
                    insertRemoteConnection(dbProps, remoteConnection);

                // Null when none of the translation elements is present or Validate rejects the
                // values; then nothing is saved.
                var translationSettings = getTranslationSettingsFromXml(settingsAsXml);
                if (translationSettings != null)
                    new SettingsDb_55(dbProps.ConnectionStringSettings).Save(translationSettings);

                // Parses the same original XML text that the helpers read; only the SMTP
                // connection id is set on it below before it is written back.
                var newSettings = new Settings59(settingsAsXml);

                if (remoteConnection != null)
                {
                    // ID is assigned inside insertRemoteConnection, so it is present here whenever
                    // a connection was inserted above.
                    if (remoteConnection.ID.HasValue)
                        newSettings.ADIntegration.MultiFactorAuthentication.SmtpConnectionId = remoteConnection.ID.Value;
                }

                // There is no WHERE clause, so every Metadata row receives the converted settings,
                // though only the first row's value was read.
                var saveSql = new SqlBuilder("UPDATE Metadata SET Settings = @settings");
                saveSql.Parameters.AddWithValue("settings", newSettings.GetAsXDocument().ToString());
                dbu.ExecuteNonQuery(saveSql);
            }
        }

        /// <summary>
        /// Assigns a fresh Guid to remoteConnection.ID, which the caller then reads. It inserts the
        /// connection and its info rows in one batch on a new connection, which is disposed when
        /// the method ends.
        /// </summary>
        private static void insertRemoteConnection(DatabaseProperties dbProps, RemoteConnection remoteConnection)
        {
            remoteConnection.ID = Guid.NewGuid();

            var sql = new SqlBuilder();
            sql.AppendLine("INSERT RemoteConnections ( Id, DeploymentId, Name, Type, CreatedBy, ModifiedBy )");
            sql.AppendLine("VALUES( @remoteConnectionId, @DeploymentId, @Name, @Type, @CreatedBy, @ModifiedBy )");

            // Each info row gets numbered parameters so that no name repeats in the batch; two
            // infos give @environmentId1, @connectionInfo1, @environmentId2 and @connectionInfo2.
            var connInfoIndex = 1;
            foreach (var ci in remoteConnection.RemoteConnectionInfos)
            {
                sql.AppendLine("INSERT RemoteConnectionInfos ( RemoteConnectionId, EnvironmentId, ConnectionInfo )");
                sql.AppendLine($"VALUES ( @remoteConnectionId, @environmentId{connInfoIndex}, @connectionInfo{connInfoIndex} )");

                // A missing environment id is sent as a null long.
                sql.Parameters.AddWithValue($"@environmentId{connInfoIndex}", ci.EnvironmentId.HasValue ? (long)ci.EnvironmentId : (long?)null);
                sql.Parameters.AddWithValue($"@connectionInfo{connInfoIndex}", ci.ConnectionInfo);

                connInfoIndex++;
            }

            // Shared parameters are added after the loop; every inserted row uses the same
            // @remoteConnectionId.
            sql.Parameters.AddWithValue("@remoteConnectionId", DbType.Guid, remoteConnection.ID);
            sql.Parameters.AddWithValue("@deploymentId", DbType.Guid, remoteConnection.DeploymentId);
            sql.Parameters.AddWithValue("@name", remoteConnection.Name);
            sql.Parameters.AddWithValue("@type", (int)remoteConnection.Type);
            sql.Parameters.AddWithValue("@CreatedBy", remoteConnection.CreatedBy);
            sql.Parameters.AddWithValue("@ModifiedBy", remoteConnection.ModifiedBy);

            using var dbu = new DbUtils(dbProps.ConnectionStringSettings.DatabaseConnectionString);
            dbu.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Looks up each known element name anywhere in the document and takes the first match. The
        /// settings object is created only when at least one of the names is found, so XML without
        /// any of them yields null.
        /// </summary>
        private static TranslationSettings getTranslationSettingsFromXml(string settingsAsXml)
        {
            TranslationSettings? translationSettings = null;
            var doc = XDocument.Parse(settingsAsXml);
            var settingsTypes = new List<string> { "TranslationService", "GoogleTranslateAPIKey", "DeepLAPIKey", "DeepLAccountType" };
            foreach (var settingType in settingsTypes)
            {
                var value = doc.Descendants().FirstOrDefault(n => n.Name.LocalName == settingType.ToString())?.Value;
                if (value != null)
                {
                    switch (settingType)
                    {
                        case "TranslationService":
                            translationSettings ??= new TranslationSettings();
                            // A non-negative integer is cast straight to the enum, so "2" gives
                            // value 2 whether or not it is named; "-1" or "abc" give None.
                            translationSettings.TranslationService = int.TryParse(value, out var translationType) && translationType >= 0 ? (TranslationServiceType)translationType : TranslationServiceType.None;
                            break;
                        case "GoogleTranslateAPIKey":
                            translationSettings ??= new TranslationSettings();
                            translationSettings.GoogleTranslateAPIKey = value;
                            break;
                        case "DeepLAPIKey":
                            translationSettings ??= new TranslationSettings();
                            translationSettings.DeepLAPIKey = value;
                            break;
                        case "DeepLAccountType":
                            translationSettings ??= new TranslationSettings();
                            // Accepts an enum name or a number; any other text falls back to
                            // DeepLFreeAccount.
                            translationSettings.DeepLAccountType = Enum.TryParse<TranslationDeepLAccountType>(value, out var accountType) ? accountType : TranslationDeepLAccountType.DeepLFreeAccount;
                            break;
                    }
                }
            }

            // If Validate throws, the values are dropped and null is returned, so the caller saves
            // nothing instead of failing the upgrade.
            try
            {
                translationSettings?.Validate();
                return translationSettings;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the child elements of /Settings/ADIntegration/MultiFactorAuthentication by local
        /// name. Unknown names are ignored, and a missing element leaves the property's default on
        /// SmtpConnectionString.
        /// </summary>
        private static RemoteConnection? getSmtpSettingsFromXml(string settingsAsXml, IEnumerable<int> environmentIds)
        {
            var smtpConnectionString = new SmtpConnectionString();
            var doc = XDocument.Parse(settingsAsXml);
            var nodes = doc.XPathSelectElements("/Settings/ADIntegration/MultiFactorAuthentication");
            foreach (var n in nodes.Elements())
            {
                switch (n.Name.LocalName)
                {
                    case "Host":
                        smtpConnectionString.Host = n.Value;
                        break;
                    case "Port":
                        // An unparsable port becomes 0; likewise an unparsable UseSsl below
                        // becomes false.
                        smtpConnectionString.Port = int.TryParse(n.Value, out int p) ? p : 0;
                        break;
                    case "FromAddress":
                        smtpConnectionString.FromAddress = n.Value;
                        break;
                    case "FromName":
                        smtpConnectionString.FromName = n.Value;
                        break;
                    case "UseSsl":
                        smtpConnectionString.UseSSL = bool.TryParse(n.Value, out bool ssl) ? ssl : false;
                        break;
                    case "UserName":
                        smtpConnectionString.Username = n.Value;
                        break;
                    case "Password":
                        var crypto = new Crypto(Convert.FromBase64String("KEY_PLACEHOLDER"), Convert.FromBase64String("IV_PLACEHOLDER"));
                        // The stored value is decrypted from base64, so the connection string is
                        // built from the decrypted password.
                        smtpConnectionString.Password = crypto.DecryptFromBase64(n.Value);
                        break;
                }
            }

            RemoteConnection? remoteConnection = null;
            // Host alone decides whether a connection is created; without it the other values are
            // discarded and null is returned.
            if (!string.IsNullOrEmpty(smtpConnectionString.Host))
            {
                var connectionString = SmtpConnectionStringParser.ToConnectionString(smtpConnectionString);

                var remoteConnectionInfo = new List<RemoteConnectionInfo>();
                // One info per environment, all sharing the same connection string; with no
                // environments the connection has an empty info list and only its own row is
                // inserted.
                foreach (var environmentId in environmentIds)
                {
                    var ri = new RemoteConnectionInfo
                    {
                        ConnectionInfo = connectionString,
                        EnvironmentId = environmentId
                    };
                    remoteConnectionInfo.Add(ri);
                }
                // Created as an SMTP connection with "Admin" as creator and modifier;
                // insertRemoteConnection later sets its ID.
                remoteConnection = new RemoteConnection(null, Guid.NewGuid(), RemoteOrigin.Smtp, "SMTP for Multi Factor Authentication", connectionString, remoteConnectionInfo, "Admin", null, "Admin", null);
            }

            return remoteConnection;
        }
    }
}
