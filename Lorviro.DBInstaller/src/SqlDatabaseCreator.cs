/*
 * Builds a SQL Server CREATE DATABASE script from the configured data file path, log file path,
 * collation and recovery model, then runs that script on the server named by a connection string.
 * The constructor connects once to read server details into Info. createSql later uses those
 * details to choose between ALTER DATABASE statements and sp_dboption calls. Create checks for an
 * existing database through Exists, splits the finished script on GO lines and sends each batch
 * through one shared SqlCommand. That command and its connection are shared by every method, and
 * openConnection and closeConnection record whether the connection was already open in one field,
 * so calls on an instance are meant to run one at a time.
 */
using Microsoft.Data.SqlClient;
using Renraro;
using Renraro.Data;
using System;
using System.Data;
using System.Text;
using System.Threading;

namespace Lorviro.DBInstaller {
	/// <summary>
	/// Allows the database to be created on the server using the supplied connection string.
	/// </summary>
	public class SqlDatabaseCreator {
		/// <summary>
		/// Create splits the script on this CRLF-GO-CRLF text, and on LF-GO-LF for the verbatim
		/// blocks below, because GO is a client-side batch separator that SQL Server itself would
		/// reject.
		/// </summary>
		private const string GO = "\r\nGO\r\n";
		/// <summary>
		/// Create watches this token in two places: between batches, and through
		/// registerCancellation while a batch is running. With the default token nothing ever
		/// cancels, so Create runs every batch to the end or to the first error.
		/// </summary>
		private readonly CancellationToken _cancellationToken;
		/// <summary>
		/// Backing field for RecoveryModel. It holds the enum's default value until the property is
		/// set, and createSql reads it only through the property.
		/// </summary>
		private SqlDatabaseRecoveryModel recoveryModel;
		/// <summary>
		/// Each openConnection call sets this to whether the connection was already open, and the
		/// matching closeConnection reads it. Because there is a single field, a second
		/// openConnection before the first close replaces the earlier answer.
		/// </summary>
		private bool wasOpen;
		/// <summary>
		/// The one command used for every query and batch. The constructor sets its Connection, and
		/// Exists, Create, readInfo and the cancellation callback all act on this same object.
		/// </summary>
		private SqlCommand CMD = new SqlCommand();
		/// <summary>
		/// Kept as an empty string rather than null, so createSql's comparisons with "" mean that
		/// no log file location was chosen.
		/// </summary>
		private string logPath = "";
		/// <summary>
		/// Kept as an empty string rather than null, so createSql's comparisons with "" mean that
		/// no data file location was chosen.
		/// </summary>
		private string dataPath = "";
		/// <summary>
		/// An empty value, or the value equal to Collations[0], means createSql writes no COLLATE
		/// clause.
		/// </summary>
		private string collation = "";

		/// <summary>
		/// Opens a connection right away through readInfo, so a bad connection string or an
		/// unreachable server makes the constructor throw. The connection is closed again before
		/// the constructor returns.
		/// </summary>
		public SqlDatabaseCreator(string connectionString, CancellationToken cancellationToken = default) {
			CMD.Connection = new SqlConnection(connectionString);
			_cancellationToken = cancellationToken;
			// Info must be filled before Create is called, because createSql reads
			// Info.SqlServerVersion and Info.IsOnAzure to pick the option statements.
			readInfo();
		}

		private void readInfo() {
			try {
				openConnection();
				// SqlServerVersionInfo receives the command while its connection is open. The
				// finally block closes the connection even when reading the version fails, so a
				// failed constructor leaves no connection open.
				Info = new SqlServerVersionInfo(CMD);
			} finally {
				closeConnection();
			}
		}

		/// <summary>
		/// Set only by readInfo in the constructor, so for the life of the instance it describes
		/// the server as it was at construction.
		/// </summary>
		public SqlServerVersionInfo Info { get; private set; }

		/// <summary>
		/// Check if the specified database exists.
		/// </summary>
		public bool Exists(string databaseName) {
			// Opens the shared connection, or reuses it if it is already open, and restores that
			// state in the finally block.
			try {
				openConnection();
				StringBuilder b = new StringBuilder();
				// The name is sent as a bound parameter rather than pasted into the SQL text, so
				// quotes or brackets in a name cannot change the query.
				b.Append("SELECT name FROM master.dbo.sysdatabases WHERE name = @databaseName");
				// The command is shared, so any parameters left on it are cleared first, leaving
				// @databaseName as the only one bound.
				CMD.Parameters.Clear();
				// A null name is sent as an empty string, so the parameter always has a string
				// value.
				CMD.Parameters.AddWithValue("@databaseName", databaseName ?? "");
				CMD.CommandText = b.ToString();
				// ExecuteScalar returns null when the query yields no row. A true result therefore
				// means some sysdatabases row has a name equal to the parameter under the server's
				// own comparison rules.
				return CMD.ExecuteScalar() != null;
			} finally {
				// Clearing the parameters again means the batches Create later runs on the same
				// command carry no leftover parameter.
				CMD.Parameters.Clear();
				closeConnection();
			}
		}

		/// <summary>
		/// Create the specified database. If overwriteIfExists is true, the check for an existing database is skipped.
		/// </summary>
		public void Create(string databaseName, bool overwriteIfExists) {
			// Only leading and trailing spaces and brackets are removed, so " [Lorviro] " becomes
			// "Lorviro". The script adds its own brackets around the name.
			databaseName = databaseName.Trim(new char[] { ' ', '[', ']' });
			// Exists opens and closes its own connection before the script is built. When
			// overwriteIfExists is true no check is made and nothing here drops an existing
			// database, so the CREATE DATABASE batch is sent and the server's answer decides the
			// outcome.
			if(overwriteIfExists == false && Exists(databaseName)) {
				throw new PException(string.Format("The database '{0}' already exists!", databaseName));
			}
			// createSql can throw before any connection is opened, for example when LogPath is set
			// without DataPath.
			SqlBuilder sql = createSql(databaseName);
			// Both separators are used because the GO constant uses CRLF while the verbatim blocks
			// carry the source file's line breaks. For example, "A\r\nGO\r\nB\nGO\n" splits into
			// "A" and "B". Empty pieces between adjacent separators are dropped by
			// RemoveEmptyEntries.
			string[] scripts = sql.StringBuilder.ToString().Split(new string[] { GO, "\nGO\n" }, StringSplitOptions.RemoveEmptyEntries);
			try {
				openConnection();
				// Gives each batch up to 180 seconds. The value is set on the shared command, so
				// it stays in effect for commands this instance runs later.
				CMD.CommandTimeout = 180;
				// The registration lasts only as long as the loop. Disposing it afterwards means a
				// later cancel no longer calls Cancel on the command while it does other work.
				using(registerCancellation()) {
					foreach(string script in scripts) {
						// Pieces that hold only line breaks or spaces survive RemoveEmptyEntries,
						// so they are skipped here rather than sent as empty batches.
						if(script.Trim() == "")
							continue;
						// Checked before each batch, so a cancel that arrives between batches
						// throws OperationCanceledException and no further batch is sent. Batches
						// that already ran stay applied, because each one runs on its own and no
						// transaction is used here.
						_cancellationToken.ThrowIfCancellationRequested();
						CMD.CommandText = script;
						// A server error throws out of the loop and the remaining batches are not
						// sent. The finally block still closes the connection if this method
						// opened it.
						CMD.ExecuteNonQuery();
					}
				}
			} finally {
				closeConnection();
			}
		}

		/// <summary>
		/// Create the specified database. Throws an exception if the database already exists.
		/// </summary>
		public void Create(string databaseName) {
			// Passing false means an existing database makes Create throw PException before any
			// script is run.
			Create(databaseName, false);
		}

		/// <summary>
		/// Construct the SQL script that will create the database.
		/// </summary>
		private SqlBuilder createSql(string databaseName) {
			// A log file location requires a data file location, and this check runs before
			// anything is built. Because the setters turn null into "", only the empty string
			// counts as unset.
			if(this.DataPath == "" && this.LogPath != "") {
				throw new PException("Cannot specify a LogDirectory without specifying a DataDirectory!");
			}
			// 5000 is only the initial capacity; the builder grows as the option blocks are
			// appended.
			SqlBuilder sql = new SqlBuilder(5000);
			// The name is written as a placeholder here and in every appender, and the real name
			// is substituted once at the end.
			sql.AppendLine("CREATE DATABASE [<~DATABASENAME~>]");
			if(this.DataPath != "") {
				// Single quotes are doubled so that a path containing an apostrophe stays inside
				// the N'...' literal. For example, C:\Data's\x.mdf becomes C:\Data''s\x.mdf.
				sql.AppendLineFormat("ON (NAME = N'<~DATABASENAME~>_Data', FILENAME = N'{0}')", DataPath.Replace("'", "''"));
			}
			if(this.LogPath != "") {
				// Uses the same quote doubling as the data path. Given the check above, this
				// clause is only reached when a data path is also set.
				sql.AppendLineFormat("LOG ON (NAME = N'<~DATABASENAME~>_Log', FILENAME = N'{0}')", LogPath.Replace("'", "''"));
			}
			// Entry 0 of Collations is the "(Server default)" item. Choosing it, or leaving
			// Collation empty, leaves out the clause so the server default applies. Any other
			// value is appended exactly as it stands.
			if(Collation != "" && Collation != Collations[0]) {
				sql.Append("COLLATE " + Collation);
			}
			// This GO ends the CREATE DATABASE batch. Its leading CRLF also ends the COLLATE text,
			// which was added with Append rather than AppendLine.
			sql.Append(GO);
			// A major version of 9 or lower takes the sp_dboption path, and anything newer takes
			// ALTER DATABASE statements. The version comes from Info, which the constructor read.
			if(this.Info.SqlServerVersion.Major <= 9) {
				sql_appendForSql2005(sql);
			} else {
				sql_appendForSql2012(sql);
			}

			// The placeholder is replaced only once every part has been appended, so each appender
			// writes the placeholder and never the name. It lands in both bracketed identifiers
			// and N'...' literals. For example, "Lorviro" yields [Lorviro] and N'Lorviro_Data'.
			sql.StringBuilder.Replace("[<~DATABASENAME~>]", "[" + databaseName.Replace("]", "]]") + "]");
			// Every placeholder still left sits inside an N'...' literal, so single quotes are
			// doubled here. For example, Sales'24 gives N'Sales''24_Data'.
			sql.StringBuilder.Replace("<~DATABASENAME~>", databaseName.Replace("'", "''"));
			return sql;
		}

		/// <summary>
		/// Appends the option batches used for servers above major version 9 as ALTER DATABASE ...
		/// SET statements. The GO lines inside the verbatim strings split apart again in Create
		/// just like the constant.
		/// </summary>
		private void sql_appendForSql2012(SqlBuilder sql) {
			sql.Append(@"
ALTER DATABASE [<~DATABASENAME~>] SET AUTO_CLOSE OFF
GO
");
			// On Azure the recovery model statement is left out completely, and the other option
			// batches are still appended.
			if(!this.Info.IsOnAzure) {
				// neither Azure SQL DB Single Instance nor Elastic Pool support the modification of the recovery model
				// https://learn.microsoft.com/en-us/azure/azure-sql/database/recovery-using-backups?view=azuresql-db&tabs=single-database#backup-storage-costs-for-azure-sql-database-and-azure-sql-managed-instance
				switch(this.RecoveryModel) {
					// Each case maps one enum value to its SET RECOVERY keyword. A RecoveryModel
					// value outside these three cases adds no recovery statement at all.
					case SqlDatabaseRecoveryModel.Simple:
						sql.AppendLine("ALTER DATABASE [<~DATABASENAME~>] SET RECOVERY SIMPLE");
						break;
					case SqlDatabaseRecoveryModel.BulkLogged:
						sql.AppendLine("ALTER DATABASE [<~DATABASENAME~>] SET RECOVERY BULK_LOGGED");
						break;
					case SqlDatabaseRecoveryModel.Full:
						sql.AppendLine("ALTER DATABASE [<~DATABASENAME~>] SET RECOVERY FULL");
						break;
				}
			}
			// This block starts with a GO so that the recovery statement, added by AppendLine,
			// becomes a batch of its own. When no recovery statement was added, the extra GO
			// yields only an empty or blank piece, which Create drops.
			sql.Append(@"
GO
ALTER DATABASE [<~DATABASENAME~>] SET TORN_PAGE_DETECTION ON
GO
ALTER DATABASE [<~DATABASENAME~>] SET READ_WRITE
GO
ALTER DATABASE [<~DATABASENAME~>] SET MULTI_USER
GO
ALTER DATABASE [<~DATABASENAME~>] SET AUTO_SHRINK ON
GO
ALTER DATABASE [<~DATABASENAME~>] SET ANSI_NULL_DEFAULT OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET ANSI_NULLS OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET RECURSIVE_TRIGGERS OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET CONCAT_NULL_YIELDS_NULL OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET CURSOR_CLOSE_ON_COMMIT OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET QUOTED_IDENTIFIER OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET ANSI_WARNINGS OFF
GO
ALTER DATABASE [<~DATABASENAME~>] SET AUTO_CREATE_STATISTICS ON
GO
ALTER DATABASE [<~DATABASENAME~>] SET AUTO_UPDATE_STATISTICS ON
GO
");

		}

		/// <summary>
		/// Appends the same settings for servers of major version 9 or lower as sp_dboption calls.
		/// Each call passes the name as an N'...' literal, so the quote-doubled replacement in
		/// createSql applies to it.
		/// </summary>
		private void sql_appendForSql2005(SqlBuilder sql) {
			sql.Append(@"
exec sp_dboption N'<~DATABASENAME~>', N'autoclose', N'false'
GO
");
			// bulkcopy is true only for BulkLogged, and trunc. log is true only for Simple, so
			// Full sets both to false. For example, Simple gives bulkcopy false and trunc. log
			// true.
			string bulkCopy = RecoveryModel == SqlDatabaseRecoveryModel.BulkLogged ? "true" : "false";
			string truncLog = RecoveryModel == SqlDatabaseRecoveryModel.Simple ? "true" : "false";
			// AppendFormat fills {0} and {1}. The placeholder text contains no braces, so it
			// passes through formatting unchanged and is replaced later.
			sql.AppendFormat(@"
exec sp_dboption N'<~DATABASENAME~>', N'bulkcopy', N'{0}'
GO
exec sp_dboption N'<~DATABASENAME~>', N'trunc. log', N'{1}'
GO
", bulkCopy, truncLog);

			// In the final batch, the server evaluates the @@microsoftversion test, so whether the
			// db chaining call runs is decided on the server rather than in C#.
			sql.Append(@"
exec sp_dboption N'<~DATABASENAME~>', N'torn page detection', N'true'
GO
exec sp_dboption N'<~DATABASENAME~>', N'read only', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'dbo use', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'single', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'autoshrink', N'true'
GO
exec sp_dboption N'<~DATABASENAME~>', N'ANSI null default', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'recursive triggers', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'ANSI nulls', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'concat null yields null', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'cursor close on commit', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'default to local cursor', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'quoted identifier', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'ANSI warnings', N'false'
GO
exec sp_dboption N'<~DATABASENAME~>', N'auto create statistics', N'true'
GO
exec sp_dboption N'<~DATABASENAME~>', N'auto update statistics', N'true'
GO
if( ( (@@microsoftversion / power(2, 24) = 8) and (@@microsoftversion & 0xffff >= 724) ) or ( (@@microsoftversion / power(2, 24) = 7) and (@@microsoftversion & 0xffff >= 1082) ) )
    exec sp_dboption N'<~DATABASENAME~>', N'db chaining', N'false'
GO
");
		}// appendForSql2005 //

		/// <summary>
		/// Setting the value it already holds returns early. createSql reads this value in both
		/// appenders, and on Azure it has no effect in the newer-version path.
		/// </summary>
		public SqlDatabaseRecoveryModel RecoveryModel {
			get { return recoveryModel; }
			set {
				if(recoveryModel == value)
					return;
				recoveryModel = value;
			}
		}

		/// <summary>
		/// A null value becomes "", so createSql's empty-string tests mean unset. Setting LogPath
		/// while DataPath stays empty makes createSql throw.
		/// </summary>
		public string LogPath {
			get { return logPath; }
			set {
				if(logPath == value) {
					return;
				}
				if(null == value) {
					value = "";
				}
				logPath = value;
			}
		}

		/// <summary>
		/// A null value becomes "". With DataPath alone, the script writes only the ON clause and
		/// gives no LOG ON clause.
		/// </summary>
		public string DataPath {
			get { return dataPath; }
			set {
				if(dataPath == value) {
					return;
				}
				if(null == value) {
					value = "";
				}
				this.dataPath = value;
			}
		}


		/// <summary>
		/// The value is stored exactly as given. createSql writes a COLLATE clause for any value
		/// other than "" or Collations[0].
		/// </summary>
		public string Collation {
			get { return collation; }
			set {
				if(collation == value) {
					return;
				}
				collation = value;
			}
		}



		/// <summary>
		/// Tests the Open flag in State and records the result, so the matching closeConnection
		/// closes only a connection that this call opened.
		/// </summary>
		private void openConnection() {
			wasOpen = (CMD.Connection.State & ConnectionState.Open) > 0;
			if(wasOpen == false) {
				CMD.Connection.Open();
			}
		}

		/// <summary>
		/// Closing is skipped when the connection was already open at the last openConnection,
		/// which leaves its state as it was found.
		/// </summary>
		private void closeConnection() {
			if(wasOpen == false) {
				CMD.Connection.Close();
			}
		}

		/// <summary>
		/// CancellationToken runs the callback on the thread that cancels the token, or immediately
		/// if the token is already cancelled. CMD.Cancel asks the server to stop the batch
		/// currently running, which then makes ExecuteNonQuery throw. With no batch running the
		/// call does nothing, and the next ThrowIfCancellationRequested stops the loop.
		/// </summary>
		private IDisposable registerCancellation() {
			return _cancellationToken.Register(() => {
				try {
					// ObjectDisposedException is swallowed so that a cancel arriving after the
					// command or its connection was disposed does not throw from the token's
					// Cancel call.
					CMD.Cancel();
				} catch(ObjectDisposedException) { }
			});
		}

		/// <summary>
		/// Entry 0 is a display placeholder, not a collation name, and createSql treats it the same
		/// as an empty Collation. Every other entry is passed to COLLATE exactly as written.
		/// </summary>
		static string[] collations = new string[] {
			"(Server default)",
		"Albanian_BIN",
		"Albanian_CI_AI",
		"Albanian_CI_AI_WS",
		"Albanian_CI_AI_KS",
		"Albanian_CI_AI_KS_WS",
		"Albanian_CI_AS",
		"Albanian_CI_AS_WS",
		"Albanian_CI_AS_KS",
		"Albanian_CI_AS_KS_WS",
		"Albanian_CS_AI",
		"Albanian_CS_AI_WS",
		"Albanian_CS_AI_KS",
		"Albanian_CS_AI_KS_WS",
		"Albanian_CS_AS",
		"Albanian_CS_AS_WS",
		"Albanian_CS_AS_KS",
		"Albanian_CS_AS_KS_WS",
		"Arabic_BIN",
		"Arabic_CI_AI",
		"Arabic_CI_AI_WS",
		"Arabic_CI_AI_KS",
		"Arabic_CI_AI_KS_WS",
		"Arabic_CI_AS",
		"Arabic_CI_AS_WS",
		"Arabic_CI_AS_KS",
		"Arabic_CI_AS_KS_WS",
		"Arabic_CS_AI",
		"Arabic_CS_AI_WS",
		"Arabic_CS_AI_KS",
		"Arabic_CS_AI_KS_WS",
		"Arabic_CS_AS",
		"Arabic_CS_AS_WS",
		"Arabic_CS_AS_KS",
		"Arabic_CS_AS_KS_WS",
		"Chinese_PRC_BIN",
		"Chinese_PRC_CI_AI",
		"Chinese_PRC_CI_AI_WS",
		"Chinese_PRC_CI_AI_KS",
		"Chinese_PRC_CI_AI_KS_WS",
		"Chinese_PRC_CI_AS",
		"Chinese_PRC_CI_AS_WS",
		"Chinese_PRC_CI_AS_KS",
		"Chinese_PRC_CI_AS_KS_WS",
		"Chinese_PRC_CS_AI",
		"Chinese_PRC_CS_AI_WS",
		"Chinese_PRC_CS_AI_KS",
		"Chinese_PRC_CS_AI_KS_WS",
		"Chinese_PRC_CS_AS",
		"Chinese_PRC_CS_AS_WS",
		"Chinese_PRC_CS_AS_KS",
		"Chinese_PRC_CS_AS_KS_WS",
		"Chinese_PRC_Stroke_BIN",
		"Chinese_PRC_Stroke_CI_AI",
		"Chinese_PRC_Stroke_CI_AI_WS",
		"Chinese_PRC_Stroke_CI_AI_KS",
		"Chinese_PRC_Stroke_CI_AI_KS_WS",
		"Chinese_PRC_Stroke_CI_AS",
		"Chinese_PRC_Stroke_CI_AS_WS",
		"Chinese_PRC_Stroke_CI_AS_KS",
		"Chinese_PRC_Stroke_CI_AS_KS_WS",
		"Chinese_PRC_Stroke_CS_AI",
		"Chinese_PRC_Stroke_CS_AI_WS",
		"Chinese_PRC_Stroke_CS_AI_KS",
		"Chinese_PRC_Stroke_CS_AI_KS_WS",
		"Chinese_PRC_Stroke_CS_AS",
		"Chinese_PRC_Stroke_CS_AS_WS",
		"Chinese_PRC_Stroke_CS_AS_KS",
		"Chinese_PRC_Stroke_CS_AS_KS_WS",
		"Chinese_Taiwan_Bopomofo_BIN",
		"Chinese_Taiwan_Bopomofo_CI_AI",
		"Chinese_Taiwan_Bopomofo_CI_AI_WS",
		"Chinese_Taiwan_Bopomofo_CI_AI_KS",
		"Chinese_Taiwan_Bopomofo_CI_AI_KS_WS",
		"Chinese_Taiwan_Bopomofo_CI_AS",
		"Chinese_Taiwan_Bopomofo_CI_AS_WS",
		"Chinese_Taiwan_Bopomofo_CI_AS_KS",
		"Chinese_Taiwan_Bopomofo_CI_AS_KS_WS",
		"Chinese_Taiwan_Bopomofo_CS_AI",
		"Chinese_Taiwan_Bopomofo_CS_AI_WS",
		"Chinese_Taiwan_Bopomofo_CS_AI_KS",
		"Chinese_Taiwan_Bopomofo_CS_AI_KS_WS",
		"Chinese_Taiwan_Bopomofo_CS_AS",
		"Chinese_Taiwan_Bopomofo_CS_AS_WS",
		"Chinese_Taiwan_Bopomofo_CS_AS_KS",
		"Chinese_Taiwan_Bopomofo_CS_AS_KS_WS",
		"Chinese_Taiwan_Stroke_BIN",
		"Chinese_Taiwan_Stroke_CI_AI",
		"Chinese_Taiwan_Stroke_CI_AI_WS",
		"Chinese_Taiwan_Stroke_CI_AI_KS",
		"Chinese_Taiwan_Stroke_CI_AI_KS_WS",
		"Chinese_Taiwan_Stroke_CI_AS",
		"Chinese_Taiwan_Stroke_CI_AS_WS",
		"Chinese_Taiwan_Stroke_CI_AS_KS",
		"Chinese_Taiwan_Stroke_CI_AS_KS_WS",
		"Chinese_Taiwan_Stroke_CS_AI",
		"Chinese_Taiwan_Stroke_CS_AI_WS",
		"Chinese_Taiwan_Stroke_CS_AI_KS",
		"Chinese_Taiwan_Stroke_CS_AI_KS_WS",
		"Chinese_Taiwan_Stroke_CS_AS",
		"Chinese_Taiwan_Stroke_CS_AS_WS",
		"Chinese_Taiwan_Stroke_CS_AS_KS",
		"Chinese_Taiwan_Stroke_CS_AS_KS_WS",
		"Croatian_BIN",
		"Croatian_CI_AI",
		"Croatian_CI_AI_WS",
		"Croatian_CI_AI_KS",
		"Croatian_CI_AI_KS_WS",
		"Croatian_CI_AS",
		"Croatian_CI_AS_WS",
		"Croatian_CI_AS_KS",
		"Croatian_CI_AS_KS_WS",
		"Croatian_CS_AI",
		"Croatian_CS_AI_WS",
		"Croatian_CS_AI_KS",
		"Croatian_CS_AI_KS_WS",
		"Croatian_CS_AS",
		"Croatian_CS_AS_WS",
		"Croatian_CS_AS_KS",
		"Croatian_CS_AS_KS_WS",
		"Cyrillic_General_BIN",
		"Cyrillic_General_CI_AI",
		"Cyrillic_General_CI_AI_WS",
		"Cyrillic_General_CI_AI_KS",
		"Cyrillic_General_CI_AI_KS_WS",
		"Cyrillic_General_CI_AS",
		"Cyrillic_General_CI_AS_WS",
		"Cyrillic_General_CI_AS_KS",
		"Cyrillic_General_CI_AS_KS_WS",
		"Cyrillic_General_CS_AI",
		"Cyrillic_General_CS_AI_WS",
		"Cyrillic_General_CS_AI_KS",
		"Cyrillic_General_CS_AI_KS_WS",
		"Cyrillic_General_CS_AS",
		"Cyrillic_General_CS_AS_WS",
		"Cyrillic_General_CS_AS_KS",
		"Cyrillic_General_CS_AS_KS_WS",
		"Czech_BIN",
		"Czech_CI_AI",
		"Czech_CI_AI_WS",
		"Czech_CI_AI_KS",
		"Czech_CI_AI_KS_WS",
		"Czech_CI_AS",
		"Czech_CI_AS_WS",
		"Czech_CI_AS_KS",
		"Czech_CI_AS_KS_WS",
		"Czech_CS_AI",
		"Czech_CS_AI_WS",
		"Czech_CS_AI_KS",
		"Czech_CS_AI_KS_WS",
		"Czech_CS_AS",
		"Czech_CS_AS_WS",
		"Czech_CS_AS_KS",
		"Czech_CS_AS_KS_WS",
		"Danish_Norwegian_BIN",
		"Danish_Norwegian_CI_AI",
		"Danish_Norwegian_CI_AI_WS",
		"Danish_Norwegian_CI_AI_KS",
		"Danish_Norwegian_CI_AI_KS_WS",
		"Danish_Norwegian_CI_AS",
		"Danish_Norwegian_CI_AS_WS",
		"Danish_Norwegian_CI_AS_KS",
		"Danish_Norwegian_CI_AS_KS_WS",
		"Danish_Norwegian_CS_AI",
		"Danish_Norwegian_CS_AI_WS",
		"Danish_Norwegian_CS_AI_KS",
		"Danish_Norwegian_CS_AI_KS_WS",
		"Danish_Norwegian_CS_AS",
		"Danish_Norwegian_CS_AS_WS",
		"Danish_Norwegian_CS_AS_KS",
		"Danish_Norwegian_CS_AS_KS_WS",
		"Estonian_BIN",
		"Estonian_CI_AI",
		"Estonian_CI_AI_WS",
		"Estonian_CI_AI_KS",
		"Estonian_CI_AI_KS_WS",
		"Estonian_CI_AS",
		"Estonian_CI_AS_WS",
		"Estonian_CI_AS_KS",
		"Estonian_CI_AS_KS_WS",
		"Estonian_CS_AI",
		"Estonian_CS_AI_WS",
		"Estonian_CS_AI_KS",
		"Estonian_CS_AI_KS_WS",
		"Estonian_CS_AS",
		"Estonian_CS_AS_WS",
		"Estonian_CS_AS_KS",
		"Estonian_CS_AS_KS_WS",
		"Finnish_Swedish_BIN",
		"Finnish_Swedish_CI_AI",
		"Finnish_Swedish_CI_AI_WS",
		"Finnish_Swedish_CI_AI_KS",
		"Finnish_Swedish_CI_AI_KS_WS",
		"Finnish_Swedish_CI_AS",
		"Finnish_Swedish_CI_AS_WS",
		"Finnish_Swedish_CI_AS_KS",
		"Finnish_Swedish_CI_AS_KS_WS",
		"Finnish_Swedish_CS_AI",
		"Finnish_Swedish_CS_AI_WS",
		"Finnish_Swedish_CS_AI_KS",
		"Finnish_Swedish_CS_AI_KS_WS",
		"Finnish_Swedish_CS_AS",
		"Finnish_Swedish_CS_AS_WS",
		"Finnish_Swedish_CS_AS_KS",
		"Finnish_Swedish_CS_AS_KS_WS",
		"French_BIN",
		"French_CI_AI",
		"French_CI_AI_WS",
		"French_CI_AI_KS",
		"French_CI_AI_KS_WS",
		"French_CI_AS",
		"French_CI_AS_WS",
		"French_CI_AS_KS",
		"French_CI_AS_KS_WS",
		"French_CS_AI",
		"French_CS_AI_WS",
		"French_CS_AI_KS",
		"French_CS_AI_KS_WS",
		"French_CS_AS",
		"French_CS_AS_WS",
		"French_CS_AS_KS",
		"French_CS_AS_KS_WS",
		"Georgian_Modern_sort_BIN",
		"Georgian_Modern_sort_CI_AI",
		"Georgian_Modern_sort_CI_AI_WS",
		"Georgian_Modern_sort_CI_AI_KS",
		"Georgian_Modern_sort_CI_AI_KS_WS",
		"Georgian_Modern_sort_CI_AS",
		"Georgian_Modern_sort_CI_AS_WS",
		"Georgian_Modern_sort_CI_AS_KS",
		"Georgian_Modern_sort_CI_AS_KS_WS",
		"Georgian_Modern_sort_CS_AI",
		"Georgian_Modern_sort_CS_AI_WS",
		"Georgian_Modern_sort_CS_AI_KS",
		"Georgian_Modern_sort_CS_AI_KS_WS",
		"Georgian_Modern_sort_CS_AS",
		"Georgian_Modern_sort_CS_AS_WS",
		"Georgian_Modern_sort_CS_AS_KS",
		"Georgian_Modern_sort_CS_AS_KS_WS",
		"German_PhoneBook_BIN",
		"German_PhoneBook_CI_AI",
		"German_PhoneBook_CI_AI_WS",
		"German_PhoneBook_CI_AI_KS",
		"German_PhoneBook_CI_AI_KS_WS",
		"German_PhoneBook_CI_AS",
		"German_PhoneBook_CI_AS_WS",
		"German_PhoneBook_CI_AS_KS",
		"German_PhoneBook_CI_AS_KS_WS",
		"German_PhoneBook_CS_AI",
		"German_PhoneBook_CS_AI_WS",
		"German_PhoneBook_CS_AI_KS",
		"German_PhoneBook_CS_AI_KS_WS",
		"German_PhoneBook_CS_AS",
		"German_PhoneBook_CS_AS_WS",
		"German_PhoneBook_CS_AS_KS",
		"German_PhoneBook_CS_AS_KS_WS",
		"Greek_BIN",
		"Greek_CI_AI",
		"Greek_CI_AI_WS",
		"Greek_CI_AI_KS",
		"Greek_CI_AI_KS_WS",
		"Greek_CI_AS",
		"Greek_CI_AS_WS",
		"Greek_CI_AS_KS",
		"Greek_CI_AS_KS_WS",
		"Greek_CS_AI",
		"Greek_CS_AI_WS",
		"Greek_CS_AI_KS",
		"Greek_CS_AI_KS_WS",
		"Greek_CS_AS",
		"Greek_CS_AS_WS",
		"Greek_CS_AS_KS",
		"Greek_CS_AS_KS_WS",
		"Hebrew_BIN",
		"Hebrew_CI_AI",
		"Hebrew_CI_AI_WS",
		"Hebrew_CI_AI_KS",
		"Hebrew_CI_AI_KS_WS",
		"Hebrew_CI_AS",
		"Hebrew_CI_AS_WS",
		"Hebrew_CI_AS_KS",
		"Hebrew_CI_AS_KS_WS",
		"Hebrew_CS_AI",
		"Hebrew_CS_AI_WS",
		"Hebrew_CS_AI_KS",
		"Hebrew_CS_AI_KS_WS",
		"Hebrew_CS_AS",
		"Hebrew_CS_AS_WS",
		"Hebrew_CS_AS_KS",
		"Hebrew_CS_AS_KS_WS",
		"Hindi_BIN",
		"Hindi_CI_AI",
		"Hindi_CI_AI_WS",
		"Hindi_CI_AI_KS",
		"Hindi_CI_AI_KS_WS",
		"Hindi_CI_AS",
		"Hindi_CI_AS_WS",
		"Hindi_CI_AS_KS",
		"Hindi_CI_AS_KS_WS",
		"Hindi_CS_AI",
		"Hindi_CS_AI_WS",
		"Hindi_CS_AI_KS",
		"Hindi_CS_AI_KS_WS",
		"Hindi_CS_AS",
		"Hindi_CS_AS_WS",
		"Hindi_CS_AS_KS",
		"Hindi_CS_AS_KS_WS",
		"Hungarian_BIN",
		"Hungarian_CI_AI",
		"Hungarian_CI_AI_WS",
		"Hungarian_CI_AI_KS",
		"Hungarian_CI_AI_KS_WS",
		"Hungarian_CI_AS",
		"Hungarian_CI_AS_WS",
		"Hungarian_CI_AS_KS",
		"Hungarian_CI_AS_KS_WS",
		"Hungarian_CS_AI",
		"Hungarian_CS_AI_WS",
		"Hungarian_CS_AI_KS",
		"Hungarian_CS_AI_KS_WS",
		"Hungarian_CS_AS",
		"Hungarian_CS_AS_WS",
		"Hungarian_CS_AS_KS",
		"Hungarian_CS_AS_KS_WS",
		"Hungarian_Technical_BIN",
		"Hungarian_Technical_CI_AI",
		"Hungarian_Technical_CI_AI_WS",
		"Hungarian_Technical_CI_AI_KS",
		"Hungarian_Technical_CI_AI_KS_WS",
		"Hungarian_Technical_CI_AS",
		"Hungarian_Technical_CI_AS_WS",
		"Hungarian_Technical_CI_AS_KS",
		"Hungarian_Technical_CI_AS_KS_WS",
		"Hungarian_Technical_CS_AI",
		"Hungarian_Technical_CS_AI_WS",
		"Hungarian_Technical_CS_AI_KS",
		"Hungarian_Technical_CS_AI_KS_WS",
		"Hungarian_Technical_CS_AS",
		"Hungarian_Technical_CS_AS_WS",
		"Hungarian_Technical_CS_AS_KS",
		"Hungarian_Technical_CS_AS_KS_WS",
		"Icelandic_BIN",
		"Icelandic_CI_AI",
		"Icelandic_CI_AI_WS",
		"Icelandic_CI_AI_KS",
		"Icelandic_CI_AI_KS_WS",
		"Icelandic_CI_AS",
		"Icelandic_CI_AS_WS",
		"Icelandic_CI_AS_KS",
		"Icelandic_CI_AS_KS_WS",
		"Icelandic_CS_AI",
		"Icelandic_CS_AI_WS",
		"Icelandic_CS_AI_KS",
		"Icelandic_CS_AI_KS_WS",
		"Icelandic_CS_AS",
		"Icelandic_CS_AS_WS",
		"Icelandic_CS_AS_KS",
		"Icelandic_CS_AS_KS_WS",
		"Japanese_BIN",
		"Japanese_CI_AI",
		"Japanese_CI_AI_WS",
		"Japanese_CI_AI_KS",
		"Japanese_CI_AI_KS_WS",
		"Japanese_CI_AS",
		"Japanese_CI_AS_WS",
		"Japanese_CI_AS_KS",
		"Japanese_CI_AS_KS_WS",
		"Japanese_CS_AI",
		"Japanese_CS_AI_WS",
		"Japanese_CS_AI_KS",
		"Japanese_CS_AI_KS_WS",
		"Japanese_CS_AS",
		"Japanese_CS_AS_WS",
		"Japanese_CS_AS_KS",
		"Japanese_CS_AS_KS_WS",
		"Japanese_Unicode_BIN",
		"Japanese_Unicode_CI_AI",
		"Japanese_Unicode_CI_AI_WS",
		"Japanese_Unicode_CI_AI_KS",
		"Japanese_Unicode_CI_AI_KS_WS",
		"Japanese_Unicode_CI_AS",
		"Japanese_Unicode_CI_AS_WS",
		"Japanese_Unicode_CI_AS_KS",
		"Japanese_Unicode_CI_AS_KS_WS",
		"Japanese_Unicode_CS_AI",
		"Japanese_Unicode_CS_AI_WS",
		"Japanese_Unicode_CS_AI_KS",
		"Japanese_Unicode_CS_AI_KS_WS",
		"Japanese_Unicode_CS_AS",
		"Japanese_Unicode_CS_AS_WS",
		"Japanese_Unicode_CS_AS_KS",
		"Japanese_Unicode_CS_AS_KS_WS",
		"Korean_Wansung_BIN",
		"Korean_Wansung_CI_AI",
		"Korean_Wansung_CI_AI_WS",
		"Korean_Wansung_CI_AI_KS",
		"Korean_Wansung_CI_AI_KS_WS",
		"Korean_Wansung_CI_AS",
		"Korean_Wansung_CI_AS_WS",
		"Korean_Wansung_CI_AS_KS",
		"Korean_Wansung_CI_AS_KS_WS",
		"Korean_Wansung_CS_AI",
		"Korean_Wansung_CS_AI_WS",
		"Korean_Wansung_CS_AI_KS",
		"Korean_Wansung_CS_AI_KS_WS",
		"Korean_Wansung_CS_AS",
		"Korean_Wansung_CS_AS_WS",
		"Korean_Wansung_CS_AS_KS",
		"Korean_Wansung_CS_AS_KS_WS",
		"Korean_Wansung_Unicode_BIN",
		"Korean_Wansung_Unicode_CI_AI",
		"Korean_Wansung_Unicode_CI_AI_WS",
		"Korean_Wansung_Unicode_CI_AI_KS",
		"Korean_Wansung_Unicode_CI_AI_KS_WS",
		"Korean_Wansung_Unicode_CI_AS",
		"Korean_Wansung_Unicode_CI_AS_WS",
		"Korean_Wansung_Unicode_CI_AS_KS",
		"Korean_Wansung_Unicode_CI_AS_KS_WS",
		"Korean_Wansung_Unicode_CS_AI",
		"Korean_Wansung_Unicode_CS_AI_WS",
		"Korean_Wansung_Unicode_CS_AI_KS",
		"Korean_Wansung_Unicode_CS_AI_KS_WS",
		"Korean_Wansung_Unicode_CS_AS",
		"Korean_Wansung_Unicode_CS_AS_WS",
		"Korean_Wansung_Unicode_CS_AS_KS",
		"Korean_Wansung_Unicode_CS_AS_KS_WS",
		"Latin1_General_BIN",
		"Latin1_General_CI_AI",
		"Latin1_General_CI_AI_WS",
		"Latin1_General_CI_AI_KS",
		"Latin1_General_CI_AI_KS_WS",
		"Latin1_General_CI_AS",
		"Latin1_General_CI_AS_WS",
		"Latin1_General_CI_AS_KS",
		"Latin1_General_CI_AS_KS_WS",
		"Latin1_General_CS_AI",
		"Latin1_General_CS_AI_WS",
		"Latin1_General_CS_AI_KS",
		"Latin1_General_CS_AI_KS_WS",
		"Latin1_General_CS_AS",
		"Latin1_General_CS_AS_WS",
		"Latin1_General_CS_AS_KS",
		"Latin1_General_CS_AS_KS_WS",
		"Latvian_BIN",
		"Latvian_CI_AI",
		"Latvian_CI_AI_WS",
		"Latvian_CI_AI_KS",
		"Latvian_CI_AI_KS_WS",
		"Latvian_CI_AS",
		"Latvian_CI_AS_WS",
		"Latvian_CI_AS_KS",
		"Latvian_CI_AS_KS_WS",
		"Latvian_CS_AI",
		"Latvian_CS_AI_WS",
		"Latvian_CS_AI_KS",
		"Latvian_CS_AI_KS_WS",
		"Latvian_CS_AS",
		"Latvian_CS_AS_WS",
		"Latvian_CS_AS_KS",
		"Latvian_CS_AS_KS_WS",
		"Lithuanian_BIN",
		"Lithuanian_CI_AI",
		"Lithuanian_CI_AI_WS",
		"Lithuanian_CI_AI_KS",
		"Lithuanian_CI_AI_KS_WS",
		"Lithuanian_CI_AS",
		"Lithuanian_CI_AS_WS",
		"Lithuanian_CI_AS_KS",
		"Lithuanian_CI_AS_KS_WS",
		"Lithuanian_CS_AI",
		"Lithuanian_CS_AI_WS",
		"Lithuanian_CS_AI_KS",
		"Lithuanian_CS_AI_KS_WS",
		"Lithuanian_CS_AS",
		"Lithuanian_CS_AS_WS",
		"Lithuanian_CS_AS_KS",
		"Lithuanian_CS_AS_KS_WS",
		"Lithuanian_Classic_BIN",
		"Lithuanian_Classic_CI_AI",
		"Lithuanian_Classic_CI_AI_WS",
		"Lithuanian_Classic_CI_AI_KS",
		"Lithuanian_Classic_CI_AI_KS_WS",
		"Lithuanian_Classic_CI_AS",
		"Lithuanian_Classic_CI_AS_WS",
		"Lithuanian_Classic_CI_AS_KS",
		"Lithuanian_Classic_CI_AS_KS_WS",
		"Lithuanian_Classic_CS_AI",
		"Lithuanian_Classic_CS_AI_WS",
		"Lithuanian_Classic_CS_AI_KS",
		"Lithuanian_Classic_CS_AI_KS_WS",
		"Lithuanian_Classic_CS_AS",
		"Lithuanian_Classic_CS_AS_WS",
		"Lithuanian_Classic_CS_AS_KS",
		"Lithuanian_Classic_CS_AS_KS_WS",
		"Macedonian_BIN",
		"Macedonian_CI_AI",
		"Macedonian_CI_AI_WS",
		"Macedonian_CI_AI_KS",
		"Macedonian_CI_AI_KS_WS",
		"Macedonian_CI_AS",
		"Macedonian_CI_AS_WS",
		"Macedonian_CI_AS_KS",
		"Macedonian_CI_AS_KS_WS",
		"Macedonian_CS_AI",
		"Macedonian_CS_AI_WS",
		"Macedonian_CS_AI_KS",
		"Macedonian_CS_AI_KS_WS",
		"Macedonian_CS_AS",
		"Macedonian_CS_AS_WS",
		"Macedonian_CS_AS_KS",
		"Macedonian_CS_AS_KS_WS",
		"Modern_Spanish_BIN",
		"Modern_Spanish_CI_AI",
		"Modern_Spanish_CI_AI_WS",
		"Modern_Spanish_CI_AI_KS",
		"Modern_Spanish_CI_AI_KS_WS",
		"Modern_Spanish_CI_AS",
		"Modern_Spanish_CI_AS_WS",
		"Modern_Spanish_CI_AS_KS",
		"Modern_Spanish_CI_AS_KS_WS",
		"Modern_Spanish_CS_AI",
		"Modern_Spanish_CS_AI_WS",
		"Modern_Spanish_CS_AI_KS",
		"Modern_Spanish_CS_AI_KS_WS",
		"Modern_Spanish_CS_AS",
		"Modern_Spanish_CS_AS_WS",
		"Modern_Spanish_CS_AS_KS",
		"Modern_Spanish_CS_AS_KS_WS",
		"Polish_BIN",
		"Polish_CI_AI",
		"Polish_CI_AI_WS",
		"Polish_CI_AI_KS",
		"Polish_CI_AI_KS_WS",
		"Polish_CI_AS",
		"Polish_CI_AS_WS",
		"Polish_CI_AS_KS",
		"Polish_CI_AS_KS_WS",
		"Polish_CS_AI",
		"Polish_CS_AI_WS",
		"Polish_CS_AI_KS",
		"Polish_CS_AI_KS_WS",
		"Polish_CS_AS",
		"Polish_CS_AS_WS",
		"Polish_CS_AS_KS",
		"Polish_CS_AS_KS_WS",
		"Romanian_BIN",
		"Romanian_CI_AI",
		"Romanian_CI_AI_WS",
		"Romanian_CI_AI_KS",
		"Romanian_CI_AI_KS_WS",
		"Romanian_CI_AS",
		"Romanian_CI_AS_WS",
		"Romanian_CI_AS_KS",
		"Romanian_CI_AS_KS_WS",
		"Romanian_CS_AI",
		"Romanian_CS_AI_WS",
		"Romanian_CS_AI_KS",
		"Romanian_CS_AI_KS_WS",
		"Romanian_CS_AS",
		"Romanian_CS_AS_WS",
		"Romanian_CS_AS_KS",
		"Romanian_CS_AS_KS_WS",
		"Slovak_BIN",
		"Slovak_CI_AI",
		"Slovak_CI_AI_WS",
		"Slovak_CI_AI_KS",
		"Slovak_CI_AI_KS_WS",
		"Slovak_CI_AS",
		"Slovak_CI_AS_WS",
		"Slovak_CI_AS_KS",
		"Slovak_CI_AS_KS_WS",
		"Slovak_CS_AI",
		"Slovak_CS_AI_WS",
		"Slovak_CS_AI_KS",
		"Slovak_CS_AI_KS_WS",
		"Slovak_CS_AS",
		"Slovak_CS_AS_WS",
		"Slovak_CS_AS_KS",
		"Slovak_CS_AS_KS_WS",
		"Slovenian_BIN",
		"Slovenian_CI_AI",
		"Slovenian_CI_AI_WS",
		"Slovenian_CI_AI_KS",
		"Slovenian_CI_AI_KS_WS",
		"Slovenian_CI_AS",
		"Slovenian_CI_AS_WS",
		"Slovenian_CI_AS_KS",
		"Slovenian_CI_AS_KS_WS",
		"Slovenian_CS_AI",
		"Slovenian_CS_AI_WS",
		"Slovenian_CS_AI_KS",
		"Slovenian_CS_AI_KS_WS",
		"Slovenian_CS_AS",
		"Slovenian_CS_AS_WS",
		"Slovenian_CS_AS_KS",
		"Slovenian_CS_AS_KS_WS",
		"SQL_1xCompat_CP850_CI_AS",
		"SQL_AltDiction_CP1253_CS_AS",
		"SQL_AltDiction_CP850_CI_AI",
		"SQL_AltDiction_CP850_CI_AS",
		"SQL_AltDiction_CP850_CS_AS",
		"SQL_AltDiction_Pref_CP850_CI_AS",
		"SQL_Croatian_CP1250_CI_AS",
		"SQL_Croatian_CP1250_CS_AS",
		"SQL_Czech_CP1250_CI_AS",
		"SQL_Czech_CP1250_CS_AS",
		"SQL_Danish_Pref_CP1_CI_AS",
		"SQL_EBCDIC037_CP1_CS_AS",
		"SQL_EBCDIC297_CP1_CS_AS",
		"SQL_Estonian_CP1257_CI_AS",
		"SQL_Estonian_CP1257_CS_AS",
		"SQL_EBCDIC273_CP1_CS_AS",
		"SQL_EBCDIC277_CP1_CS_AS",
		"SQL_EBCDIC278_CP1_CS_AS",
		"SQL_EBCDIC280_CP1_CS_AS",
		"SQL_EBCDIC284_CP1_CS_AS",
		"SQL_EBCDIC285_CP1_CS_AS",
		"SQL_Hungarian_CP1250_CI_AS",
		"SQL_Hungarian_CP1250_CS_AS",
		"SQL_Icelandic_Pref_CP1_CI_AS",
		"SQL_Latin1_General_CP1_CI_AI",
		"SQL_Latin1_General_CP1_CI_AS",
		"SQL_Latin1_General_CP1_CS_AS",
		"SQL_Latin1_General_CP1250_CI_AS",
		"SQL_Latin1_General_CP1250_CS_AS",
		"SQL_Latin1_General_CP1251_CI_AS",
		"SQL_Latin1_General_CP1251_CS_AS",
		"SQL_Polish_CP1250_CS_AS",
		"SQL_Romanian_CP1250_CI_AS",
		"SQL_Romanian_CP1250_CS_AS",
		"SQL_Latin1_General_CP1253_CI_AI",
		"SQL_Latin1_General_CP1253_CI_AS",
		"SQL_Latin1_General_CP1253_CS_AS",
		"SQL_Latin1_General_CP1254_CI_AS",
		"SQL_Latin1_General_CP1254_CS_AS",
		"SQL_Latin1_General_CP1255_CI_AS",
		"SQL_Latin1_General_CP1255_CS_AS",
		"SQL_Latin1_General_CP1256_CI_AS",
		"SQL_Latin1_General_CP1256_CS_AS",
		"SQL_Latin1_General_CP1257_CI_AS",
		"SQL_Latin1_General_CP1257_CS_AS",
		"SQL_Latin1_General_CP437_BIN",
		"SQL_Latin1_General_CP437_CI_AI",
		"SQL_Latin1_General_CP437_CI_AS",
		"SQL_Latin1_General_CP437_CS_AS",
		"SQL_Latin1_General_CP850_BIN",
		"SQL_Latin1_General_CP850_CI_AI",
		"SQL_Latvian_CP1257_CI_AS",
		"SQL_Latvian_CP1257_CS_AS",
		"SQL_Polish_CP1250_CI_AS",
		"SQL_Latin1_General_CP850_CI_AS",
		"SQL_Latin1_General_CP850_CS_AS",
		"SQL_Latin1_General_Pref_CP1_CI_AS",
		"SQL_Latin1_General_Pref_CP437_CI_AS",
		"SQL_Latin1_General_Pref_CP850_CI_AS",
		"SQL_Lithuanian_CP1257_CI_AS",
		"SQL_Lithuanian_CP1257_CS_AS",
		"SQL_MixDiction_CP1253_CS_AS",
		"SQL_Scandinavian_CP850_CI_AS",
		"SQL_Scandinavian_CP850_CS_AS",
		"SQL_Scandinavian_Pref_CP850_CI_AS",
		"SQL_Slovak_CP1250_CI_AS",
		"SQL_Slovak_CP1250_CS_AS",
		"SQL_Slovenian_CP1250_CI_AS",
		"SQL_Slovenian_CP1250_CS_AS",
		"SQL_SwedishPhone_Pref_CP1_CI_AS",
		"SQL_SwedishStd_Pref_CP1_CI_AS",
		"SQL_Ukrainian_CP1251_CI_AS",
		"SQL_Ukrainian_CP1251_CS_AS",
		"Thai_BIN",
		"Thai_CI_AI",
		"Thai_CI_AI_WS",
		"Thai_CI_AI_KS",
		"Thai_CI_AI_KS_WS",
		"Thai_CI_AS",
		"Thai_CI_AS_WS",
		"Thai_CI_AS_KS",
		"Thai_CI_AS_KS_WS",
		"Thai_CS_AI",
		"Thai_CS_AI_WS",
		"Thai_CS_AI_KS",
		"Thai_CS_AI_KS_WS",
		"Thai_CS_AS",
		"Thai_CS_AS_WS",
		"Thai_CS_AS_KS",
		"Thai_CS_AS_KS_WS",
		"Traditional_Spanish_BIN",
		"Traditional_Spanish_CI_AI",
		"Traditional_Spanish_CI_AI_WS",
		"Traditional_Spanish_CI_AI_KS",
		"Traditional_Spanish_CI_AI_KS_WS",
		"Traditional_Spanish_CI_AS",
		"Traditional_Spanish_CI_AS_WS",
		"Traditional_Spanish_CI_AS_KS",
		"Traditional_Spanish_CI_AS_KS_WS",
		"Traditional_Spanish_CS_AI",
		"Traditional_Spanish_CS_AI_WS",
		"Traditional_Spanish_CS_AI_KS",
		"Traditional_Spanish_CS_AI_KS_WS",
		"Traditional_Spanish_CS_AS",
		"Traditional_Spanish_CS_AS_WS",
		"Traditional_Spanish_CS_AS_KS",
		"Traditional_Spanish_CS_AS_KS_WS",
		"Turkish_BIN",
		"Turkish_CI_AI",
		"Turkish_CI_AI_WS",
		"Turkish_CI_AI_KS",
		"Turkish_CI_AI_KS_WS",
		"Turkish_CI_AS",
		"Turkish_CI_AS_WS",
		"Turkish_CI_AS_KS",
		"Turkish_CI_AS_KS_WS",
		"Turkish_CS_AI",
		"Turkish_CS_AI_WS",
		"Turkish_CS_AI_KS",
		"Turkish_CS_AI_KS_WS",
		"Turkish_CS_AS",
		"Turkish_CS_AS_WS",
		"Turkish_CS_AS_KS",
		"Turkish_CS_AS_KS_WS",
		"Ukrainian_BIN",
		"Ukrainian_CI_AI",
		"Ukrainian_CI_AI_WS",
		"Ukrainian_CI_AI_KS",
		"Ukrainian_CI_AI_KS_WS",
		"Ukrainian_CI_AS",
		"Ukrainian_CI_AS_WS",
		"Ukrainian_CI_AS_KS",
		"Ukrainian_CI_AS_KS_WS",
		"Ukrainian_CS_AI",
		"Ukrainian_CS_AI_WS",
		"Ukrainian_CS_AI_KS",
		"Ukrainian_CS_AI_KS_WS",
		"Ukrainian_CS_AS",
		"Ukrainian_CS_AS_WS",
		"Ukrainian_CS_AS_KS",
		"Ukrainian_CS_AS_KS_WS",
		"Vietnamese_BIN",
		"Vietnamese_CI_AI",
		"Vietnamese_CI_AI_WS",
		"Vietnamese_CI_AI_KS",
		"Vietnamese_CI_AI_KS_WS",
		"Vietnamese_CI_AS",
		"Vietnamese_CI_AS_WS",
		"Vietnamese_CI_AS_KS",
		"Vietnamese_CI_AS_KS_WS",
		"Vietnamese_CS_AI",
		"Vietnamese_CS_AI_WS",
		"Vietnamese_CS_AI_KS",
		"Vietnamese_CS_AI_KS_WS",
		"Vietnamese_CS_AS",
		"Vietnamese_CS_AS_WS",
		"Vietnamese_CS_AS_KS",
		"Vietnamese_CS_AS_KS_WS"};

		/// <summary>
		/// Returns the static array itself, so every instance and caller sees the same entries.
		/// createSql compares against index 0 of this same array.
		/// </summary>
		public static string[] Collations => collations;

	}
}
