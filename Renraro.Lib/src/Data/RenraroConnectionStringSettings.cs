/*
 * Splits a Renraro connection string into a database connection string, with the Renraro-only keys
 * (user, password, company, language, encrypted flag) removed, and a RenraroConnectionParameters
 * object holding those keys plus server and database. Settings come from the named configuration
 * entry or are passed in directly, with the provider taken from the configured provider name. The
 * constructor runs in order: strip the keys, read server and catalog from the stripped string,
 * then read the Renraro keys from the original.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Renraro.Lib.Exceptions;
using Renraro.Utils;

namespace Renraro.Data
{
	public class RenraroConnectionStringSettings : IRenraroConnectionStringSettings
	{
		// Name of the connection string in the connectionStrings section of the app.config/web.config
		public const string RENRARO_DB_CONNECTION_STRING_NAME = "RenraroConn";

		private readonly DbProvider _dbProvider;
		/// <summary>
		/// The string exactly as given, Renraro keys included; _databaseConnectionString is the
		/// copy without them.
		/// </summary>
		private readonly string _renraroConnectionString;
		private readonly string _databaseConnectionString;

		private readonly RenraroConnectionParameters _connectionStringParameters;

		/// <summary>
		/// A missing entry passes null down the chain to the null-or-empty check in the main
		/// constructor.
		/// </summary>
		public RenraroConnectionStringSettings() : this(ConfigurationUtils.TryGetConnectionString(RENRARO_DB_CONNECTION_STRING_NAME)) { }
		public RenraroConnectionStringSettings(ConnectionStringSettings connectionStringSettings) : this(connectionStringSettings?.ConnectionString, GetDbProviderFromName(connectionStringSettings?.ProviderName)) { }
		/// <summary>
		/// Plain strings default to SqlClient, so Encrypt=False is appended unless an Encrypt key
		/// is present.
		/// </summary>
		public RenraroConnectionStringSettings(string connectionString) : this(connectionString, DbProvider.SqlClient) { }

		public RenraroConnectionStringSettings(string connectionString, DbProvider dbProvider)
		{
			ArgumentValidation.ThrowIfNullOrEmpty(connectionString, nameof(connectionString), "Connection string is not defined");

			_dbProvider = dbProvider;
			_renraroConnectionString = connectionString;
			_databaseConnectionString = getConnectionString(connectionString, dbProvider);

			// Uses the stripped string because SqlConnectionStringBuilder throws on keywords it
			// does not recognise, such as RenraroUserID.
			_connectionStringParameters = getConnectionStringParameters(dbProvider, _databaseConnectionString);
			parseRenraroConnectionString(_connectionStringParameters, connectionString);
		}

		/// <summary>
		/// Returns null for a missing or blank entry instead of throwing as the parameterless
		/// constructor does.
		/// </summary>
		public static RenraroConnectionStringSettings TryGet()
		{
			ConnectionStringSettings connStrSetting = ConfigurationUtils.TryGetConnectionString(RENRARO_DB_CONNECTION_STRING_NAME);
			if (connStrSetting == null || string.IsNullOrWhiteSpace(connStrSetting.ConnectionString))
			{
				return null;
			}

			return new RenraroConnectionStringSettings(connStrSetting);
		}

		public DbProvider DbProvider
		{
			get { return _dbProvider; }
		}
		public string DatabaseConnectionString
		{
			get { return _databaseConnectionString; }
		}
		public string RenraroConnectionString
		{
			get { return _renraroConnectionString; }
		}

		public RenraroConnectionParameters RenraroConnectionParameters
		{
			get { return _connectionStringParameters; }
		}

		/// <summary>
		/// Example with SqlClient: "Server=db;RenraroUserID=u;Database=x" gives
		/// "Server=db;Database=x;Encrypt=False".
		/// </summary>
		private static string getConnectionString(string renraroConnectionString, DbProvider dbProvider)
		{
			string connectionString = "";
			bool encrypt = false;

			var keyValues = renraroConnectionString.SplitToKeyValues(';', '=', '"');
			foreach (KeyValuePair<string, string> keyValue in keyValues)
			{
				string key = keyValue.Key;
				// Surrounding quotes are ignored only to test for an empty value; the value is written
				// out as configured, quotes included, so a quoted ';' or '=' stays inside it. Keys with
				// empty values are skipped entirely, so "Key=;" never reaches the output.
				string value = keyValue.Value?.Trim('"');

				if (string.IsNullOrEmpty(value))
				{
					continue;
				}

				switch (key.ToLowerInvariant())
				{
					case "renrarouserid":
					case "renraropassword":
					case "renrarocompany":
					case "renrarolanguage":
					case "renraropasswordisencrypted":
						continue;
					// Any non-empty Encrypt value, including Encrypt=False, suppresses the
					// appended default and is kept as written.
					case "encrypt":
						encrypt = true;
						break;
				}

				if (!string.IsNullOrEmpty(value))
				{
					connectionString += $"{key}={keyValue.Value};";
				}
				else
				{
					connectionString += $"{key};";
				}
			}
			// Removes the separator the loop leaves after the last pair.
			connectionString = connectionString.TrimEnd(';', ' ');

			// Other providers get the stripped string with no Encrypt default.
			if(dbProvider == DbProvider.SqlClient && !encrypt)
			{
				connectionString = string.IsNullOrEmpty(connectionString) ? "Encrypt=False" : connectionString + ";Encrypt=False";
			}

			return connectionString;
		}

		private static RenraroConnectionParameters getConnectionStringParameters(DbProvider dbProvider, string databaseConnectionString)
		{
			var connectionParameters = new RenraroConnectionParameters();

			// Only SqlClient assigns DataSource and InitialCatalog; for other providers, or when
			// the builder rejects the string, neither is assigned here.
			switch (dbProvider)
			{
				case DbProvider.SqlClient:
					try
					{
						var sqlBuilder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(databaseConnectionString);
						connectionParameters.DataSource = sqlBuilder.DataSource;
						connectionParameters.InitialCatalog = sqlBuilder.InitialCatalog;
					}
					catch
					{
						// Just fall back to normal handling of the connection string
					}
					break;
			}

			return connectionParameters;
		}

		/// <summary>
		/// Stores the Renraro keys on the parameters object and appends every other non-empty pair,
		/// value as written, to its ConnectionString. It reads the original string because
		/// getConnectionString has already removed these keys.
		/// </summary>
		internal static void parseRenraroConnectionString(RenraroConnectionParameters connectionParameters, string connectionString)
		{
			var keyValues = connectionString.SplitToKeyValues(';', '=', '"');
			foreach (KeyValuePair<string, string> keyValue in keyValues)
			{
				string key = keyValue.Key;
				string value = keyValue.Value?.Trim('"');

				if (string.IsNullOrEmpty(value))
				{
					continue;
				}

				switch (key.ToLowerInvariant())
				{
					case "renrarouserid":
						connectionParameters.UserID = value;
						continue;
					case "renraropassword":
						connectionParameters.Password = value;
						continue;
					case "renrarocompany":
						connectionParameters.Company = value;
						continue;
					case "renrarolanguage":
						connectionParameters.Language = value;
						continue;
					case "renraropasswordisencrypted":
						// Example: " TRUE " lowers and trims to "true" and sets the flag; "yes" or
						// "0" sets it false.
						string lower = value.ToLowerInvariant().Trim();
						connectionParameters.PasswordIsEncrypted = lower == "true" || lower == "1";
						continue;
				}

				if (!string.IsNullOrEmpty(value))
				{
					connectionParameters.ConnectionString += $"{key}={keyValue.Value};";
				}
				else
				{
					connectionParameters.ConnectionString += $"{key};";
				}
			}
		}

		/// <summary>
		/// Matches the provider name case-insensitively; a blank or unrecognised name falls back to
		/// SqlClient, so such entries also get the Encrypt=False default.
		/// </summary>
		private static DbProvider GetDbProviderFromName(string providerName)
		{
			if (string.IsNullOrWhiteSpace(providerName) || string.Equals(providerName, "System.Data.SqlClient", StringComparison.OrdinalIgnoreCase))
			{
				return DbProvider.SqlClient;
			}
			if (string.Equals(providerName, "System.Data.OleDb", StringComparison.OrdinalIgnoreCase))
			{
				return DbProvider.OleDb;
			}
			if (string.Equals(providerName, "System.Data.Odbc", StringComparison.OrdinalIgnoreCase))
			{
				return DbProvider.Odbc;
			}
			if (string.Equals(providerName, "System.Data.OracleClient", StringComparison.OrdinalIgnoreCase))
			{
				return DbProvider.OracleClient;
			}
			if (string.Equals(providerName, "Microsoft.SqlServerCe.Client", StringComparison.OrdinalIgnoreCase))
			{
				return DbProvider.SqlCeClient;
			}

			return DbProvider.SqlClient; //fallback
		}
	}
}
