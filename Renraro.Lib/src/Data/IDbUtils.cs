/*
 * Declares a database helper that opens and closes a connection, commits or rolls back, and runs
 * callbacks inside a transaction. It executes SQL given as strings, SqlBuilder objects or named
 * resources. Results come back as counts, readers, scalars, DataTables, DataSets or typed lists,
 * and many overloads come paired, with and without an explicit IDbTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading;

namespace Renraro.Data;

public interface IDbUtils
{
	int CommandTimeout { get; set; }
	IsolationLevel DefaultIsolationLevel { get; }
	IDbUtils Clone();
	/// <summary>
	/// Dispose is a plain member here: IDbUtils does not extend IDisposable, so a variable of this
	/// type cannot go in a using statement without a cast.
	/// </summary>
	void Dispose();
	/// <summary>
	/// contextInfoUserId is optional and defaults to null in both OpenConnection overloads and in
	/// every RunInTransactionPublic overload.
	/// </summary>
	IDbTransaction OpenConnection(string? contextInfoUserId = null);
	IDbTransaction OpenConnection(IsolationLevel iso, string? contextInfoUserId = null);
	void CloseConnection();
	void Commit();
	void Rollback();
	/// <summary>
	/// Every overload defaults to ReadCommitted isolation. The forms taking an IDbTransaction first
	/// also accept an existing transaction, and the Func forms return the callback's result.
	/// </summary>
	void RunInTransactionPublic(Action<IDbTransaction> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string? contextInfoUserId = null);
	void RunInTransactionPublic(IDbTransaction transaction, Action<IDbTransaction> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string? contextInfoUserId = null);
	TResult RunInTransactionPublic<TResult>(IDbTransaction transaction, Func<IDbTransaction, TResult> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string? contextInfoUserId = null);
	TResult RunInTransactionPublic<TResult>(Func<IDbTransaction, TResult> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string? contextInfoUserId = null);
	/// <summary>
	/// Where commandTimeout appears, it is a nullable optional argument, separate from the
	/// instance-wide CommandTimeout property.
	/// </summary>
	int ExecuteNonQuery(SqlBuilder sql, int? commandTimeout = null);
	int ExecuteNonQuery(SqlBuilder sql, IDbTransaction? transaction, int? commandTimeout = null);
	int ExecuteNonQuery(string sql, IDbTransaction? transaction = null, int? commandTimeout = null);
	/// <summary>
	/// The one-argument form takes neither an Assembly nor a transaction, while the others name the
	/// assembly holding the resource.
	/// </summary>
	int ExecuteNonQueryRessource(string ressourceName);
	int ExecuteNonQueryRessource(string ressourceName, Assembly assembly);
	int ExecuteNonQueryRessource(string ressourceName, IDbTransaction? transaction, Assembly assembly);
	/// <summary>
	/// Here the transaction is required, and parameters is a nullable params array.
	/// </summary>
	int ExecuteNonQueryWithParameters(string sql, IDbTransaction transaction, params object[]? parameters);
	IDataReader ExecuteReader(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default);
	IDataReader ExecuteReader(SqlBuilder sql, CommandBehavior commandBehavior, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default);
	object? ExecuteScalar(string sql, int? commandTimeout = null, CancellationToken cancellationToken = default);
	object? ExecuteScalar(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default);
	object? ExecuteScalar(SqlBuilder sql, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default);
	int Fill(string sql, DataTable table, int? commandTimeout = null, CancellationToken cancellationToken = default);
	int Fill(string sql, DataTable table, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default);
	int Fill(SqlBuilder sql, DataTable table, int? commandTimeout = null, CancellationToken cancellationToken = default);
	int Fill(SqlBuilder sql, DataTable table, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default);
	/// <summary>
	/// Unlike the DataTable overloads, the DataSet overloads take a srcTables name array and no
	/// CancellationToken.
	/// </summary>
	int Fill(SqlBuilder sql, DataSet dataSet, string[] srcTables, int? commandTimeout = null);
	int Fill(SqlBuilder sql, DataSet dataSet, string[] srcTables, IDbTransaction transaction, int? commandTimeout = null);
	int FillRessource(string ressourceName, DataTable table);
	List<T> GetList<T>(SqlBuilder sql);
	DataTable GetTable(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default);
	DataTable GetTable(SqlBuilder sql, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default);
	/// <summary>
	/// The table adapter is typed as object, so its type is not checked at compile time.
	/// </summary>
	int Update(DataRow[] dataRows, object tableAdapter);
	int Update(DataTable dataTable, object tableAdapter);
}
