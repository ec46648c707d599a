/*
 * Declares a holder of one IDbConnection and its transaction. Open returns an IDbTransaction,
 * either at DefaultIsolationLevel or at a given level, and Commit, Rollback and several Close
 * variants sit alongside it. Assign takes a command and returns DbCommandValues. Clone and both
 * Create overloads yield further controllers, and the interface extends IDisposable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

namespace Renraro.Data;

public interface IDbConTransController : IDisposable
{
	IsolationLevel DefaultIsolationLevel { get; }
	IDbConnection Connection { get; }
	IDbTransaction Open();
	void OpenConditionally();
	IDbTransaction Open(IsolationLevel iso);
	void Close();
	void CloseConditionally();
	void RollbackAndClose();
	void Commit();
	void Rollback();
	DbCommandValues Assign(IDbCommand command);
	IDbConTransController Clone();
	IDbConTransController Create(IDbConnection connection);
	IDbConTransController Create(IDbTransaction transaction);
	[SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Interface method")]
	IDbCommand CreateCommand();
	[SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Interface method")]
	IDbCommand CreateCommand(string cmdText);
	[SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Interface method")]
	DbDataAdapter CreateDataAdapter();
}
