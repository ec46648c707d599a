/*
 * The three recovery models of a SQL database, with explicit numeric values.
 */
namespace Renraro.Data;

public enum SqlDatabaseRecoveryModel
{
	Simple = 0,
	Full = 1,
	BulkLogged = 2
}
