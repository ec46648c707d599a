using System;
using System.Data;

namespace Renraro.Data
{
    /// <summary>
    /// Bundles the commands of data adapters in a single database transaction.
    /// </summary>
    public class Transaction : IDisposable
    {
        /// <summary>
        /// The underlying IDbTransaction instance.
        /// </summary>
        public IDbTransaction IDbTransaction
        {
            get { return TX; }
        }

        /// <summary>
        /// Bundle dataadapters are operations in a single database transaction.
        /// </summary>
        /// <param name="iso">The isolation level of the transaction.</param>
        /// <param name="dataAdapters">The list of dataadapters to put in the transaction.</param>
        public Transaction(IsolationLevel iso, params IDbDataAdapter[] dataAdapters)
        {
            // Needs at least one adapter whose SelectCommand already has a connection. An empty
            // array throws IndexOutOfRangeException.
            CON = dataAdapters[0].SelectCommand.Connection;

            // Commit, Rollback and Dispose close only a connection this object opened. A
            // connection the caller opened stays open.
            connectionWasClosed = CON.State == ConnectionState.Closed;

            if (connectionWasClosed)
                CON.Open();
            TX = CON.BeginTransaction(iso);

            // Only each command's Transaction is set, so the adapters' commands must already use
            // this same connection.
            foreach (IDbDataAdapter dataAdapter in dataAdapters)
                Include(dataAdapter);
        }

        /// <summary>
        /// Implements IDispose interface.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed resources.
                if (disposing)
                {
                    // An uncommitted transaction is rolled back on dispose, so a using block left
                    // without Commit undoes the work.
                    if (!committed)
                        Rollback();
                        
                    TX.Dispose();
                    
                    if(connectionWasClosed && CON.State!=ConnectionState.Closed)
                        CON.Close();
                }
            }
            // Set unconditionally, so repeated Dispose calls do nothing.
            disposed = true;
        }

        /// <summary>
        /// Includes a command in the transaction.
        /// </summary>
        /// <param name="command">The command to include.</param>
        public void Include(IDbCommand command)
        {
            // A command already bound to a connection keeps it.
            if (command.Connection == null)
                command.Connection = CON;
            command.Transaction = TX;
        }

        /// <summary>
        /// Includes a data adapter commands in the transaction.
        /// </summary>
        /// <param name="dataAdapter">The data adapter whose commands to include.</param>
        public void Include(IDbDataAdapter dataAdapter)
        {
            if (dataAdapter.SelectCommand != null) dataAdapter.SelectCommand.Transaction = TX;
            if (dataAdapter.InsertCommand != null) dataAdapter.InsertCommand.Transaction = TX;
            if (dataAdapter.UpdateCommand != null) dataAdapter.UpdateCommand.Transaction = TX;
            if (dataAdapter.DeleteCommand != null) dataAdapter.DeleteCommand.Transaction = TX;
        }

        public void Commit()
        {
            TX.Commit();

            if (connectionWasClosed)
                CON.Close();
            // Stops Dispose from rolling back a committed transaction.
            committed = true;
        }
        
        public void Rollback()
        {
            TX.Rollback();
            
            if (connectionWasClosed)
                CON.Close();
            // Stops Dispose from rolling back a completed transaction again.
            committed = true;
        }

        private IDbConnection CON;
        private IDbTransaction TX;

        private bool connectionWasClosed;
        private bool disposed;
        private bool committed;
    }
}
