/*
 * Applies database upgrade steps one installer version at a time. DBScripts maps a version to a
 * per-version class whose static ExecuteScripts runs that version's embedded SQL resources in a
 * fixed order through the shared DbUtils. Each per-version class builds its resource names from
 * its own SQLPATH prefix plus a file name. Some steps also do work in code: giving environments a
 * client API secret, or creating the ServiceAccount user and choosing its password, which goes
 * back to the caller through the DatabaseProperties object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Renraro.Data;
using Renraro.Utils;
using System.Configuration;
using System.Linq.Expressions;
using System.Security.Cryptography;

using static System.Collections.Specialized.BitVector32;

using Renraro.Model;
using Lorviro.DBInstaller.Data;
using Newtonsoft.Json.Linq;





namespace Lorviro.DBInstaller
{
    /// <summary>
    /// Holds one DbUtils and routes an upgrade version to its script class, so the routed steps
    /// share that connection helper.
    /// </summary>
    public class DBScripts
    {
        public const string DBInstallerFrom5_2 = "DBInstaller.";
        private DbUtils _dbu;
        /// <summary>
        /// Lists the versions that have an upgrade step, in ascending order. Each entry has a
        /// matching case in ExecuteScriptForVersion, so a new version has to be added both here and
        /// to the switch.
        /// </summary>
        public static List<string> DBVersions = new List<string>(new string[] 
        { 
            "5.5",
            "5.5.1",
            "5.5.2",
            "5.6",
            "5.6.1",
            "5.6.2",
            "5.7",
            "5.7.1",
            "5.8",
            "5.8.1",
            "5.8.2",
            "5.8.3",
            "5.8.4",
            "5.9",
            "6.0"
        });

        public DBScripts(DbUtils dbu)
        {
            _dbu = dbu;
        }

        /// <summary>
        /// Runs the steps for exactly one version, so going through several versions takes one call
        /// per version. A version with no matching case runs nothing and raises no error.
        /// </summary>
        public void ExecuteScriptForVersion(Version version, DatabaseProperties dbProps, Action<string> updateProgress)
        {
            // Matching is by string, so the Version must have the same number of parts as the
            // case. For example, new Version("5.5") prints "5.5" and runs the 5.5 step, while new
            // Version("5.5.0") prints "5.5.0" and matches nothing.
            switch (version.ToString())
            {
                case "5.5":
                    DBScriptsVersion5_5.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.5.1":
                    DBScriptsVersion5_5_1.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.5.2":
                    DBScriptsVersion5_5_2.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.6":
                    DBScriptsVersion5_6.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.6.1":
                    DBScriptsVersion5_6_1.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.6.2":
                    DBScriptsVersion5_6_2.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.7":
                    DBScriptsVersion5_7.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.7.1":
                    DBScriptsVersion5_7_1.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.8":
                    DBScriptsVersion5_8.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.8.1":
                    DBScriptsVersion5_8_1.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.8.2":
                    DBScriptsVersion5_8_2.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.8.3":
                    DBScriptsVersion5_8_3.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.8.4":
                    DBScriptsVersion5_8_4.ExecuteScripts(_dbu, dbProps);
                    break;
                case "5.9":
                    DBScriptsVersion5_9.ExecuteScripts(_dbu, dbProps);
                    break;
                case "6.0":
                    DBScriptsVersion6_0.ExecuteScripts(_dbu, dbProps);
                    break;
            }
        }
    }

    /// <summary>
    /// Upgrade step for 5.5; its GenerateApiSecret is also called by the 5.6 and 5.7 steps.
    /// </summary>
    public class DBScriptsVersion5_5
    {
        /// <summary>
        /// Prefix of the embedded resource names; for example, SQLPATH + "SecretsTable.sql" gives
        /// "DBInstaller.Version5_5.SecretsTable.sql".
        /// </summary>
        private const string SQLPATH = "DBInstaller.Version5_5.";
        /// <summary>
        /// Runs the scripts one after another in the listed order, then the secret generation if
        /// the version check allows it. An exception from any call stops the remaining steps, since
        /// nothing here catches it.
        /// </summary>
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "CreateContentStoreTables.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "InstallActionCommandImportFeatureData.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "CreateBinaryDataTable.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "StandardItemsImporterSessionIdSequence.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecIXIndexChanges.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsIndexChanges.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AlterItemsInsertTriggers.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AlterItemsDeleteTriggers.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SecretsTable.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AddOrganizationsToMultiFactorAuthenticationTables.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");

            //v5.7 introduced a reworket version of this (BUT, not executed again for v6.0)
            if (APP.NewestVersion < new Version("5.7"))
                GenerateApiSecret(dbProps);
        }

        /// <summary>
        /// Gives each environment in EnvironmentDefinitions a ClientApiSecret when it has none, or
        /// has one with an empty Key. An existing non-empty secret is left alone, so calling this
        /// from more than one upgrade step does not replace secrets. With no environments, nothing
        /// is saved.
        /// </summary>
        public static void GenerateApiSecret(DatabaseProperties dbProps)
        {
            // Settings are read and saved through SettingsDb_55 on the connection settings in
            // dbProps, not through the DbUtils passed to ExecuteScripts.
            var db = new SettingsDb_55(dbProps.ConnectionStringSettings);
            foreach (var envId in getAllEnvironmentIds(dbProps))
            {
                var secret = db.GetForEnvironment<Renraro.Model.ClientApiSecret>(envId);
                if (secret == null || string.IsNullOrEmpty(secret.Key))
                    db.SaveForEnvironment(
                        envId,
                        generateClientApiSecret());
            }
        }

        /// <summary>
        /// Opens its own DbUtils on the connection string and disposes it before returning. Each
        /// row must hold a non-null uniqueidentifier, because GetGuid(0) reads the first column as
        /// a Guid.
        /// </summary>
        static List<Guid> getAllEnvironmentIds(DatabaseProperties dbProps)
        {
            using (var db = new DbUtils(dbProps.ConnectionStringSettings.DatabaseConnectionString, DbProvider.SqlClient, default))
            {
                var ret = new List<Guid>();
                using (var reader = db.ExecuteReader(new SqlBuilder("SELECT EnvironmentId FROM EnvironmentDefinitions")))
                {
                    while (reader.Read())
                        ret.Add(reader.GetGuid(0));
                }
                return ret;
            }
        }
        
        /// <summary>
        /// Builds the secret from 64 bytes of a cryptographic random number generator. Base64 turns
        /// them into 88 characters: 64 = 3 × 21 + 1, so 21 full groups plus one padded group, 22
        /// groups of 4, the last ending in two '='.
        /// </summary>
        static Renraro.Model.ClientApiSecret generateClientApiSecret()
        {
            var bytes = new byte[64];
            using (var c = RandomNumberGenerator.Create())
                c.GetBytes(bytes);
            return new Renraro.Model.ClientApiSecret(Convert.ToBase64String(bytes));
        }
    }

    public class DBScriptsVersion5_5_1
    {
        private const string SQLPATH = "DBInstaller.Version5_5_1.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsChanged_EventHandlingTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
        }
    }

    public class DBScriptsVersion5_5_2
    {
        private const string SQLPATH = "DBInstaller.Version5_5_2.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
        }
    }

    public class DBScriptsVersion5_6
    {
        private const string SQLPATH = "DBInstaller.Version5_6.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "GlobalSectionSearches_ExtendUserId.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Dictionaries_ExtendModifiedBy.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "MultipleCheckForRemotes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "NotificationsTables.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsDeleteTr_AddNotificationComments.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ContentStoreTablesDrop.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsDeleted_LogTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsDeleted_LogTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierPortalTables.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "OrganizationExposedBaseFeaturesTables.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_AddAccessTypeAndLastLogin.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_ExtendPasswordLength.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UsersModifedTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsLog_bigint.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsBaseTypeIndex.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "BinaryData_AddDimensions.sql");

            // Runs after all scripts above, so the check sees the Users table as those scripts
            // left it.
            updateServiceAccountUser(dbu, dbProps);

            //v5.7 introduced a reworket version of this (BUT, not executed again for v6.0)
            if (APP.NewestVersion < new Version("5.7"))
                DBScriptsVersion5_5.GenerateApiSecret(dbProps);
        }

        /// <summary>
        /// Runs Users_AddServiceAccount only when Users has no ServiceAccount row, so repeated runs
        /// do not add it twice. A password is made only for a newly added user and only if the
        /// caller gave none; it is written to dbProps.ServiceAccountPassword, so the caller can see
        /// it after the step.
        /// </summary>
        private static void updateServiceAccountUser(DbUtils dbu, DatabaseProperties dbProps)
        {
            // The user counts as missing only when ExecuteScalar returns null.
            bool serviceAccountUserMissing = dbu.ExecuteScalar("SELECT TOP(1) Id FROM Users WHERE Id = 'ServiceAccount'") == null;
            if(serviceAccountUserMissing)
            {
                dbu.ExecuteNonQueryRessource(SQLPATH + "Users_AddServiceAccount.sql");
                if(dbProps.ServiceAccountPassword == null)
                {
                    // Guid format "N" is 32 lowercase hex digits with no dashes; Substring(20)
                    // keeps the last 12, so the generated password is 12 hex characters.
                    dbProps.ServiceAccountPassword = Guid.NewGuid().ToString("N").Substring(20);
                }
            }
        }
    }

    public class DBScriptsVersion5_6_1
    {
        private const string SQLPATH = "DBInstaller.Version5_6_1.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierPortalCleanup.sql");
        }
    }

    public class DBScriptsVersion5_6_2
    {
        private const string SQLPATH = "DBInstaller.Version5_6_2.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsDeleted_LogTr_EnableBug.sql");
        }
    }

    public class DBScriptsVersion5_7
    {
        private const string SQLPATH = "DBInstaller.Version5_7.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "AddRoleAiIntegrationToAdminsAndSuperUsers.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_AddInterfaceLanguageAndDataLanguage.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "OrganizationUsers_AddInterfaceLanguageAndDataLanguage.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierPortalMailTemplates_CompanyIdCanBeNull.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SettingsTable.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ImportAndExportLoggingTables_AddJobIdColumns.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ImportAndExportLoggingTables_AddJobIdIndices.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "AiValueGenerationTemplatesTable.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsStatisticsCacheInfo.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsDeleteTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsInsertTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UpdateSectionsDeleteCascade.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "NotificationsTablesUpdate.sql");

            // Runs without the version check used in the 5.5 and 5.6 steps, and last, after
            // SettingsTable.sql and the other 5.7 scripts.
            DBScriptsVersion5_5.GenerateApiSecret(dbProps);
        }
    }

    public class DBScriptsVersion5_7_1
    {
        private const string SQLPATH = "DBInstaller.Version5_7_1.";
        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsDeleted_LogTr_EnableBug.sql");
        }
    }



}
