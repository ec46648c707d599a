using System.Data;

namespace Renraro.Data
{
	/// <summary>
	/// A command's connection and transaction as they were, to put back after a temporary assignment.
	/// </summary>
	public class DbCommandValues
	{
		private readonly IDbConnection _connection;
		private readonly IDbTransaction _transaction;

		public DbCommandValues(IDbCommand command)
		{
			_connection = command?.Connection;
			_transaction = command?.Transaction;
		}

		public void Assign(IDbCommand command)
		{
			if (command != null)
			{
				command.Connection = _connection;
				command.Transaction = _transaction;
			}
		}
	}
}
