/*
 * Upgrades a database to 5.4. It tries to turn on snapshot isolation through separate connections
 * and runs SQL resources on the shared DbUtils. It also sets the Type of every remote connection
 * the resource query returns from its connection string, before that column becomes TINYINT NOT
 * NULL. A snapshot failure only produces a warning through updateProgress. A row that cannot be
 * classified is reported and stored as Unknown.
 */
using Renraro;
using Renraro.Data;
using Renraro.Lib.Utils;
using Renraro.Model;
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using Lorviro.Api.Remotes.RemoteConfiguration;
using Lorviro.Api.Remotes.OData;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_4
    {
        private const string SQLPATH = "DBInstallerFrom5_2.Version5_4.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps, Action<string> updateProgress)
        {
            // Runs first and never uses dbu. Any error in it becomes a warning, so the upgrade
            // goes on even if snapshot isolation stays off.
            enableSnapshotIsolation(dbProps, updateProgress);
            dbu.ExecuteNonQueryRessource(SQLPATH + "RemoveUnusedStoredProceduresAndUDFs.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "RemoveStoredProceduresAndUDsUsedByBranding.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "CreateSections.sql");
            // The demo-data flag picks between ConvertAllWebSections.sql and
            // ConvertWebSections.sql. Exactly one of the two runs.
            if (dbProps.IncludeDemoData)
            {
                dbu.ExecuteNonQueryRessource(SQLPATH + "ConvertAllWebSections.sql");
            }
            else
            {
                dbu.ExecuteNonQueryRessource(SQLPATH + "ConvertWebSections.sql");
            }

            dbu.ExecuteNonQueryRessource(SQLPATH + "AddViewsFeatureAndFilterFeatureToCompany.sql");

            // Must run before the script that follows it, because it finishes with ALTER COLUMN on
            // RemoteConnections.Type.
            changeRemoteConnections(dbu, updateProgress);

            dbu.ExecuteNonQueryRessource(SQLPATH + "EnvironmentDefinitions.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "RemoteConnectionInfos.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "CreateDashboardForOrganization.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "DeploymentItems.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Deployment_RemoteConnections.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Deployment_Remotes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ApiClientAuthSettings.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "RemoveIgnoreFlagFromActionGroups.sql");


            dbu.ExecuteNonQueryRessource(SQLPATH + "ResizeLogMessageColumns.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "Indexes.sql");
        }

        /// <summary>
        /// Reads both settings from sys.databases and returns early if both are already on.
        /// Otherwise it switches them on, wrapped in single-user mode when the database is not on
        /// Azure. Any exception is reported through updateProgress and not rethrown.
        /// </summary>
        private static void enableSnapshotIsolation(DatabaseProperties dbProps, Action<string> updateProgress)
        {
            bool isolationLevelSetInDatabase = false;
            bool readCommittedSnapshotSetInDatabase = false;

            try
            {
                using (var dbu = new DbUtils(dbProps.RenraroDatabaseConnectionString))
                {
                    dbu.OpenConnection();
                    // Each check uses its own connection on the Renraro connection string rather
                    // than the installer's shared DbUtils.
                    var sqlBuilder = new SqlBuilder("SELECT snapshot_isolation_state, is_read_committed_snapshot_on FROM sys.databases WHERE Name = @dbName");
                    sqlBuilder.Parameters.Add("dbName").Value = dbProps.DatabaseName;
                    using (IDataReader dr = dbu.ExecuteReader(sqlBuilder))
                    {
                        // If no sys.databases row matches DatabaseName, the reads below throw and
                        // the outer catch turns that into a warning.
                        dr.Read();
                        // Only state 1 counts as on. A state that is still changing reads as off
                        // and leads to the ALTERs below.
                        isolationLevelSetInDatabase = dr.GetByte(dr.GetOrdinal("snapshot_isolation_state")) == 1;
                        readCommittedSnapshotSetInDatabase = dr.GetBoolean(dr.GetOrdinal("is_read_committed_snapshot_on"));
                    }
                }

                // Already configured, so nothing is changed and the database never leaves
                // multi-user mode.
                if (isolationLevelSetInDatabase && readCommittedSnapshotSetInDatabase)
                    return;

                // On Azure the single-user switch is skipped, and the ALTERs run with other
                // sessions still connected.
                if (!dbProps.IsOnAzure)
                {
                    // Make the database permit to set the isolation level
                    using (var dbu = new DbUtils(dbProps.RenraroDatabaseConnectionString))
                    {
                        dbu.OpenConnection();
                        // WITH ROLLBACK IMMEDIATE rolls back other sessions' open transactions and
                        // disconnects them.
                        dbu.ExecuteNonQuery("ALTER DATABASE CURRENT SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                        dbu.CloseConnection();
                    }
                }

                try
                {
                    using (var dbu = new DbUtils(dbProps.RenraroDatabaseConnectionString))
                    {
                        dbu.OpenConnection();
                        dbu.ExecuteNonQuery("ALTER DATABASE CURRENT SET ALLOW_SNAPSHOT_ISOLATION ON");
                        dbu.ExecuteNonQuery("ALTER DATABASE CURRENT SET READ_COMMITTED_SNAPSHOT ON");
                        dbu.CloseConnection();
                    }
                }
                finally
                {
                    // This step runs even if the ALTERs above throw, so the database does not stay
                    // in single-user mode.
                    if (!dbProps.IsOnAzure)
                    {
                        // Give the users back access to database
                        using (var dbu = new DbUtils(dbProps.RenraroDatabaseConnectionString))
                        {
                            dbu.OpenConnection();
                            dbu.ExecuteNonQuery("ALTER DATABASE CURRENT SET MULTI_USER");
                            dbu.CloseConnection();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The caller gets this message and no exception, so the rest of ExecuteScripts
                // still runs.
                updateProgress("WARNING - Failed to enable Snapshot Isolation on database - you may have to do this manually." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// The resource query must return Id, Name and ConnectionInfo columns. Each row adds one
        /// UPDATE to a single batch with numbered parameters, and the batch ends with the ALTER. An
        /// empty result leaves a batch that holds only the ALTER.
        /// </summary>
        private static void changeRemoteConnections(DbUtils dbu, Action<string> updateProgress)
        {
            var dtable = new DataTable();
            dbu.FillRessource(SQLPATH + "ChangeRemoteConnections.sql", dtable);

            var sqlBuilder = new SqlBuilder();
            var paramIndex = 0;
            foreach (DataRow row in dtable.Rows)
            {
                RemoteOrigin type;
                try
                {
                    // Classification errors stay inside this row: it becomes Unknown, a message
                    // names it, and the loop goes on.
                    type = getRemoteOrigin(row["ConnectionInfo"].ToString());
                }
                catch (Exception ex)
                {
                    type = RemoteOrigin.Unknown;
                    updateProgress($"The Remote Connection '{row["Name"]}' has errors and set to Unknown: {ex.Message}");
                }
                var id = row["Id"];
                // paramIndex grows on every row, so the third row gets @id2 and parameter names
                // never collide within the batch.
                var idParam = "id" + paramIndex++;
                sqlBuilder.Parameters.Add(idParam).Value = id;
                // The enum value goes into the SQL text as an integer. Only the row Id is passed
                // as a parameter.
                sqlBuilder.AppendLine($"Update RemoteConnections SET Type = {(int)type} Where Id = @{idParam}");
            }
            // Runs after all the UPDATEs in the same batch. Making the column NOT NULL fails if a
            // row the query did not return still holds NULL in Type.
            sqlBuilder.AppendLine("ALTER TABLE dbo.RemoteConnections ALTER COLUMN [Type] TINYINT NOT NULL");

            dbu.ExecuteNonQuery(sqlBuilder);
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: HTTP URL, then OData, then SMTP,
        /// then FTP, then database. A string that fits several kinds gets the earliest one.
        /// </summary>
        private static RemoteOrigin getRemoteOrigin(string connectionString)
        {
            if (isWebServiceConnection(connectionString))
            {
                return RemoteOrigin.WebService;
            }
            else if (isODataConnection(connectionString))
            {
                return RemoteOrigin.OData;
            }
            else if (SmtpConnectionStringParser.TryParse(connectionString, out _))
            {
                return RemoteOrigin.Smtp;
            }
            else if (FtpConnectionStringParser.TryParse(connectionString, out _))
            {
                return RemoteOrigin.Ftp;
            }
            else
            {
                //Database is default
                return isDatabaseConnection(connectionString) ? RemoteOrigin.Database : throw new RemoteConnectionTestFailedException("Failed to detect remote connection origin!");
            }
        }

        private static bool isWebServiceConnection(string connectionString)
        {
            return PCompare.IsHttpUrl(connectionString);
        }

        private static bool isODataConnection(string connectionString)
        {
            // Building ODataParams is the real validation step. Its exception reaches
            // changeRemoteConnections, which marks the row Unknown.
            if (ODataParams.IsODataConnectionString(connectionString))
            {
                //Will throw an exception if anything is wrong with the connection string.
                var odp = new ODataParams(connectionString);

                return true;
            }
            return false;
        }

        private static bool isDatabaseConnection(string connectionString)
        {
            // A null or empty string counts as a database connection. A DBNull ConnectionInfo
            // turns into "" through ToString() and ends up as Database.
            if (string.IsNullOrEmpty(connectionString))
            {
                return true;
            }

            var dataProvider = "";
            try
            {
                var builder = new DbConnectionStringBuilder
                {
                    ConnectionString = connectionString
                };

                // A provider key, which DbConnectionStringBuilder matches regardless of case,
                // means OLE DB; anything else is parsed as ODBC. "Provider=X;Data Source=Y" goes
                // to the OLE DB builder, and "Driver={X};Server=Y" to the ODBC one.
                if (builder.ContainsKey("provider"))
                {
                    dataProvider = "OLE DB";
                    _ = new OleDbConnectionStringBuilder(connectionString);
                }
                else
                {
                    dataProvider = "ODBC";
                    _ = new OdbcConnectionStringBuilder(connectionString);
                }
            }
            catch (Exception ex)
            {
                // dataProvider is still empty when the generic parse failed, so in that case the
                // message leaves out the provider part.
                throw new InvalidDbConnectionStringException($"Remote connection string for database{(string.IsNullOrEmpty(dataProvider) ? "" : $" with data provider '{dataProvider}'")} is not valid!\nError: {ex.Message}", ex);
            }

            return true;
        }
    }
}
