/*
 * Turns on SQL Server Query Store in read-write mode for one database, but only when the server is
 * 2016 or later and the store is currently off. EnableQueryStore first checks sys.databases
 * through DbUtils, then runs ALTER DATABASE on a separate SqlConnection that honours the
 * cancellation token.
 */
using System;
using Microsoft.Data.SqlClient;
using System.Threading;
using Renraro.Data;

namespace Lorviro.DBInstaller;

public static class QueryStoreUtil
{
    public static void EnableQueryStore(
        string connectionString,
        string databaseName,
        SqlServerVersionInfo sqlServerVersionInfo,
        CancellationToken cancellationToken)
    {
        if (QueryStoreUtil.canQueryStoreBeEnabled(connectionString, databaseName, sqlServerVersionInfo, cancellationToken))
            QueryStoreUtil.doEnableQueryStore(connectionString, databaseName, cancellationToken);
    }

    private static bool canQueryStoreBeEnabled(
        string connectionString,
        string databaseName,
        SqlServerVersionInfo sqlServerVersionInfo,
        CancellationToken cancellationToken)
    {
        bool enableQueryStore = false;
        // Servers with a major version below 13 skip the query entirely, so the method returns
        // false for them.
        if (sqlServerVersionInfo.SqlServerVersion.Major >= SqlServerVersion.SqlServer2016.Major)
        {
            SqlBuilder sqb = new SqlBuilder();
            sqb.AppendLine("SELECT is_query_store_on");
            sqb.AppendLine("FROM sys.databases");
            sqb.AppendLine("WHERE [name] = @DatabaseName");
            sqb.Parameters.AddWithValue("@DatabaseName", databaseName);
            using (DbUtils dbu = new DbUtils(connectionString, DbProvider.SqlClient, cancellationToken))
            {
                // A missing database row or a non-bool value leaves the result false; only an
                // explicit off state leads to enabling.
                enableQueryStore = dbu.ExecuteScalar(sqb) is bool isQueryStoreOn && !isQueryStoreOn;
            }
        }
        return enableQueryStore;
    }

    private static void doEnableQueryStore(string connectionString, string databaseName, CancellationToken cancellationToken)
    {
        SqlBuilder sqb = new SqlBuilder();
        // Doubling ] escapes the name inside the bracketed identifier.
        sqb.AppendLine("ALTER DATABASE [" + databaseName?.Replace("]", "]]") + "] ");
        sqb.AppendLine("SET QUERY_STORE = ON( OPERATION_MODE = READ_WRITE )");
        using (SqlConnection sqlConnection = new SqlConnection(connectionString))
        {
            sqlConnection.Open();
            try
            {
                using (SqlCommand command = sqlConnection.CreateCommand())
                {
                    command.CommandText = sqb.ToString();
                    // Cancelling the token cancels the running command; ObjectDisposedException is
                    // swallowed in case the callback fires while the command is being disposed.
                    using (CancellationTokenRegistration tokenRegistration = cancellationToken.Register(() =>
                    {
                        try
                        {
                            command.Cancel();
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                sqlConnection.Close();
            }
        }
    }
}
