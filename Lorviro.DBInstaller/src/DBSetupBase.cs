/*
 * Installs or upgrades a Renraro SQL Server database and checks it for conditions that should
 * produce warnings before an upgrade. The constructor reads a DatabaseProperties object from the
 * shared State dictionary and opens a DbUtils connection to the Renraro database. MasterSetup
 * creates an empty database, imports a bacpac and then applies versioned scripts, while
 * MasterUpgrade only applies the scripts. Both go through upgradeDatabase, which checks each entry
 * of DBScripts.DBVersions against the lazily computed CurrentVersion and the target version, then
 * records progress in Metadata through endUpgrade. After either path, RecurringChangesHandler runs
 * its checks and changes on the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Renraro;
using Renraro.Data;
using Microsoft.Data.SqlClient;

namespace Lorviro.DBInstaller;

public class DBSetupBase
{
    /// <summary>
    /// Name of the progress table that getLastSuccessFulDatabaseVersion reads; endUpgrade drops it
    /// after every applied version.
    /// </summary>
    private static readonly string tempDBName = "tempDBUpgradeProgress";
    private readonly CancellationToken _cancellationToken;
    private readonly Version toVersion;
    /// <summary>
    /// Cached starting version, set once by initCurrentVersion and not changed by endUpgrade, so
    /// every comparison in upgradeDatabase uses the version found before the run began.
    /// </summary>
    private Version _currentVersion;
    private SqlServerVersionInfo sqlServerInfo;

    protected internal DbUtils DBU { get; }

    public DatabaseProperties DbProps { get; private set; }

    protected internal IDictionary State { get; }

    public Version CurrentVersion
    {
        get
        {
            // The first read queries the database and can throw (see initCurrentVersion); later
            // reads reuse the cached value.
            if (this._currentVersion == null)
                this.initCurrentVersion();
            return this._currentVersion;
        }
    }

    protected internal SqlServerVersionInfo SqlServerInfo
    {
        get
        {
            if (this.sqlServerInfo == null)
            {
                // DbProps is refreshed from State before connecting, so the server check uses the
                // master connection string that State holds at first access.
                this.DbProps = this.State["DatabaseProperties"] as DatabaseProperties;
                this.sqlServerInfo = new SqlServerVersionInfo(new DbUtils(this.DbProps.MasterDatabaseConnectionString, DbProvider.SqlClient, this._cancellationToken));
            }
            return this.sqlServerInfo;
        }
    }

    /// <summary>
    /// The starting version is the lower of the version stored in Metadata and the requested source
    /// version. Example: a database at 5.12 with SourceVersion "5.10" gives 5.10, so the 5.11 and
    /// 5.12 scripts run again, while SourceVersion "6.0" leaves 5.12. "Previous" (any case) uses
    /// APP.SecondNewestVersion, and any other text that does not parse is ignored.
    /// </summary>
    private void initCurrentVersion()
    {
        this._currentVersion = this.getDatabaseVersion();
        Version sourceVersion = null;
        Version result;
        if (Version.TryParse(this.DbProps.SourceVersion, out result))
            sourceVersion = result;
        else if (string.Equals("Previous", this.DbProps.SourceVersion, StringComparison.OrdinalIgnoreCase))
            sourceVersion = APP.SecondNewestVersion;
        this._currentVersion = sourceVersion == null || this._currentVersion < sourceVersion ? this._currentVersion : sourceVersion;
        // Reading CurrentVersion here returns the field just set, because it is no longer null, so
        // there is no second query.
        if (this.CurrentVersion < APP.MinimumRequiredRenraroVersion)
            throw new Exception($"Upgrading from Renraro version '{this._currentVersion}' requires two steps: First upgrade to Renraro version 5.9 using the database installer from version 5.9, then run this installer.");
        // The match is on strings, so the version must equal an entry of DBScripts.DBVersions in
        // its exact textual form; for example, 5.10.0 would not match an entry written as 5.10.
        if (!DBScripts.DBVersions.Any<string>(version => string.Equals(version, this._currentVersion.ToString())))
            throw new Exception($"Version '{this._currentVersion}' is not valid.");
    }

    /// <summary>
    /// State must hold a DatabaseProperties under the key "DatabaseProperties". DBU targets the
    /// Renraro database, and the target version is parsed here, so an unparsable Version string
    /// makes construction fail.
    /// </summary>
    public DBSetupBase(IDictionary state, CancellationToken cancellationToken = default(CancellationToken))
    {
        this.State = state;
        this._cancellationToken = cancellationToken;
        this.DbProps = state["DatabaseProperties"] as DatabaseProperties;
        this.DBU = new DbUtils(this.DbProps.RenraroDatabaseConnectionString, DbProvider.SqlClient, this._cancellationToken);
        this.toVersion = new Version(this.DbProps.Version);
    }

    public string TAB => ConvertConstants.TAB;

    /// <summary>
    /// Installation comes first, so the recurring Query Store, task and service-account steps act
    /// on the freshly imported database.
    /// </summary>
    public void MasterSetup(Action<string> updateProgress, Version version)
    {
        this.InstallDatabase(updateProgress);
        RecurringChangesHandler.DoRecurringChecksAndChanges(updateProgress, this.DbProps, this.SqlServerInfo, this.DBU);
    }

    public void MasterUpgrade(Action<string> updateProgress, Version version)
    {
        this.UpgradeDatabase(updateProgress);
        RecurringChangesHandler.DoRecurringChecksAndChanges(updateProgress, this.DbProps, this.SqlServerInfo, this.DBU);
    }

    private void InstallDatabase(Action<string> updateProgress)
    {
        // The check goes through the master connection because the Renraro database is only
        // created in the next step.
        new SqlServerVersionInfo(new DbUtils(this.DbProps.MasterDatabaseConnectionString, DbProvider.SqlClient, this._cancellationToken)).ValidateMinimumRequeredVersion(APP.MinimumRequiredSqlVersion);
        this.creatingDatabaseFromBacpac(updateProgress);
        // Passing null suppresses per-version progress messages, and null is also what the script
        // runner receives; CurrentVersion is read from the imported database's Metadata.
        this.upgradeDatabase(null);
    }

    private void UpgradeDatabase(Action<string> updateProgress)
    {
        // Unlike installation, this path uses the existing Renraro database connection for the
        // server version check.
        new SqlServerVersionInfo(this.DBU).ValidateMinimumRequeredVersion(APP.MinimumRequiredSqlVersion);
        this.upgradeDatabase(updateProgress);
    }

    private void upgradeDatabase(Action<string> updateProgress)
    {
        DBScripts dbScripts = new DBScripts(this.DBU);
        // Versions are applied in list order, and every entry strictly above the starting version
        // and at most the target is run. Example: with start 5.9, target 5.11 and list 5.9, 5.10,
        // 5.11, 5.12, the loop runs 5.10 and then 5.11.
        foreach (string dbVersion in DBScripts.DBVersions)
        {
            Version version = new Version(dbVersion);
            if (version > this.CurrentVersion && version <= this.toVersion)
            {
                if (updateProgress != null)
                    updateProgress($"{this.TAB}Upgrading to version {version}");
                dbScripts.ExecuteScriptForVersion(version, this.DbProps, updateProgress);
                // Each version is recorded right after its scripts, so a failure later in the loop
                // leaves Metadata at the last completed version.
                this.endUpgrade(version);
            }
        }
    }

    private void creatingDatabaseFromBacpac(Action<string> updateProgress)
    {
        if (updateProgress != null)
            updateProgress("Creating the database");
        this.createEmptyDatabase();
        BacpacImporter.Import(this.DbProps, this._cancellationToken);
    }

    private void createEmptyDatabase()
    {
        SqlDatabaseCreator databaseCreator = new SqlDatabaseCreator(this.DbProps.ConnectionString, this._cancellationToken);
        databaseCreator.Collation = this.DbProps.CollationName;
        // An empty RecoveryModel keeps the creator's default; otherwise the text must match a
        // SqlDatabaseRecoveryModel member name exactly, or Enum.Parse throws.
        if (this.DbProps.RecoveryModel != "")
            databaseCreator.RecoveryModel = (SqlDatabaseRecoveryModel)Enum.Parse(typeof(SqlDatabaseRecoveryModel), this.DbProps.RecoveryModel);
        // Custom data and log paths are applied only when the default location is turned off.
        if (!this.DbProps.UseDefaultLocation)
        {
            databaseCreator.DataPath = this.DbProps.DataLocation;
            databaseCreator.LogPath = this.DbProps.LogLocation;
        }
        databaseCreator.Create(this.DbProps.DatabaseName);
    }

    private Version getDatabaseVersion()
    {
        try
        {
            // When Metadata is missing, the ELSE branch selects from a nonexistent table on
            // purpose, which raises a SqlException that the catch below turns into the
            // incompatibility message.
            string sql = "IF EXISTS(select * from dbo.sysobjects where id = object_id(N'[dbo].[Metadata]') AND OBJECTPROPERTY(id, N'IsUserTable') = 1)\r\n    SELECT DatabaseVersion FROM Metadata\r\nELSE\r\n    SELECT GenerateError FROM ThisTableDoesNotExist";
            return new Version((string)this.DBU.ExecuteScalar(sql));
        }
        catch (SqlException)
        {
            throw new PUserException("The Database you are trying to connect to is not compatible with this application!");
        }
    }

    public Version getLastSuccessFulDatabaseVersion()
    {
        try
        {
            // Uses the same deliberate-error pattern, but a missing progress table (or any other
            // SqlException) yields 0.0 instead of throwing.
            string sql = "IF EXISTS(select * from dbo.sysobjects where id = object_id(N'[dbo].[" + DBSetupBase.tempDBName + "]'))\r\n    SELECT LastSuccessfulVersion FROM [dbo].[" + DBSetupBase.tempDBName + "]\r\nELSE\r\n    SELECT GenerateError FROM ThisTableDoesNotExist";
            return new Version((string)this.DBU.ExecuteScalar(sql));
        }
        catch (SqlException)
        {
            return new Version("0.0");
        }
    }

    public bool IsLoggingTriggersEnabled(LoggingTrigger triggerType)
    {
        string triggerName = "";
        switch (triggerType)
        {
            case LoggingTrigger.ItemsAndSpecs:
                triggerName = "ItemsDeleted_LogTr";
                break;
            case LoggingTrigger.Binaries:
                triggerName = "BinariesUpdated_LogTr";
                break;
            case LoggingTrigger.ItemTriggers:
                triggerName = "SpecsChanged_EventHandlingTr";
                break;
        }
        string sql = "SELECT is_disabled FROM sys.triggers Where name = '" + triggerName + "'";
        object obj = this.DBU.ExecuteScalar(sql);
        // Returns true only when a matching trigger row exists and is not disabled; when no row is
        // found, the scalar is null and the result is false.
        return obj != null && !(bool)obj;
    }

    private List<string> getCompoundFeatures()
    {
        List<string> list = new List<string>();
        string sql = "SELECT Name FROM Types WHERE ParentID = 7";
        IDataReader dataReader = this.DBU.ExecuteReader(new SqlBuilder(sql, 100));
        while (dataReader.Read())
            list.Add(dataReader["Name"]?.ToString() ?? "");
        dataReader.Close();
        return list;
    }

    /// <summary>
    /// Builds up to three warnings: compound features when the wanted version is 4.7 or later,
    /// custom code objects, and custom tables or views. When none apply, the returned Messages is
    /// empty.
    /// </summary>
    public Messages InvestigateForUpgradeWarnings(Version wantedVersion)
    {
        DataTable databaseObjects = this.getDatabaseObjects();
        List<string> customCodeObjects = new List<string>();
        List<string> customDBObjects = new List<string>();
        foreach (DataRow current in databaseObjects.Rows)
        {
            string objectType = (current["xtype"]?.ToString() ?? "").Trim().ToUpper();
            string objectName = current["name"].ToString();
            // The prefix check ignores case, and custom_ objects of types not listed below are
            // skipped.
            if (objectName.ToLower().StartsWith("custom_"))
            {
                switch (objectType)
                {
                    case "P":
                        customCodeObjects.Add("PROCEDURE [" + objectName + "]");
                        continue;
                    case "FN":
                    case "IF":
                    case "TF":
                        customCodeObjects.Add("FUNCTION [" + objectName + "]");
                        continue;
                    case "TR":
                        customCodeObjects.Add("TRIGGER [" + objectName + "]");
                        continue;
                    case "U":
                        customDBObjects.Add("TABLE [" + objectName + "]");
                        continue;
                    case "V":
                        customDBObjects.Add("VIEW [" + objectName + "]");
                        continue;
                    default:
                        continue;
                }
            }
        }
        List<string> additionalFeaturesInDatabase = this.getCompoundFeatures();
        Messages messages = new Messages();
        if (wantedVersion >= new Version("4.7") && additionalFeaturesInDatabase.Count > 0)
        {
            messages.AddMessage("Datatype Compound is no longer supported", "The Upgrader has discovered the following Compound features in the Renraro database about to be upgraded. " + Environment.NewLine + string.Join(Environment.NewLine, additionalFeaturesInDatabase.Select<string, string>(s => "  - " + s)) + Environment.NewLine + Environment.NewLine + "From version 4.7 Renraro no longer supports Compounds, so these will be removed from the database if you continue.");
        }
        if (customCodeObjects.Count > 0)
        {
            messages.AddMessage("Code objects marked as 'Custom' found in database", "The Upgrader has discovered the following Code objects in the Renraro database marked as 'Custom_'" + Environment.NewLine + string.Join(Environment.NewLine, customCodeObjects.Select<string, string>(s => "  - " + s)) + Environment.NewLine + Environment.NewLine + "While these will be kept in database, they may cease to work due to the upgrade. Please consult your Renraro Partner before upgrading.");
        }
        if (customDBObjects.Count > 0)
        {
            messages.AddMessage("Tables or views marked as 'Custom' found in database", "The Upgrader has discovered the following tables or views in the Renraro database marked as 'Custom_'" + Environment.NewLine + string.Join(Environment.NewLine, customDBObjects.Select<string, string>(s => "  - " + s)) + Environment.NewLine + Environment.NewLine + "While these will be kept in database, they may cease to work due to the upgrade. Please consult your Renraro Partner before upgrading.");
        }
        return messages;
    }

    public Messages InvestigateForSetupWarnings(Version wantedVersion)
    {
        Messages messages = new Messages();
        // Only the major number is compared: a server reporting 10.50 has major 10, which is below
        // 11, so it gets the warning.
        if (wantedVersion >= new Version("4.7") && this.SqlServerInfo.SqlServerVersion.Major < SqlServerVersion.SqlServer2012.Major)
            messages.AddMessage("Discontinued SQL server version", "Be aware that Microsoft has discontinued support for Microsoft SQL Server 2008R2 and older versions." + Environment.NewLine + "Renraro has been tested to run on SQL Server 2008R2, however, we cannot guarantee that the discontinued support from Microsoft can or will have an effect on your installation.");
        return messages;
    }

    private DataTable getDatabaseObjects(bool onlyCode = false)
    {
        DataTable table = new DataTable();
        table.Columns.Add("name");
        table.Columns.Add("xtype");
        // onlyCode removes tables (U) and views (V) from the type list; names starting with fn_ or
        // sp_ are excluded either way.
        this.DBU.Fill("SELECT O.name,O.xtype\r\nFROM dbo.sysobjects O\r\nWHERE 1=1\r\n    AND O.xtype IN (N'FN', N'IF', N'TF', N'P', N'TR' " + (onlyCode ? "" : ", N'U', N'V'") + ")\r\n    AND LEFT(O.name,3) NOT IN('fn_','sp_')", table);
        return table;
    }

    public string GetDefaultCollation()
    {
        SqlBuilder sqb = new SqlBuilder();
        sqb.AppendLine("SELECT collation_name FROM sys.databases WHERE name = @DatabaseName");
        // A null DatabaseName is sent as an empty string, and when no database row matches, the
        // method returns an empty collation.
        sqb.Parameters.AddWithValue("@DatabaseName", this.DbProps.DatabaseName ?? "");
        object obj = this.DBU.ExecuteScalar(sqb);
        return obj != null ? (string)obj : "";
    }

    public bool IsSpecsAllViewIndexed()
    {
        // ISNULL turns the no-index case into 0, so the scalar is always an int; index type 1 is a
        // clustered index on the view.
        string sql = "SELECT Isnull((SELECT 1 FROM sys.views v JOIN sys.indexes i ON v.object_id = i.object_id AND i.[type] = 1 AND v.NAME = 'SpecsAllView'), 0)";
        return (int)this.DBU.ExecuteScalar(sql) == 1;
    }

    private void endUpgrade(Version version)
    {
        // There is no WHERE clause, so every Metadata row receives the new version.
        string sql = string.Format("UPDATE dbo.[MetaData] SET DatabaseVersion = '{0}'", version);
        this.DBU.ExecuteNonQuery(sql);
        // Once the progress table is dropped, getLastSuccessFulDatabaseVersion returns 0.0.
        sql = "IF OBJECT_ID('[dbo].[" + DBSetupBase.tempDBName + "]', 'U') IS NOT NULL DROP TABLE [dbo].[" + DBSetupBase.tempDBName + "]";
        this.DBU.ExecuteNonQuery(sql);
    }
}
