/*
 * Wraps an IDbConTransController with the IDbUtils data calls: filling DataTables and DataSets,
 * scalar, non-query and reader execution, single-column typed lists and DataAdapter updates. Most
 * command methods follow one pattern: copy any SqlBuilder, get a per-call object from
 * _transController.Create(transaction), build the command, set its timeout, attach parameters,
 * call OpenConditionally and Assign, execute, then read parameter values back. Failures are
 * logged; SQL timeouts are rethrown as DatabaseTimeoutException and all other exceptions
 * unchanged. Connection and transaction state live in the controller, which OpenConnection,
 * Commit, Rollback and CloseConnection share, while RunInTransactionPublic runs on a cloned
 * controller and commits or rolls back on its own.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using Renraro.Data;
using Renraro.Lib;
using Renraro.Lib.Exceptions;
using System.Data.SqlClient;
using System.Threading;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using System.Data.Sql;
using Renraro.Logging;

namespace Renraro.Data
{
  /// <summary>
  /// Best practice regarding usage: Utilize using statement.
  /// </summary>
  [System.Reflection.Obfuscation(Feature = "proxy", ApplyToMembers = true)]
  public class DbUtils : IDisposable, IDbUtils
  {
    #region members

    /// <summary>
    /// Holds the connection and transaction state that every method here reaches through Create,
    /// Open, Commit, Rollback and Close.
    /// </summary>
    private readonly IDbConTransController _transController; 
    /// <summary>
    /// True for the string and connection-settings constructors, CreateOwningController and Clone;
    /// false for the connection, transaction and plain controller constructors. Only when true does
    /// Dispose roll back and close before disposing the controller.
    /// </summary>
    private readonly bool _ownsController;               
    private const int cDefaultTimeout = 10800; // seconds (3 hours)
    private readonly ILogger _logger;
    private bool _disposed = false;

    /// <summary>
    /// Used whenever a call passes no commandTimeout of its own, e.g. null gives this value and 30
    /// gives 30; updateDataAdapterTimeout and ExecuteNonQueryWithParameters always use it.
    /// </summary>
    public int CommandTimeout { get; set; } = cDefaultTimeout;

    public System.Data.IsolationLevel DefaultIsolationLevel => _transController.DefaultIsolationLevel;

    #endregion
    #region constructor(s)

    public DbUtils(IRenraroConnectionStringSettings connectionStringSettings, int? commandTimeout = null)
        : this(new DbConTransController(connectionStringSettings.DatabaseConnectionString, connectionStringSettings.DbProvider), commandTimeout, ownsController: true)
    {
    }

    public DbUtils(string connectionString, DbProvider dbProvider = DbProvider.SqlClient, int? commandTimeout = null)
        : this(new DbConTransController(connectionString, dbProvider), commandTimeout, ownsController: true)
    {
    }

    /// <summary>
    /// The given connection is wrapped in a controller, and ownsController is left false.
    /// </summary>
    public DbUtils(IDbConnection connection, int? commandTimeout = null)
        : this(new DbConTransController(connection), commandTimeout) // externally managed
    {
    }

    public DbUtils(IDbTransaction transaction, int? commandTimeout = null)
        : this(new DbConTransController(transaction), commandTimeout) // externally managed
    {
    }

    /// <summary>
    /// The caller keeps ownership: Dispose will not call RollbackAndClose on this controller.
    /// </summary>
    public DbUtils(IDbConTransController dbConTransController, int? commandTimeout = null)
        : this(dbConTransController, commandTimeout, ownsController: false)
    {
    }

    /// <summary>
    /// All public constructors end here, so the null check, logger creation and timeout resolution
    /// happen once for every instance.
    /// </summary>
    private DbUtils(IDbConTransController dbConTransController, int? commandTimeout, bool ownsController)
    {
      ArgumentValidation.ThrowIfNull(dbConTransController, nameof(dbConTransController));

      _logger = LoggerFactory.Instance.CreateLogger<DbUtils>();

      _transController = dbConTransController;
      _ownsController = ownsController;
      // Runs after the controller is stored; getCommandTimeout does not depend on it, but the
      // order keeps construction in one place.
      CommandTimeout = getCommandTimeout(commandTimeout);
    }

    /// <summary>
    /// Tạo DbUtils sở hữu một controller có sẵn.
    /// </summary>
    internal static DbUtils CreateOwningController(IDbConTransController dbConTransController, int? commandTimeout = null)
        => new DbUtils(dbConTransController, commandTimeout, ownsController: true);

    /// <summary>
    /// An explicit value wins. Otherwise the app setting "Renraro:CommandTimeout" is used, and
    /// without that setting the value is 10800 seconds.
    /// </summary>
    private int getCommandTimeout(int? commandTimeout)
    {
      // Any explicit value wins, including 0, so commandTimeout 0 returns 0 and never reaches the
      // app setting.
      if (commandTimeout.HasValue)
      {
        return commandTimeout.Value;
      }

      // With no explicit value and no setting, this returns cDefaultTimeout, i.e. 10800.
      return Lib.Utils.SettingsUtils.GetIntegerSettingOrDefault(ConfigurationManager.AppSettings, "Renraro:CommandTimeout", cDefaultTimeout);
    }

    /// <summary>
    /// Returns an instance that owns a cloned controller, so disposing the clone rolls back and
    /// closes the clone's state without going through this instance's controller.
    /// </summary>
    public IDbUtils Clone()
    {
      return new DbUtils(_transController.Clone(), CommandTimeout, ownsController: true);
    }

    #endregion

    #region IDisposable implementation

    /// <summary>
    /// Calling Dispose twice is harmless because the _disposed flag makes the second call return at
    /// once.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }
      if (disposing)
      {
        // Rolling back before disposing means work that was never committed on an owned controller
        // is discarded rather than kept.
        if (_ownsController)
        {
          _transController.RollbackAndClose();
        }
        // The controller is disposed whether or not it is owned; only the rollback-and-close step
        // depends on ownership.
        _transController?.Dispose();
      }

      _disposed = true;
    }
    #endregion
    #region open/close connection
    /// <summary>
    /// Opens through the controller with its default isolation level; if a user id is given,
    /// CONTEXT_INFO is set afterwards, so the connection must already be open when setContextInfo
    /// runs its ExecuteNonQuery.
    /// </summary>
    public IDbTransaction OpenConnection(string contextInfoUserId = null)
    {
      var transaction = _transController.Open();
      // Null or empty user ids skip the CONTEXT_INFO step rather than failing in
      // ContextInfoString.
      if (!string.IsNullOrEmpty(contextInfoUserId))
      {
        setContextInfo(contextInfoUserId);
      }
      return transaction;
    }

    /// <summary>
    /// Same as the overload above, but the transaction is opened with the given isolation level.
    /// </summary>
    public IDbTransaction OpenConnection(IsolationLevel iso, string contextInfoUserId = null)
    {
      var transaction = _transController.Open(iso);
      if (!string.IsNullOrEmpty(contextInfoUserId))
      {
        setContextInfo(contextInfoUserId);
      }
      return transaction;
    }

    public void CloseConnection()
    {
      _transController.Close();
    }

    public void Commit()
    {
      _transController.Commit();
    }

    public void Rollback()
    {
      _transController.Rollback();
    }

    /// <summary>
    /// Void form without a transaction: the action runs in a new transaction on a cloned
    /// controller, committed on success.
    /// </summary>
    public void RunInTransactionPublic(Action<IDbTransaction> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string contextInfoUserId = null)
    {
      RunInTransactionPublic(null, action, transactionIsolationLevel, contextInfoUserId);
    }

    /// <summary>
    /// Wraps the void action in a Func that returns true, so both forms share the generic
    /// implementation and its commit and rollback handling.
    /// </summary>
    public void RunInTransactionPublic(IDbTransaction transaction, Action<IDbTransaction> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string contextInfoUserId = null)
    {
      ArgumentValidation.ThrowIfNull(action, nameof(action));
      RunInTransactionPublic<bool>(transaction, (trans) =>
      {
        action(trans);
        return true;
      }, transactionIsolationLevel, contextInfoUserId);
    }

    public TResult RunInTransactionPublic<TResult>(Func<IDbTransaction, TResult> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string contextInfoUserId = null)
    {
      return RunInTransactionPublic<TResult>(null, action, transactionIsolationLevel, contextInfoUserId);
    }

    public TResult RunInTransactionPublic<TResult>(IDbTransaction transaction, Func<IDbTransaction, TResult> action, IsolationLevel transactionIsolationLevel = IsolationLevel.ReadCommitted, string contextInfoUserId = null)
    {
      ArgumentValidation.ThrowIfNull(action, nameof(action));
      // With a caller-supplied transaction, the action runs directly inside it; nothing is
      // committed, rolled back or closed here, and the isolation level argument is ignored.
      if (transaction != null)
      {
        // CONTEXT_INFO is set through the supplied transaction, so it applies to the same session
        // the action uses.
        if (!string.IsNullOrEmpty(contextInfoUserId))
        {
          ExecuteNonQuery(ContextInfoString(contextInfoUserId), transaction);
        }
        return action(transaction);
      }
      else
      {
        // The temporary instance is built with the public controller constructor, so it does not
        // own the clone and its Dispose skips RollbackAndClose; commit, rollback and close are
        // done explicitly below.
        using (var dbUtils = new Data.DbUtils(_transController.Clone(), CommandTimeout))
        {
          IDbTransaction openTransaction = null;
          try
          {
            // openTransaction stays null if opening or setting CONTEXT_INFO throws, and the catch
            // block uses that to skip the rollback.
            openTransaction = dbUtils.OpenConnection(transactionIsolationLevel, contextInfoUserId);
            var result = action(openTransaction);
            // Commit runs only after the action returns, so an exception in the action never
            // reaches this line.
            dbUtils.Commit();
            return result;
          }
          catch (Exception)
          {
            if (openTransaction != null)
            {
              // Rolls back on the temporary instance's controller and swallows any rollback
              // failure, so the throw below rethrows the action's original exception.
              dbUtils.rollbackKeepingOriginalException();
            }
            throw;
          }
          finally
          {
            // Runs on success and failure alike, after Commit or the rollback, so the cloned
            // connection is closed before the temporary instance is disposed.
            dbUtils.CloseConnection();
          }
        }
      }
    }

    /// <summary>
    /// Rollback errors are logged as warnings and not rethrown; callers then rethrow their own
    /// exception.
    /// </summary>
    private void rollbackKeepingOriginalException()
    {
      try
      {
        _transController.Rollback();
      }
      catch (Exception ex)
      {
        // The transaction may already be completed/disposed. Log and let the caller rethrow its
        // original exception rather than masking it with a secondary one.
        _logger.Warning(ex, "Rollback failed - the transaction may already have been rolled back.");
      }
    }

    #endregion

    #region fill
    /// <summary>
    /// Convenience form of the overload below, with no transaction.
    /// </summary>
    public DataTable GetTable(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      return GetTable(sql, null, commandTimeout, cancellationToken);
    }

    /// <summary>
    /// Creates an empty DataTable, fills it through Fill and returns it; the row count Fill returns
    /// is discarded.
    /// </summary>
    public DataTable GetTable(SqlBuilder sql, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      var table = new DataTable();
      Fill(sql, table, transaction, commandTimeout, cancellationToken);
      return table;
    }

    public int Fill(string sql, DataTable table, int? commandTimeout = null, CancellationToken cancellationToken = default)
    {
      return Fill(sql, table, null, commandTimeout, cancellationToken);
    }

    public int Fill(string sql, DataTable table, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default)
    {
      // The raw SQL string is wrapped in a SqlBuilder so it goes through the same parameter and
      // cancellation path as the SqlBuilder overload.
      return Fill(new SqlBuilder(sql, 100), table, transaction, commandTimeout, cancellationToken);
    }

    public int Fill(SqlBuilder sql, DataTable table, int? commandTimeout = null, CancellationToken cancellationToken = default)
    {
      return Fill(sql, table, null, commandTimeout, cancellationToken);
    }

    public int Fill(SqlBuilder sql, DataTable table, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default)
    {
      // Works on a copy from cloneSqlBuilder from here on, so AddToCommand and
      // ReadCommandParameterValues act on the copy.
      sql = cloneSqlBuilder(sql);
      // The transaction, which may be null, is handed to Create; the per-call object is disposed
      // when the using block ends.
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var dbDA = dbConTrans.CreateDataAdapter())
        {
          // The command is kept in a local as well as on the adapter so the finally block can
          // dispose it.
          var command = dbDA.SelectCommand = (DbCommand)dbConTrans.CreateCommand(sql);
          try
          {
            // Checked before registering, so an already-cancelled token throws without opening a
            // connection or running the query.
            cancellationToken.ThrowIfCancellationRequested();
            // While the registration is live, cancelling the token calls Cancel on the running
            // select command; leaving the using block unregisters it.
            using (cancellationToken.Register(() => dbDA.SelectCommand.Cancel()))
            {
              dbDA.SelectCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
              sql.Parameters.AddToCommand(dbDA.SelectCommand);
              // OpenConditionally must come before Assign and Fill so the command is attached to
              // an open connection and the current transaction.
              dbConTrans.OpenConditionally();
              dbConTrans.Assign(dbDA.SelectCommand);
              // Fill returns the number of rows added or refreshed in the table.
              var rowCount = dbDA.Fill(table);
              // Read after Fill completes, so output parameter values are only available once all
              // rows have been read.
              sql.Parameters.ReadCommandParameterValues(dbDA.SelectCommand);
              return rowCount;
            }
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            // Only SqlExceptions whose Number equals
            // DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER arrive here; this filtered
            // clause must stay before the plain SqlException clause or timeouts would be rethrown
            // unwrapped.
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
          finally
          {
            // Disposes the select command on every path; the adapter and per-call object are
            // disposed by their using blocks.
            command?.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// Unlike the SqlBuilder overloads, the SQL is used as given: no copy, no parameters, no
    /// cancellation token and no parameter read-back.
    /// </summary>
    public int Fill(string sql, DataSet dataSet, string[] srcTables, IDbTransaction transaction, int? commandTimeout = null)
    {
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var dbDA = dbConTrans.CreateDataAdapter())
        {
          var command = dbDA.SelectCommand = (DbCommand)dbConTrans.CreateCommand(sql);
          try
          {
            dbDA.SelectCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
            // Null or empty srcTables leave the adapter's default names, so result sets land in
            // tables named Table, Table1 and so on.
            if (srcTables != null && srcTables.Length > 0)
            {
              for (int i = 0; i < srcTables.Length; i++)
              {
                // Maps the adapter's default result-set names to the caller's names, e.g.
                // srcTables {"A", "B"} maps "Table" to "A" and "Table1" to "B"; extra result sets
                // keep their default names.
                if (i == 0)
                  dbDA.TableMappings.Add("Table", srcTables[i]);
                else
                  dbDA.TableMappings.Add("Table" + i.ToString(), srcTables[i]);
              }
            }
            // The connection is opened and the command assigned only after all mappings are in
            // place.
            dbConTrans.OpenConditionally();
            dbConTrans.Assign(dbDA.SelectCommand);
            int rowCount = dbDA.Fill(dataSet);
            return rowCount;
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
          finally
          {
            command?.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// SqlBuilder form without a transaction.
    /// </summary>
    public int Fill(SqlBuilder sql, DataSet dataSet, string[] srcTables, int? commandTimeout = null)
    {
      return Fill(sql, dataSet, srcTables, null, commandTimeout);
    }

    public int Fill(SqlBuilder sql, DataSet dataSet, string[] srcTables, IDbTransaction transaction, int? commandTimeout = null)
    {
      // Copies the builder first, as the other SqlBuilder overloads do, before parameters are
      // added to the command.
      sql = cloneSqlBuilder(sql);

      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var dbDA = dbConTrans.CreateDataAdapter())
        {
          var command = dbDA.SelectCommand = (DbCommand)dbConTrans.CreateCommand(sql);
          try
          {
            dbDA.SelectCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
            // Parameters are attached before the table mappings and before the connection is
            // opened.
            sql.Parameters.AddToCommand(dbDA.SelectCommand);
            if (srcTables != null && srcTables.Length > 0)
            {
              for (int i = 0; i < srcTables.Length; i++)
              {
                if (i == 0)
                {
                  dbDA.TableMappings.Add("Table", srcTables[i]);
                }
                else
                {
                  dbDA.TableMappings.Add("Table" + i.ToString(), srcTables[i]);
                }
              }
            }
            dbConTrans.OpenConditionally();
            dbConTrans.Assign(dbDA.SelectCommand);
            int rowCount = dbDA.Fill(dataSet);
            // Output parameter values are copied back after every result set has been filled.
            sql.Parameters.ReadCommandParameterValues(dbDA.SelectCommand);
            return rowCount;
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
          finally
          {
            command?.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// The SQL comes from a resource in the calling assembly and runs through Fill with no
    /// transaction or timeout override.
    /// </summary>
    public int FillRessource(string ressourceName, DataTable table)
    {
      var sql = Do.GetRessource(ressourceName, false, Assembly.GetCallingAssembly());
      return Fill(sql, table);
    }
    #endregion

    #region ExecuteScalar

    /// <summary>
    /// The string is wrapped in a SqlBuilder and run with no transaction.
    /// </summary>
    public object ExecuteScalar(string sql, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      var sqlBuilder = new SqlBuilder(sql, 100);
      return ExecuteScalar(sqlBuilder, null, commandTimeout, cancellationToken);
    }

    public object ExecuteScalar(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      return ExecuteScalar(sql, null, commandTimeout, cancellationToken);
    }

    public object ExecuteScalar(SqlBuilder sql, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      // Works on a copy of the builder, as in Fill.
      sql = cloneSqlBuilder(sql);
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var sqlCommand = dbConTrans.CreateCommand(sql))
        {
          try
          {
            // An already-cancelled token throws here before any connection is opened.
            cancellationToken.ThrowIfCancellationRequested();
            using (cancellationToken.Register(() => sqlCommand.Cancel()))
            {
              sqlCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
              sql.Parameters.AddToCommand(sqlCommand);
              dbConTrans.OpenConditionally();
              dbConTrans.Assign(sqlCommand);
              // Returns the first column of the first row, as IDbCommand.ExecuteScalar does;
              // parameter values are read back only after it returns.
              object objectResult = sqlCommand.ExecuteScalar();
              sql.Parameters.ReadCommandParameterValues(sqlCommand);
              return objectResult;
            }
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
        }
      }
    }
    #endregion
    #region ExecuteNonQuery

    /// <summary>
    /// Runs a script that may hold several batches on a single command, summing the affected-row
    /// counts of the batches.
    /// </summary>
    public int ExecuteNonQuery(string sql, IDbTransaction transaction = null, int? commandTimeout = null)
    {
      // Splitting is done by SqlUtils.SplitSql before any connection work, so a failure there
      // opens nothing.
      var sqlBatch = SqlUtils.SplitSql(sql);
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var sqlCommand = dbConTrans.CreateCommand())
        {
          try
          {
            sqlCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
            dbConTrans.OpenConditionally();
            // Assign runs once before the loop; each batch reuses the same command and only its
            // CommandText changes.
            dbConTrans.Assign(sqlCommand);
            // Step 2: Loop batches and execute
            var affectedRows = 0;
            foreach (string query in sqlBatch)
            {
              // Batches that are empty or only whitespace are skipped and are never sent to the
              // server.
              if (query.Trim() != "")
              {
                sqlCommand.CommandText = query;
                // Counts are added per batch, e.g. batches returning 3 and 2 give 5.
                affectedRows = affectedRows + sqlCommand.ExecuteNonQuery();
              }
            }
            return affectedRows;
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
        }
      }
    }

    public int ExecuteNonQueryRessource(string ressourceName)
    {
      // Captures the assembly that called this public method, so the resource is looked up there
      // rather than in this library.
      return ExecuteNonQueryRessource(ressourceName, null, Assembly.GetCallingAssembly());
    }

    public int ExecuteNonQueryRessource(string ressourceName, Assembly assembly)
    {
      return ExecuteNonQueryRessource(ressourceName, null, assembly);
    }

    public int ExecuteNonQueryRessource(string ressourceName, IDbTransaction transaction)
    {
      return ExecuteNonQueryRessource(ressourceName, transaction, Assembly.GetCallingAssembly());
    }

    /// <summary>
    /// Loads the SQL text from the given assembly and runs it through ExecuteNonQuery(string), so
    /// it is also split into batches.
    /// </summary>
    public int ExecuteNonQueryRessource(string ressourceName, IDbTransaction transaction, Assembly assembly)
    {
      var sql = Do.GetRessource(ressourceName, false, assembly);
      return ExecuteNonQuery(sql, transaction);
    }

    /// <summary>
    /// Runs the SQL as one command with positional parameters; it is not split into batches and
    /// takes no per-call timeout.
    /// </summary>
    public int ExecuteNonQueryWithParameters(string sql, IDbTransaction transaction, params object[] parameters)
    {
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var sqlCommand = dbConTrans.CreateCommand(sql))
        {
          try
          {
            // Always uses CommandTimeout because this overload takes no timeout argument.
            sqlCommand.CommandTimeout = CommandTimeout;
            // Parameters are bound by position as @1, @2 and so on, matching
            // attachParameterValues.
            attachParameterValues(sqlCommand, parameters);
            dbConTrans.OpenConditionally();
            dbConTrans.Assign(sqlCommand);
            return sqlCommand.ExecuteNonQuery();
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
        }
      }
    }

    /// <summary>
    /// SqlBuilder form without a transaction.
    /// </summary>
    public int ExecuteNonQuery(SqlBuilder sql, int? commandTimeout = null)
    {
      return ExecuteNonQuery(sql, null, commandTimeout);
    }

    public int ExecuteNonQuery(SqlBuilder sql, IDbTransaction transaction, int? commandTimeout = null)
    {
      sql = cloneSqlBuilder(sql);
      // The copied builder's text is split into batches; all batches share the same command and
      // parameter set.
      var sqlBatch = SqlUtils.SplitSql(sql.ToString());
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var sqlCommand = dbConTrans.CreateCommand())
        {
          try
          {
            sqlCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
            // Parameters are attached once, before the loop, and stay on the command for every
            // batch.
            sql.Parameters.AddToCommand(sqlCommand);
            dbConTrans.OpenConditionally();
            dbConTrans.Assign(sqlCommand);
            // Step 2: Loop batches and execute
            var affectedRows = 0;
            foreach (string query in sqlBatch)
            {
              if (query.Trim() != "")
              {
                sqlCommand.CommandText = query;
                affectedRows = affectedRows + sqlCommand.ExecuteNonQuery();
                // Values are read back after each batch, so a parameter set by a later batch
                // overwrites what an earlier batch left.
                sql.Parameters.ReadCommandParameterValues(sqlCommand);
              }
            }
            return affectedRows;
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
        }
      }
    }

    #endregion
    #region ExecuteReader

    public IDataReader ExecuteReader(SqlBuilder sql, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      return ExecuteReader(sql, CommandBehavior.Default, commandTimeout, cancellationToken);
    }

    public IDataReader ExecuteReader(SqlBuilder sql, CommandBehavior commandBehavior, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      return ExecuteReader(sql, commandBehavior, null, commandTimeout, cancellationToken);
    }

    /// <summary>
    /// Returns an open data reader; parameter values are read back right after ExecuteReader,
    /// before the caller reads any rows.
    /// </summary>
    public IDataReader ExecuteReader(SqlBuilder sql, CommandBehavior commandBehavior, IDbTransaction transaction, int? commandTimeout = null, CancellationToken cancellationToken = default(CancellationToken))
    {
      sql = cloneSqlBuilder(sql);
      using (var dbConTrans = _transController.Create(transaction))
      {
        using (var sqlCommand = dbConTrans.CreateCommand(sql))
        {
          try
          {
            // An already-cancelled token throws here, before the connection is opened.
            cancellationToken.ThrowIfCancellationRequested();
            using (cancellationToken.Register(() => sqlCommand.Cancel()))
            {
              sqlCommand.CommandTimeout = commandTimeout ?? CommandTimeout;
              sql.Parameters.AddToCommand(sqlCommand);
              dbConTrans.OpenConditionally();
              dbConTrans.Assign(sqlCommand);
              // commandBehavior is passed through, e.g. CommandBehavior.Default from the shorter
              // overloads.
              var sqlDataReader = sqlCommand.ExecuteReader(commandBehavior);
              // Checked again after execution so a cancellation that arrived during ExecuteReader
              // surfaces as OperationCanceledException.
              cancellationToken.ThrowIfCancellationRequested();
              sql.Parameters.ReadCommandParameterValues(sqlCommand);
              return sqlDataReader;
            }
          }
          catch (OperationCanceledException)
          {
            // Cancellation is logged as a warning and rethrown; this clause sits before the
            // general Exception clause, so a cancellation is not logged again as an error.
            _logger.Warning("Operation was cancelled.");
            throw;
          }
          catch (SqlException exp) when (exp.Number == DatabaseTimeoutException.TIMEOUT_SQL_EXCEPTION_NUMBER)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw new DatabaseTimeoutException(exp.Message, exp);
          }
          catch (SqlException exp)
          {
            _logger.Error(exp, "{Message} (Procedure '{Procedure}')", exp.Message, exp.Procedure);
            throw;
          }
          catch (Exception exp)
          {
            _logger.Error(exp, "{Message}", exp.Message);
            throw;
          }
        }
      }
    }

    #endregion

    #region GetList

    /// <summary>
    /// Reads the first column of every row into a list, converting by T's type code.
    /// </summary>
    public List<T> GetList<T>(SqlBuilder sql)
    {
      var returnList = new List<T>();

      // Opens the controller's connection before the reader runs and closes it in finally, so one
      // connection serves the whole read.
      OpenConnection();
      try
      {
        using (var dataReader = ExecuteReader(sql))
        {
          while (dataReader.Read())
          {
            T item = default(T);
            // Only Int32, String, DateTime and Decimal are converted; any other type code leaves
            // item as default(T), e.g. int? reports TypeCode.Object and gives null for every row.
            switch (Type.GetTypeCode(typeof(T)))
            {
              case TypeCode.Int32:
                item = (T)(object)dataReader.GetInt32(0);
                break;

              case TypeCode.String:
                item = (T)(object)dataReader.GetString(0);
                break;

              case TypeCode.DateTime:
                item = (T)(object)dataReader.GetDateTime(0);
                break;

              case TypeCode.Decimal:
                item = (T)(object)dataReader.GetDecimal(0);
                break;
            }
            
            // The item is added for every row read, including rows where no case matched.
            returnList.Add(item);

          }
        }
      }
      finally
      {
        // Runs even when reading throws, so the connection opened above is closed on every path.
        CloseConnection();
      }

      return returnList;
    }
    #endregion

    #region update
    public int Update(DataTable dataTable, object tableAdapter)
    {
      return Update(dataTable, tableAdapter, null);
    }

    public int Update(DataRow[] dataRows, object tableAdapter)
    {
      return Update(dataRows, tableAdapter, null);
    }

    /// <summary>
    /// The table adapter's data adapter is read through AnyClass by the member name "Adapter" and
    /// cast to DbDataAdapter.
    /// </summary>
    public int Update(DataTable dataTable, object tableAdapter, IDbTransaction transaction)
    {
      var anyClassMe = new AnyClass(tableAdapter);
      // If the member is not a DbDataAdapter, the cast throws before any connection work.
      var dataAdapter = (DbDataAdapter)anyClassMe["Adapter"];
      return Update(dataTable, dataAdapter, transaction);
    }

    public int Update(DataRow[] dataRows, object tableAdapter, IDbTransaction transaction)
    {
      var anyClassMe = new AnyClass(tableAdapter);
      var dataAdapter = (DbDataAdapter)anyClassMe["Adapter"];
      return Update(dataRows, dataAdapter, transaction);
    }

    public int Update(DataTable dataTable, DbDataAdapter dataAdapter)
    {
      return Update(dataTable, dataAdapter, null);
    }

    public int Update(DataRow[] dataRows, DbDataAdapter dataAdapter)
    {
      return Update(dataRows, dataAdapter, null);
    }

    /// <summary>
    /// Saves values from each of the adapter's update, insert and delete commands, applies the
    /// current connection and transaction, runs the update, then restores the saved values.
    /// </summary>
    public int Update(DataTable dataTable, DbDataAdapter dataAdapter, IDbTransaction transaction)
    {
      using (var dbConTrans = _transController.Create(transaction))
      {
        // Assign returns the values that the finally block writes back onto the same command
        // afterwards.
        var updateDbCommandValues = dbConTrans.Assign(dataAdapter.UpdateCommand);
        var insertDbCommandValues = dbConTrans.Assign(dataAdapter.InsertCommand);
        var deleteDbCommandValues = dbConTrans.Assign(dataAdapter.DeleteCommand);
        // Sets CommandTimeout on the update, insert and delete commands only; the select command
        // keeps its own timeout.
        updateDataAdapterTimeout(dataAdapter);
        try
        {
          // Returns the number of rows the adapter updated, inserted or deleted.
          return dataAdapter.Update(dataTable);
        }
        finally
        {
          // Setzen mit dem tableAdapter (ist eine Instanz von tablename aus den Solution-Settings )
          updateDbCommandValues.Assign(dataAdapter.UpdateCommand);
          // Runs in finally, so the saved values are written back even when Update throws.
          insertDbCommandValues.Assign(dataAdapter.InsertCommand);
          deleteDbCommandValues.Assign(dataAdapter.DeleteCommand);
        }
      }
    }

    /// <summary>
    /// Same as the DataTable form, but only the given rows are sent to the adapter.
    /// </summary>
    public int Update(DataRow[] dataRows, DbDataAdapter dataAdapter, IDbTransaction transaction)
    {
      using (var dbConTrans = _transController.Create(transaction))
      {
        var updateDbCommandValues = dbConTrans.Assign(dataAdapter.UpdateCommand);
        var insertDbCommandValues = dbConTrans.Assign(dataAdapter.InsertCommand);
        var deleteDbCommandValues = dbConTrans.Assign(dataAdapter.DeleteCommand);
        updateDataAdapterTimeout(dataAdapter);
        try
        {
          return dataAdapter.Update(dataRows);
        }
        finally
        {
          // Setzen mit dem tableAdapter (ist eine Instanz von tablename aus den Solution-Settings )
          updateDbCommandValues.Assign(dataAdapter.UpdateCommand);
          insertDbCommandValues.Assign(dataAdapter.InsertCommand);
          deleteDbCommandValues.Assign(dataAdapter.DeleteCommand);
        }
      }
    }
    #endregion

    #region Static methods
    /// <summary>
    /// Splits only on a GO line framed by CRLF on both sides, e.g. "A\r\nGO\r\nB" gives {"A", "B"};
    /// lowercase "go" or LF-only line ends are not split.
    /// </summary>
    public static string[] SplitSql(string sql)
    {
      // Each marker is replaced by a NUL character and the text is split on it, so a NUL already
      // present in the SQL also splits it.
      return sql.Replace("\r\nGO\r\n", "\0").Split('\0');
    }

    /// <summary>
    /// Throws for a null or empty userId; otherwise returns a T-SQL batch that casts the id to
    /// varbinary and stores it as the session's CONTEXT_INFO.
    /// </summary>
    public static string ContextInfoString(string userId)
    {
      ArgumentValidation.ThrowIfNullOrEmpty(userId, nameof(userId), "The UserId cannot be null or empty in the Context_Info.");
      // Single quotes are doubled before the id is placed inside the literal, e.g. a'b becomes
      // a''b.
      return @"
                DECLARE @InputUserID nvarchar( 26 ) SET @InputUserID = '" + userId.Replace("'", "''") + @"'
                DECLARE @ContextUser varbinary( 128 ) SET @ContextUser = CAST( @InputUserID AS varbinary( 128 ) )
                SET CONTEXT_INFO @ContextUser";
    }
    #endregion
    #region internalMethods

    /// <summary>
    /// Runs through ExecuteNonQuery with no transaction, so it relies on the controller state set
    /// up by the preceding Open call.
    /// </summary>
    private void setContextInfo(string userId)
    {
      ExecuteNonQuery(ContextInfoString(userId));
    }

    /// <summary>
    /// Null is returned unchanged; otherwise a new SqlBuilder is filled via AppendSql, and callers
    /// use that instance from then on.
    /// </summary>
    private SqlBuilder cloneSqlBuilder(SqlBuilder sql)
    {
      if (sql == null)
      {
        return sql;
      }

      var clonedSql = new SqlBuilder();
      clonedSql.AppendSql(sql);
      return clonedSql;
    }
    /// <summary>
    /// Fuegt ein paar parameter an den sqlCommand an
    /// </summary>
    /// <param name="command"></param>
    /// <param name="parameters"></param>
    private void attachParameterValues(IDbCommand command, params object[] parameters)
    {
      // Null or empty parameters leave the command untouched.
      if (parameters == null || parameters.Length == 0) return;

      for (var i = 0; i < parameters.Length; i++)
      {
        var p = command.CreateParameter();
        // Names are 1-based, e.g. three values become @1, @2 and @3.
        p.ParameterName = "@" + (i + 1).ToString();
        // Null values are sent as DBNull.Value, e.g. ("x", null) binds @1 to "x" and @2 to DBNull.
        p.Value = parameters[i] ?? DBNull.Value;
        command.Parameters.Add(p);
      }
    }

    /// <summary>
    /// Setzt den CommandTimeout der Befehle des DataAdapters
    /// </summary>
    /// <param name="dataAdapter"></param>
    private void updateDataAdapterTimeout(DbDataAdapter dataAdapter)
    {
      // Commands the adapter does not have are skipped, so adapters with only some commands still
      // work.
      if (dataAdapter.UpdateCommand != null) dataAdapter.UpdateCommand.CommandTimeout = CommandTimeout;
      if (dataAdapter.InsertCommand != null) dataAdapter.InsertCommand.CommandTimeout = CommandTimeout;
      if (dataAdapter.DeleteCommand != null) dataAdapter.DeleteCommand.CommandTimeout = CommandTimeout;
    }
    #endregion
  }
}
