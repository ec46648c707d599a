/*
 * Runs one SQL query for server and current-database properties and turns its single row into the
 * version, edition id, edition name and an Azure flag. Both constructors run the same query,
 * through IDbUtils or a raw SqlCommand, and pass the reader to readInfo. readInfo sets every
 * property, and the setters are private.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Renraro.Data;

public class SqlServerVersionInfo
{
    #region Constants

	/// <summary>
	/// Returns one row. readInfo reads only ProductVersion, EditionID and Edition; the
	/// DATABASEPROPERTYEX columns describe the connection's current database.
	/// </summary>
	private const string SQLINFO =
		"""
		SELECT SERVERPROPERTY('productversion') ProductVersion
		            ,SERVERPROPERTY ('EditionID') EditionID
		            ,SERVERPROPERTY ('productlevel') ProductLevel
		            ,SERVERPROPERTY ('edition') Edition
		            ,@@Version Description
		            ,DATABASEPROPERTYEX(DB_NAME(),'Collation') Collation
		            ,DATABASEPROPERTYEX(DB_NAME(),'Edition') AzureDatabaseEdition
		            ,DATABASEPROPERTYEX(DB_NAME(),'ServiceObjective') AzureServiceObjective
		""";

    #endregion

    public SqlServerVersionInfo(IDbUtils dbu)
    {
        using (IDataReader reader = dbu.ExecuteReader(new SqlBuilder(SQLINFO)))
		{
            readInfo(reader);
		}
    }
    
    public SqlServerVersionInfo(SqlCommand cmd)
    {
        // Replaces the caller's CommandText. The command and its connection are not disposed here.
        cmd.CommandText = SQLINFO;
        using (SqlDataReader reader = cmd.ExecuteReader())
        {
            readInfo(reader);
        }
    }
    public Version SqlServerVersion { get; private set; }
    public SqlServerEditionIdEnum SqlServerEditionId { get; private set; }
    public string SqlServerEdition { get; private set; }
    /// <summary>
    /// <see cref="SqlServerEdition"/> contains 'azure'
    /// </summary>
    public bool IsOnAzure { get; private set; }

    private void readInfo(IDataReader reader)
    {
        reader.Read();
        // The text must be in version form: "15.0.2000.5" gives major 15, minor 0, build 2000,
        // revision 5. Text that Version cannot parse throws.
        this.SqlServerVersion = new Version(reader["ProductVersion"]?.ToString() ?? "");
        // Numeric text parses even if it matches no named member. Text that fails to parse,
        // including the empty text of a database null, gives 0, which is Unknown.
        this.SqlServerEditionId = (SqlServerEditionIdEnum)(Enum.TryParse(reader["EditionID"].ToString(), out SqlServerEditionIdEnum editionId) 
	        ? (long)editionId 
	        : 0L);
        this.SqlServerEdition = reader["Edition"]?.ToString() ?? "";
        // Lower-casing makes the match case-insensitive, so "SQL Azure" sets the flag.
        this.IsOnAzure = (this.SqlServerEdition.ToLower().Contains("azure"));
        reader.Close();
    }

    public enum SqlServerEditionIdEnum : long
    {
        Unknown = 0,

        // Enterprise / on-prem
        Enterprise = 1804890536,
        EnterpriseEditionCoreBasedLicensing = 1872460670,
        EnterpriseEvaluation = 610778273,
        BusinessIntelligence = 284895786,		// Sql 2014

        // Developer
        Developer = -2117995310,
        Express = -1592396055,
        ExpressWithAdvancedServices = -133711905,
        Standard = -1534726760,
        Web = 1293598313,

        // Azure
        SQLDatabaseOrAzureSynapseAnalytics = 1674378470,		// (SQL Database or Azure Synapse Analytics)
        AzureSQLEdgeDeveloper = -1461570097,
        AzureSQLEdge = 1994083197,
    }
}
