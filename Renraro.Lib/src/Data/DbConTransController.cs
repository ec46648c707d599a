/*
 * Wraps one ADO.NET connection and an optional transaction so callers can open, commit, roll back
 * and close them through one object. A controller built from a connection string owns a new
 * provider connection. One built from an existing connection or transaction only closes it if that
 * connection started closed. The private wasClosed flag ties the calls together: OpenConditionally
 * and Close set it so that CloseConditionally and Dispose later commit and close, while Open
 * clears it so that only Close or RollbackAndClose end the session. Commands get the current
 * connection and transaction through Assign.
 */
using System;
using System.Data;
using System.Data.Common;
using Renraro.Lib.Exceptions;
using Renraro.Logging;

namespace Renraro.Data
{

    public class DbConTransController : IDbConTransController, IDisposable
    {
        private readonly string ConnectionString;
        public IDbConnection Connection { get; private set; }
        public IDbTransaction Transaction { get; private set; }

        /// <summary>
        /// True when this controller is responsible for closing the connection; CloseConditionally
        /// does nothing while it is false.
        /// </summary>
        private bool wasClosed;

        public void Dispose()
        {
            // Dispose only commits and closes when wasClosed is set, so a connection that was
            // already open when it was handed in stays open.
            CloseConditionally();
        }

        public DbConTransController(string connectionString, DbProvider dbProvider)
            : this(connectionString, dbProvider.GetDescription())
        {
        }

        public DbConTransController(string connectionString, string providerInvariantName)
            : this(connectionString, DbProviderFactories.GetFactory(providerInvariantName))
        {
        }

        private DbProviderFactory _factory = null;


        private DbConTransController(string connectionString, DbProviderFactory dbProviderFactory)
        {

            // Only this path sets ConnectionString and _factory, which Clone needs.
            ArgumentValidation.ThrowIfNullOrEmpty(connectionString, nameof(connectionString));
            ArgumentValidation.ThrowIfNull(dbProviderFactory, nameof(dbProviderFactory));

            _factory = dbProviderFactory;

            Connection = _factory.CreateConnection();

            this.ConnectionString = connectionString;
            Connection.ConnectionString = this.ConnectionString;
            // The new connection is never open yet, so this controller owns its closing.
            wasClosed = true;
        }

        public DbConTransController(IDbConnection connection)
        {
            Connection = connection;
            // An already open connection is left for its caller to close.
            wasClosed = (connection.State == ConnectionState.Closed);
        }

        public DbConTransController(IDbTransaction transaction)
        {
            Transaction = transaction;
            // The transaction's connection is reused so commands run inside that transaction.
            Connection = transaction.Connection;
            wasClosed = (Connection.State == ConnectionState.Closed);
        }

        public IDbConTransController Create(IDbTransaction transaction)
        {
            // A null argument returns this controller instead of a new one.
            if (transaction != null)
                return new DbConTransController(transaction);

            return this;
        }

        public IDbConTransController Create(IDbConnection connection)
        {
            if (connection != null)
                return new DbConTransController(connection);

            return this;
        }

        public IDbConTransController Clone()
        {
            // Instances built from a connection or a transaction never set ConnectionString, so
            // Clone throws for them.
            if (string.IsNullOrWhiteSpace(this.ConnectionString))
            {
                throw new NotSupportedException("Cannot clone a DbConTransController without a valid connection string.");
            }
            // The clone gets its own closed connection with the same string and factory, and
            // shares no transaction.
            return new DbConTransController(this.ConnectionString, _factory);
        }


        public IDbCommand CreateCommand()
        {
            return CreateCommand(null);
        }

        public IDbCommand CreateCommand(string cmdText)
        {
            var command = Connection.CreateCommand();
            // Null or empty text leaves CommandText at the provider default. The command is not
            // tied to Transaction here; Assign does that.
            if (cmdText != null && cmdText != "")
                command.CommandText = cmdText;
            return command;

        }

        public DbDataAdapter CreateDataAdapter()
        {
            // Goes through the lazy factory property, because the connection and transaction
            // constructors leave _factory null.
            return factory.CreateDataAdapter();
        }
        

        /// <summary>
        /// Determine whether or not we want to automatically create a transaction for this isolation level.
        /// </summary>
        /// <param name="iso"></param>
        /// <returns></returns>
        private static bool automaticallyCreateTransaction(IsolationLevel iso)
        {

            switch (iso)
            {
                // Unspecified means no automatic transaction. Any other level starts one.
                case IsolationLevel.Unspecified: return false; // Don't automatically create a Transaction for IsolationLevel.Unspecified (what is the default for ASP.Net)

                default: return true;
            }
        }

        public System.Data.IsolationLevel DefaultIsolationLevel { get; } = System.Data.IsolationLevel.ReadCommitted;

        /// <summary>
        /// Opens only a closed connection and marks it for CloseConditionally. With the
        /// ReadCommitted default, this also begins a transaction.
        /// </summary>
        public void OpenConditionally()
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
                wasClosed = true;
                if (automaticallyCreateTransaction(DefaultIsolationLevel))
                    Transaction = Connection.BeginTransaction(DefaultIsolationLevel);
            }
        }


        public void CloseConditionally()
        {
            // A connection this controller did not open is left open, and its transaction is left
            // uncommitted.
            if (wasClosed)
            {
                try
                {
                    //If transaction has been set, we have opened it, then we are also responsible for closing it
                    if (Transaction != null && Connection.State == ConnectionState.Open)
                    {
                        // The implicit transaction is committed, not rolled back, when the
                        // connection is closed conditionally.
                        Transaction.Commit();
                    }
                }
                catch (InvalidOperationException e)
                {
                    // Only InvalidOperationException is swallowed. Other commit errors still
                    // propagate after the finally block closes the connection.
                    LoggerFactory.Instance.CreateLogger<DbConTransController>().Warning(e, "Failed to commit transaction - transaction may allready be committed or rolled back.");
                    //Consumers might opt to commit or rollback themselves, we catch the exception and do nothing in that case.
                }
                finally
                {
                    Transaction = null;
                    Connection.Close();
                }
            }
        }

        public IDbTransaction Open()
        {
            return Open(DefaultIsolationLevel);
        }

        /// <summary>
        /// Clearing wasClosed hands closing to the caller: CloseConditionally and Dispose will no
        /// longer close the connection after this call.
        /// </summary>
        public IDbTransaction Open(IsolationLevel iso)
        {
            if (Connection.State == ConnectionState.Closed)
                Connection.Open();
            wasClosed = false;
            // An existing transaction is kept, so a second Open call returns the same one and
            // ignores iso.
            if (Transaction == null)
            {
                if (automaticallyCreateTransaction(iso))
                    Transaction = Connection.BeginTransaction(iso);
            }

            return Transaction;
        }

        public void Close()
        {
            try
            {
                // A transaction whose Connection is null is treated as finished and is not
                // committed.
                if (Transaction != null && Transaction.Connection != null)
                {
                    // Unlike in RollbackAndClose, a commit failure here is not caught. The
                    // connection is still closed, and the exception reaches the caller.
                    Transaction.Commit();
                }
            }
            finally
            {
                Transaction = null;
                Connection.Close();
                wasClosed = true;
            }
        }

        public void RollbackAndClose()
        {
            try
            {
                //If transaction has been set, we have opened it, then we are also responsible for closing it
                if (Transaction != null && Transaction.Connection != null)
                {
                    Transaction.Rollback();
                }
            }
            catch (InvalidOperationException e)
            {
                LoggerFactory.Instance.CreateLogger<DbConTransController>().Warning(e, "Failed to roll back transaction - transaction may already be committed or rolled back.");
                //Consumers might opt to commit or rollback themselves, we catch the exception and do nothing in that case.
            }
            finally
            {
                Transaction = null;
                Connection.Close();
                wasClosed = true;
            }
        }

        public void Commit()
        {
            if (Transaction == null)
            {
                // Commit with no transaction is a usage error, for example after
                // Open(IsolationLevel.Unspecified).
                throw new PDeveloperException("Cannot commit changes, transaction is null!");
            }

            Transaction.Commit();
            // This is cleared only after a successful commit, so Transaction stays set if Commit
            // throws.
            Transaction = null;
        }

        public void Rollback()
        {
            if (Transaction == null)
            {
                throw new PDeveloperException("Cannot rollback changes, transaction is null!");
            }

            try
            {
                Transaction.Rollback();
            }
            finally
            {
                // This is cleared even if the rollback throws, so the controller never holds a
                // rolled-back transaction.
                Transaction = null;
            }
        }

        public DbCommandValues Assign(IDbCommand command)
        {
            // res is built from the command before its connection and transaction are changed
            // below.
            DbCommandValues res = new DbCommandValues(command);

            if (command != null)
            {
                if (Transaction != null)
                {
                    // With a transaction, the command must use that transaction's connection, so
                    // the transaction's connection takes precedence over Connection.
                    if (command.Connection != Transaction.Connection)
                        command.Connection = Transaction.Connection;
                    command.Transaction = Transaction;
                }
                else
                {
                    if (command.Connection != Connection)
                        command.Connection = Connection;
                }
            }
            return res;
        }

        private System.Data.Common.DbProviderFactory factory
        {
            get
            {

                if (this._factory == null)
                {
                    // The provider name is taken from the connection type's namespace. For
                    // example, a System.Data.SqlClient.SqlConnection yields
                    // "System.Data.SqlClient".
                    var providerInvariantName = this.Connection.GetType().Namespace;

                    this._factory = System.Data.Common.DbProviderFactories.GetFactory(providerInvariantName);
                }

                return this._factory;
            }
        }
    }


}
