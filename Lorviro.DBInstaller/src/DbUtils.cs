/*
 * Runs SQL against one connection string through Microsoft.Data.SqlClient. Each call opens a new
 * connection and closes it before returning, except ExecuteReader, which leaves closing to the
 * reader. Every command gets CommandTimeout and is tied to CancellationToken, so cancelling the
 * token calls SqlCommand.Cancel on whatever command is running. Script text is split on GO lines
 * and its batches run in one transaction, while SqlBuilder calls run as one parameterized command.
 * No connection is kept between calls, so Dispose has nothing to release.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using Renraro;
using Renraro.Data;
using Microsoft.Data.SqlClient;

namespace Lorviro.DBInstaller {


    public class DbUtils : IDisposable {

        private readonly string _connectionString;
        
        /// <summary>
        /// Stays at 0 unless set, which SqlClient treats as no time limit.
        /// </summary>
        public int                  CommandTimeout      { get; set; }
        public CancellationToken    CancellationToken   { get; set; }
        
        public DbUtils(string connectionString, DbProvider dbProvider = DbProvider.SqlClient, CancellationToken cancellationToken = default(CancellationToken)) 
        {
            if (dbProvider != DbProvider.SqlClient)
                throw new NotSupportedException($"{nameof(DbUtils)} only supports {DbProvider.SqlClient}.");
            _connectionString = connectionString;
            CancellationToken = cancellationToken;
        }

        public void Dispose() {
        }

        private SqlConnection createConnection() {
            return new SqlConnection(_connectionString);
        }

        /// <summary>
        /// The resource is looked up in the assembly that called this method and then run as a
        /// GO-separated script.
        /// </summary>
        public int ExecuteNonQueryRessource(string ressourceName)
        {
            String sql = Do.GetRessource(ressourceName, false, Assembly.GetCallingAssembly());
            return ExecuteNonQuery(sql);
        }

        public int ExecuteNonQuery(string sql) {
            var tokens = splitSqlWithGo(sql);
            using (var cn = createConnection()) {
                cn.Open();
                // A single batch runs without a transaction, while several batches share one. If
                // any batch throws, Commit is skipped and disposing the transaction rolls back all
                // earlier batches. The result is the sum of the affected-row counts. Text that is
                // empty after splitting still takes the transaction branch and returns 0.
                if (tokens.Count == 1)
                    return executeNonQuery(cn, null, tokens[0]);
                else
                    using (var tran = cn.BeginTransaction()) {
                        var affected = 0;
                        tokens.ForEach(s => affected += executeNonQuery(cn, tran, s));
                        tran.Commit();
                        return affected;
                    }
            }
        }

        public int ExecuteNonQuery(SqlBuilder sql)
        {
            using (var cn = createConnection())
            {
                cn.Open();
                using (var command = createCommand(cn, null, sql))
                using (registerCancellation(command))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        public Object ExecuteScalar(string sql) {
            return ExecuteScalar(new SqlBuilder(sql));
        }

        public Object ExecuteScalar(SqlBuilder sql) {
            using (var cn = createConnection()) {
                cn.Open();
                using (var command = createCommand(cn, null, sql))
                using (registerCancellation(command)) {
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// The caller must dispose the returned reader; CommandBehavior.CloseConnection then closes
        /// the connection opened here.
        /// </summary>
        public IDataReader ExecuteReader(SqlBuilder sql) {
            var cn = createConnection();
            cn.Open();
            var command = createCommand(cn, null, sql);
            registerCancellation(command);//scope is entire datareader, so set expectation.
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public int Fill(string sql, DataTable table) {
            return Fill(new SqlBuilder(sql), table);
        }
        
        public int Fill(SqlBuilder sql, DataTable table) {
            using (var cn = createConnection()) {
                cn.Open();
                using (var command = createCommand(cn, null, sql))
                using (registerCancellation(command)) {
                    using (var da = new SqlDataAdapter(command)) {
                        // Returns the number of rows added to table.
                        return da.Fill(table);
                    }
                }
            }
        }

        /// <summary>
        /// Used for script batches: plain text with no parameters, enlisted in the given
        /// transaction when there is one.
        /// </summary>
        private int executeNonQuery(SqlConnection connection, SqlTransaction transaction, string sql) {
            using (var command = connection.CreateCommand()) {
                command.Transaction = transaction;
                command.CommandText = sql;
                command.CommandTimeout = CommandTimeout;
                using (registerCancellation(command)) {
                    return command.ExecuteNonQuery();
                }
            }
        }

        private SqlCommand createCommand(SqlConnection connection, SqlTransaction transaction, SqlBuilder sql) {
            var command = connection.CreateCommand();
            command.Transaction = transaction;
            command.CommandText = sql.ToString();
            sql.Parameters.AddToCommand(command);
            command.CommandTimeout = CommandTimeout;
            return command;
        }

        /// <summary>
        /// Disposing the returned registration removes the callback, so a command is only cancelled
        /// while its using block is running; a token that is already cancelled runs the callback at
        /// once.
        /// </summary>
        private IDisposable registerCancellation(SqlCommand command) {
            return CancellationToken.Register(()=>{
                try {
                    command.Cancel();
                } catch(ObjectDisposedException) {
                    //commands are sometimes cancelled after being disposed, just ignore
                }
                
            });
        }

        /// <summary>
        /// Splits only where a line begins with GO, and the match is case-sensitive. Pieces are
        /// trimmed and empty ones dropped, so "A\r\nGO\r\nB\r\nGO" gives ["A", "B"].
        /// </summary>
        private static List<string> splitSqlWithGo(string sql) {
            return sql.Split(new[] { "\r\nGO", "\nGO" }, StringSplitOptions.RemoveEmptyEntries)
                      .Select(s => s.Trim())
                      .Where(s => !string.IsNullOrEmpty(s))
                      .ToList();
        }

    }
}
