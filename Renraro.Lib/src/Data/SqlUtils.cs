using System;
using System.Data;
using System.Reflection;

using Microsoft.Data.SqlClient;

using Renraro.Lib;
using System.Reflection.Emit;
using System.Data.Common;

namespace Renraro.Data
{
    /// <summary>
    /// An easy to use traditional ADO.NET class for executing data commands and loading DataSets.
    /// </summary>
	[System.Reflection.Obfuscation(Feature="proxy", ApplyToMembers=true)]
	public class SqlUtils : IDisposable 
	{
		/// <summary>
		/// Prepares a class ready to work with a database.
		/// </summary>
		/// <param name="connectionString">The connection to the main database.</param>
		public SqlUtils(string connectionString)
		{
			SqlConnection con = new SqlConnection(connectionString);
			CT = new DbConTransController(con);
		}

		/// <summary>
		/// Prepares a class ready to work with a database.
		/// </summary>
		/// <param name="connection">The connection to the main database.</param>
		public SqlUtils(SqlConnection connection)
		{
			CT = new DbConTransController(connection);
		}

		/// <summary>
		/// Prepares a class ready to work with a database.
		/// </summary>
		/// <param name="transaction">The transaction to be used.</param>
		public SqlUtils(SqlTransaction transaction)
		{
			// Only the transaction's connection is kept, not the transaction itself. Each call
			// still has to pass the transaction to run inside it.
			CT = new DbConTransController(transaction.Connection);
		}

		#region Dispose
		/// <summary>
		/// From IDisposable.
		/// </summary>
		public void Dispose()
		{
			if(CT!=null)
				CT.Dispose();
			GC.SuppressFinalize(this);
		}
		#endregion
        
        /// <summary>
        /// Opens the connection to the database.
        /// </summary>
		public void OpenConnection()
		{
		    CT.Open();
		}
		
        /// <summary>                
        /// Opens a connection and begins a transaction that closes connection.
        /// </summary>
		public IDbTransaction OpenConnection(IsolationLevel iso )
		{
			return CT.Open(iso);
		}

        /// <summary>
        /// Closes the connection to the database.
        /// </summary>
		public void CloseConnection()
		{
			CT.Close();
		}
		
        /// <summary>
        /// Commits the transaction opened with OpenConnection().
        /// </summary>
		public void Commit()
		{
		    CT.Commit();		    
		}
		
        /// <summary>
        /// Rolls back the transaction opened with OpenConnection().
        /// </summary>
		public void Rollback()
		{
			CT.Rollback();
		}
		
        /// <summary>
        /// Sets the database to use in all queries.
        /// </summary>
        /// <param name="databaseName">The database of use is used in all queries.</param>
		public void UseDatabase(string databaseName)
		{
			useDatabase = databaseName;
		}
		
        /// <summary>
        /// Resets the database being used and instead relies on the database referenct in the connection string.
        /// </summary>
		public void UseDefaultDatabase(string databaseName)
		{
			useDatabase = "";
		}
		
        /// <summary>
        /// Retrieves the first row of a select query.
        /// </summary>
        /// <param name="sql">The select query to run.</param>
		public DataRow GetRow(string sql)
		{
			return GetRow(sql,null);
		}

        /// <summary>
        /// Retrieves the first row of a select query.
        /// </summary>
        /// <param name="sql">The select query to run.</param>
        /// <param name="transaction">An optional transaction in which the query should be run.</param>
		public DataRow GetRow(string sql, SqlTransaction transaction)
		{
			DataTable dt = GetTable(sql, transaction);
			// An empty result gives null rather than an exception, so callers must check for null.
			return dt.Rows.Count>0 ? dt.Rows[0] : null;
		}

        /// <summary>
        /// Retrieves a result set of a select query.
        /// </summary>
        /// <param name="sql">The select query to run.</param>
		public DataTable GetTable(string sql)
		{
			return GetTable(sql,null);
		}

        /// <summary>
        /// Retrieves a result set of a select query.
        /// </summary>
        /// <param name="sql">The select query to run.</param>
        /// <param name="transaction">An optional transaction in which the query should be run.</param>
		public DataTable GetTable(string sql, SqlTransaction transaction)
		{
			DataTable dt = new DataTable();
			Fill(sql, dt, transaction);
			return dt;
		}

		/// <summary>
		/// Executes the sql and returns the result set in the datatable.
		/// </summary>
		/// <param name="sql">The sql to execute.</param>
		/// <param name="table">The data table to fill.</param>
		public int Fill(string sql, DataTable table)
		{
			return Fill(sql, table, null);
		}

		/// <summary>
		/// Executes the sql and returns the result set in the datatable.
		/// </summary>
		/// <param name="sql">The sql to execute.</param>
		/// <param name="table">The data table to fill.</param>
		/// <param name="transaction">An optional transaction to which this operation should be part of.</param>
		public int Fill(string sql, DataTable table, SqlTransaction transaction)
		{
			// An empty useDatabase means no USE line is added, so the database named in the
			// connection string applies.
			if (useDatabase != "")
				sql = prefixUseDatabaseToSql(sql);

			// The command has no connection yet. Assign below supplies it from the controller,
			// together with the caller's transaction when one is given.
			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand());
			sqlDataAdapter.SelectCommand.CommandText = sql;
			sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;
			
			using (var conTxDisposable = CT.Create(transaction))
			{
				conTxDisposable.Assign(sqlDataAdapter.SelectCommand);
				conTxDisposable.OpenConditionally();
				return sqlDataAdapter.Fill(table);
			}
		}
		
		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		public int Fill(string sql, DataSet dataSet)
		{
			return Fill(sql, dataSet, new string[0], null);
		}

		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		public int Fill(string sql, DataSet dataSet, SqlTransaction transaction)
		{
			return Fill(sql, dataSet, new string[0], transaction);
		}

		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		/// <param name="srcTable">The name of the datatable to be filled.</param>
		public int Fill(string sql, DataSet dataSet, string srcTable)
		{
			return Fill(sql, dataSet, srcTable, null);
		}

		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		/// <param name="srcTable">The name of the datatable to be filled.</param>
		public int Fill(string sql, DataSet dataSet, string srcTable, SqlTransaction transaction)
		{
			return Fill(sql, dataSet, new string[]{srcTable}, transaction);
		}

		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		/// <param name="srcTables">The names of the datatables to be filled.</param>
		public int Fill(string sql, DataSet dataSet, string[] srcTables)
		{
			return Fill(sql, dataSet, srcTables, null);
		}

		/// <summary>
		/// Fills the supplied DataSet.
		/// </summary>
		/// <param name="srcTables">The names of the datatables to be filled.</param>
		public int Fill(string sql, DataSet dataSet, string[] srcTables, SqlTransaction transaction)
		{
			if (useDatabase != "")
				sql = prefixUseDatabaseToSql(sql);

			SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(new SqlCommand());
			sqlDataAdapter.SelectCommand.CommandText = sql;
			sqlDataAdapter.SelectCommand.CommandTimeout = CommandTimeout;

			// The adapter names its result sets "Table", "Table1", "Table2" and so on, so the
			// first mapping has no index. For example, {"A","B"} maps Table to A and Table1 to B.
			// A null or empty array keeps the default names.
			if (srcTables != null)
				for (int i = 0; i < srcTables.Length; i++)
				{
					if (i == 0)		
						sqlDataAdapter.TableMappings.Add("Table", srcTables[i]);
					else
						sqlDataAdapter.TableMappings.Add("Table" + i, srcTables[i]);
				}

			using (var conTxDisposable = CT.Create(transaction))
			{
				conTxDisposable.Assign(sqlDataAdapter.SelectCommand);
				return sqlDataAdapter.Fill(dataSet);
			}
		}

		/// <summary>
        /// Executes the sql and returns the first column of the first row or null if no rows are returned.
        /// </summary>
        /// <param name="sql">The sql to execute.</param>
		public object ExecuteScalar(string sql)
		{
			return ExecuteScalar(sql,null);
		}

		/// <summary>
		/// Executes the sql and returns the first column of the first row or null if no rows are returned.
		/// </summary>
		/// <param name="sql">The sql to execute.</param>
		/// <param name="transaction">An optional transaction in which the query should be run.</param>
		public object ExecuteScalar(string sql, SqlTransaction transaction)
		{
			if (useDatabase != "")
				sql = prefixUseDatabaseToSql(sql);

			SqlCommand cmd = new SqlCommand(sql);
			cmd.CommandTimeout = CommandTimeout;

			using (var conTxDisposable = CT.Create(transaction))
			{
				conTxDisposable.Assign(cmd);
				conTxDisposable.OpenConditionally();
				// Gives null when there are no rows, and DBNull.Value when the first column holds
				// SQL NULL.
				return cmd.ExecuteScalar();
			}
		}

		/// <summary>
		/// Executes the sql command on the sql database.
		/// </summary>
		/// <param name="sql">The sql to execute.</param>
		/// <returns>Returns number of records impacted.</returns>
		public int ExecuteNonQuery(string sql)
		{
			return ExecuteNonQuery(sql, null);
		}

		/// <summary>
		/// Executes the sql command on the sql database.
		/// </summary>
		/// <param name="sql">The sql to execute.</param>
		/// <param name="transaction">The transaction in which the query should be execute.</param>
		/// <returns>Returns number of records impacted.</returns>
		public int ExecuteNonQuery(string sql, SqlTransaction transaction)
		{
			if (useDatabase != "")
				sql = prefixUseDatabaseToSql(sql);

			SqlCommand cmd = new SqlCommand();
			cmd.CommandTimeout = CommandTimeout;

			using (var conTxDisposable = CT.Create(transaction))
			{
				conTxDisposable.Assign(cmd);
				conTxDisposable.OpenConditionally();

				int impacted = 0;
				// GO is not T-SQL, so the script runs as separate batches on one command and
				// connection. Blank batches are skipped. The USE prefix lands only in the first
				// batch, but USE changes the session's database, so later batches on this
				// connection run there too.
				string[] sqls = SplitSql(sql);
				foreach (string s in sqls)
					if (s.Trim() != "")
					{
						cmd.CommandText = s;
						// Each batch's count is added as returned. SqlCommand returns -1 for a
						// batch that reports no row count.
						impacted += cmd.ExecuteNonQuery();
					}
				return impacted;
			}
		}

		/// <summary>
		/// Executes the sql command on the sql database.
		/// </summary>
		/// <param name="ressourceName">The name of the resource holding the sql to execute.</param>
		/// <returns>Returns number of records impacted.</returns>
		public int ExecuteNonQueryRessource(string ressourceName)
		{
			// Passes the assembly that called this method, not this library's assembly.
			return ExecuteNonQuery(Do.GetRessource(ressourceName, false, Assembly.GetCallingAssembly()), null);
		}

		/// <summary>
		/// Executes the sql command on the sql database.
		/// </summary>
		/// <param name="ressourceName">The name of the resource holding the sql to execute.</param>
		/// <param name="transaction">The transaction in which the query should be execute.</param>
		/// <returns>Returns number of records impacted.</returns>
		public int ExecuteNonQueryRessource(string ressourceName, SqlTransaction transaction)
		{
			return ExecuteNonQuery(Do.GetRessource(ressourceName, false, Assembly.GetCallingAssembly()), transaction);
		}

		/// <summary>
		/// Executes the sql command on the sql database using passed in parameters.
		/// </summary>
		/// <param name="sql">The sql to execute with parameters indexed @1, @2, ...</param>
		/// <param name="parameters">The list of parameters to use with the sql.</param>
		/// <returns>The number of records impacted.</returns>
		public int ExecuteWithParameters(string sql, params object[] parameters)
		{
			return ExecuteWithParameters(sql, null, parameters);
		}

		/// <summary>
		/// Executes the sql command on the sql database using passed in parameters.
		/// </summary>
		/// <param name="sql">The sql to execute with parameters indexed @1, @2, ...</param>
		/// <param name="transaction">The optional transaction to use.</param>
		/// <param name="parameters">The list of parameters to use with the sql.</param>
		/// <returns>The number of records impacted.</returns>
		public int ExecuteWithParameters(string sql, IDbTransaction transaction, params object[] parameters)
		{
			if (useDatabase != "")
				sql = prefixUseDatabaseToSql(sql);

			SqlCommand cmd = new SqlCommand(sql);
			cmd.CommandTimeout = CommandTimeout;

			// Parameters are bound by position as @1, @2 and so on. For example, ("UPDATE T SET
			// A=@1 WHERE Id=@2", 5, 7) binds @1=5 and @2=7. Use DBNull.Value for SQL NULL, since a
			// C# null leaves the parameter without a value.
			for(int i = 0; i < parameters.Length; i++)
				cmd.Parameters.Add(new SqlParameter("@"+(i+1), parameters[i]));

			int impacted;
			using (var conTxDisposable = CT.Create(transaction))
			{
				conTxDisposable.Assign(cmd);
				conTxDisposable.OpenConditionally();
				impacted = cmd.ExecuteNonQuery();
			}

			return impacted;
		}

		/// <summary>
		/// Updates a Data Table
		/// </summary>
		/// <param name="dataTable">The data table to update.</param>
		/// <param name="tableAdapter">The table adapter.</param>
		public int Update(DataTable dataTable, object tableAdapter)
		{
			return Update(dataTable,tableAdapter,null);
		}

		/// <summary>
		/// Updates a Data Table
		/// </summary>
		/// <param name="dataTable">The data table to update.</param>
		/// <param name="tableAdapter">The table adapter.</param>
		/// <param name="transaction">The transaction to use for this operation.</param>
		public int Update(DataTable dataTable, object tableAdapter, SqlTransaction transaction)
		{
			// The object must have a member named Adapter holding a SqlDataAdapter, otherwise the
			// cast fails.
			AnyClass AC = new AnyClass(tableAdapter);
			SqlDataAdapter sqlDataAdapter = (SqlDataAdapter) AC["Adapter"];
			return Update(dataTable, sqlDataAdapter, transaction);
		}

		/// <summary>
		/// Updates a Data Table
		/// </summary>
		/// <param name="dataTable">The data table to update.</param>
		/// <param name="dataAdapter">The data adapter to use.</param>
		public int Update(DataTable dataTable, SqlDataAdapter dataAdapter)
		{
			return Update(dataTable,dataAdapter,null);
		}

		/// <summary>
		/// Updates a Data Table
		/// </summary>
		/// <param name="dataTable">The data table to update.</param>
		/// <param name="dataAdapter">The data adapter to use.</param>
		/// <param name="transaction">The transaction to use for this operation.</param>
		public int Update(DataTable dataTable, SqlDataAdapter dataAdapter, SqlTransaction transaction)
		{
			// The values returned by Assign are written back in finally, so the adapter's commands
			// get them again whether Update succeeds or throws.
			IDbConTransController con = CT.Create(transaction);
			DbCommandValues updateValues = con.Assign(dataAdapter.UpdateCommand);
			DbCommandValues insertValues = con.Assign(dataAdapter.InsertCommand);
			DbCommandValues deleteValues = con.Assign(dataAdapter.DeleteCommand);
			// Null commands are skipped. The adapter fails only if a row actually needs the
			// missing command.
			updateDataAdapterTimeout(dataAdapter);

			try
			{
				return dataAdapter.Update(dataTable);
			}
			finally
			{
				updateValues.Assign(dataAdapter.UpdateCommand);
				insertValues.Assign(dataAdapter.InsertCommand);
				deleteValues.Assign(dataAdapter.DeleteCommand);
			}
		}

		/// <summary>
		/// Splits sql statments at each "GO" found.
		/// </summary>
		/// <param name="sql">The sql to split.</param>
        /// <returns>An array of each non "GO" statement.</returns>
		public static string[] SplitSql(string sql)
		{
			// Splits only on GO alone on its own line with CRLF on both sides. "A\r\nGO\r\nB"
			// gives ["A","B"], but lowercase go, LF-only endings or a trailing "\r\nGO" stay
			// inside a batch. A NUL character already in the script also splits there.
			return sql.Replace("\r\nGO\r\n","\0").Split(new char[]{'\0'});
		}

		private string prefixUseDatabaseToSql(string sql)
		{
			// Brackets the name and doubles ']' so the name stays one identifier, e.g. "a]b"
			// becomes "USE [a]]b]". The CRLF ends the USE line before the query.
			return "USE [" + useDatabase.Replace("]", "]]") + "]\r\n" + sql;
		}

		/// <summary>
		/// Must not become null, because null passes the != "" checks and Replace above then
		/// throws.
		/// </summary>
		private string useDatabase = "";

        /// <summary>
        /// In seconds; 30 matches the SqlCommand default. 0 waits without limit, and a negative
        /// value throws when it is assigned to a command. The value is read as each command is
        /// built, so a change affects only later calls.
        /// </summary>
        private int commandTimeout = 30;

        /// <summary>
        /// Gets or sets the time to wait before raising a command timeout error.
        /// </summary>
        public int CommandTimeout
        {
			get { return commandTimeout; }
			set
			{
				if (commandTimeout == value)
					return;
				commandTimeout = value;
			}
        }

		private DbConTransController CT;

		/// <summary>
		/// Applied just before Update, so the adapter's own timeouts are replaced by
		/// CommandTimeout.
		/// </summary>
		private void updateDataAdapterTimeout(SqlDataAdapter sqlDataAdapter)
		{
			if(sqlDataAdapter.UpdateCommand!=null)
				sqlDataAdapter.UpdateCommand.CommandTimeout = CommandTimeout;
			if (sqlDataAdapter.InsertCommand != null)
				sqlDataAdapter.InsertCommand.CommandTimeout = CommandTimeout;
			if (sqlDataAdapter.DeleteCommand != null)
				sqlDataAdapter.DeleteCommand.CommandTimeout = CommandTimeout;
        }
	}
}
