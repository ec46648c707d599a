/*
 * Reads the server version and edition from a single SQL Server query row and checks the version
 * against a required minimum. Both constructors run SQLINFO and parse its row through readInfo:
 * one through DbUtils, the other by overwriting the CommandText of a caller's command.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Renraro;
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class SqlServerVersionInfo
    {
        /// <summary>
        /// Returns one row; DATABASEPROPERTYEX(DB_NAME(), ...) reads the database the connection is
        /// currently using. readInfo reads only ProductVersion, EditionID and Edition.
        /// </summary>
        public const string SQLINFO = @"SELECT SERVERPROPERTY('productversion') ProductVersion
            ,SERVERPROPERTY ('EditionID') EditionID
            ,SERVERPROPERTY ('productlevel') ProductLevel
            ,SERVERPROPERTY ('edition') Edition
            ,@@Version Description
            ,DATABASEPROPERTYEX(DB_NAME(),'Collation') Collation
            ,DATABASEPROPERTYEX(DB_NAME(),'Edition') AzureDatabaseEdition
            ,DATABASEPROPERTYEX(DB_NAME(),'ServiceObjective') AzureServiceObjective";

        public SqlServerVersionInfo(DbUtils dbu)
        {
            using (IDataReader reader = dbu.ExecuteReader(new SqlBuilder(SQLINFO)))
            {
                readInfo(reader);
            }
        }

        public SqlServerVersionInfo(IDbCommand cmd)
        {
            cmd.CommandText = SQLINFO;
            using (IDataReader reader = cmd.ExecuteReader())
            {
                readInfo(reader);
            }
        }

        public Version SqlServerVersion { get; set; }
        public SqlServerEditionIdEnum SqlServerEditionId { get; set; }
        public string SqlServerEdition { get; set; }
        public bool IsOnAzure { get; private set; }

        /// <summary>
        /// The three Azure edition IDs pass whatever their version. Otherwise, with a minimum of
        /// new Version("14.0"), 13.0.5026.0 throws, while 14.0.1000.169 passes because its Build of
        /// 1000 is above the minimum's undefined Build of -1.
        /// </summary>
        public void ValidateMinimumRequeredVersion(Version minimumRequiredSqlVersion)
        {
            bool isRunningAzure = SqlServerEditionId == SqlServerEditionIdEnum.SQLDatabaseOrAzureSynapseAnalytics
                || SqlServerEditionId == SqlServerEditionIdEnum.AzureSQLEdge
                || SqlServerEditionId == SqlServerEditionIdEnum.AzureSQLEdgeDeveloper;

            if (!isRunningAzure 
                &&  this.SqlServerVersion < minimumRequiredSqlVersion)
            {
                throw new PUserException($"You cannot upgrade.\r\nYour SQL Server version {this.SqlServerVersion} is too old.\r\nSQL Server must be of minimum version {minimumRequiredSqlVersion}");
            }
        }

        private void readInfo(IDataReader reader)
        {
            reader.Read();
            this.SqlServerVersion = new Version(reader["ProductVersion"]?.ToString() ?? "");
            SqlServerEditionIdEnum sqlIdServerEditionIdEnum;
            // Enum.TryParse accepts the numeric EditionID text, and also succeeds for a number no
            // member defines, so Unknown results only when the text cannot be parsed.
            SqlServerEditionId = Enum.TryParse(reader["EditionID"].ToString(), out sqlIdServerEditionIdEnum) ? sqlIdServerEditionIdEnum : SqlServerEditionIdEnum.Unknown;
            SqlServerEdition = reader["Edition"]?.ToString() ?? "";
            // Decided from the edition name text, separately from the EditionID test in
            // ValidateMinimumRequeredVersion.
            IsOnAzure = SqlServerEdition.ToLower().Contains("azure");

            reader.Close();
        }

        public enum SqlServerEditionIdEnum : long
        {
            Unknown = 0,
            Enterprise = 1804890536,
            EnterpriseEditionCoreBasedLicensing = 1872460670,
            EnterpriseEvaluation = 610778273,
            BusinessIntelligence = 284895786,
            Developer = -2117995310,
            Express = -1592396055,
            ExpressWithAdvancedServices = -133711905,
            Standard = -1534726760,
            Web = 1293598313,
            SQLDatabaseOrAzureSynapseAnalytics = 1674378470,
            AzureSQLEdgeDeveloper = -1461570097,
            AzureSQLEdge = 1994083197
        }
    }
}
