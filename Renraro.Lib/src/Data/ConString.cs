// ========================================
// Manager for parsing connection strings

using System;
using System.ComponentModel;
using System.Linq;

namespace Renraro.Data {
    /// <summary>
    /// Keeps each part of a connection string in its own field and builds the text from them in
    /// ToString, caching the result in _cnString. Every property setter, Load and Clear empty that
    /// cache through onConnectionStringChanged and raise ConnectionStringChanged, so the next read
    /// builds the text again.
    /// </summary>
    public class ConString {
		// Default Connection Properties: Not applied unless explicitly supplied o connection object
		private const int DEFAULTPACKETSIZE	 = 8192;	//Packet size in bytes (default is 8192)
		private const int DEFAULTCONNECTTIMEOUT = 15;	//Connection obj. (default is 15) in seconds
        /// <summary>
        /// ToString writes Persist Security Info only when it is true, so this false default never
        /// shows up in the text.
        /// </summary>
        private const bool DEFAULTPERSISTSECURITYINFO = false;
		
        //Server related
        private String server;            //Server name or IP address.
        /// <summary>
        /// When true, ToString writes Integrated Security=SSPI in place of the user name and
        /// password.
        /// </summary>
        private Boolean integratedWindowsSecurity;   //True if the connection uses Windows NT authentication.
        private String userName;          //MS SQL Server login account.
        private String password;          //MS SQL Server login password.

        //Database related
		private String database;          //Default database name.

        //Advanded properties related
        private int packetSize;           //Communication packet size in bytes.
        private Boolean persistSecurityInfo; //Sensitive information can be retrieved after the connection is established
		private int connectTimeout;		    //Connection timeout in seconds
        private String provider;          // Provider
		private String encrypt;          // Encrypt
        private String trustServerCertificate;  // Trust Server Certificate

        /// <summary>
        /// Hands the settings' RenraroConnectionString to the string constructor, so the same
        /// parsing and empty-string rules apply.
        /// </summary>
        public ConString(IRenraroConnectionStringSettings connectionStringSettings)
            : this(connectionStringSettings.RenraroConnectionString) {
        }

        /// <summary>
        /// Holds the text ToString built last. An empty value means it must be built again.
        /// </summary>
        private String _cnString = "";
        public ConString(String connectionString) {
            // A null or empty string clears the fields to their defaults instead of being parsed.
            Load(connectionString);
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionStringBuilder class using default values.
        /// </summary>
        public ConString() : this("", true) { }

        /// <summary>
        /// Initializes a new instance of the ConnectionStringBuilder class using Windows NT Authentication.
        /// </summary>
        /// <param Name="server">The server to connect to.</param>
        /// <param Name="integratedWindowsSecurity">True if you're using IntegratedWindowsSecurity or false otherwise.</param>
        public ConString(String server, Boolean integratedWindowsSecurity) {
			// Resets every field first, so fields this constructor does not set keep their
			// defaults.
			setToDefaultValues();
            this.server = server;
			this.integratedWindowsSecurity = integratedWindowsSecurity;
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionStringBuilder class using MS SQL Server Authentication.
        /// </summary>
        /// <param Name="server">The server to connect to.</param>
        /// <param Name="userName">MS SQL Server login account.</param>
        /// <param Name="password">MS SQL Server login password.</param>
        public ConString(String server, String userName, String password) {
			setToDefaultValues();
			this.server = server;
			this.userName = userName;
			this.password = password;
			// Set to false so that ToString writes User ID and Password.
			this.integratedWindowsSecurity = false;
        }

        /// <summary>
        /// Boolean.TryParse ignores case and surrounding whitespace, so " TRUE " gives true, while
        /// "yes" or null gives defaultValue.
        /// </summary>
        public static bool ParseBoolOrDefault(String value, Boolean defaultValue) {
            bool parsedValue;
            if (!Boolean.TryParse(value, out parsedValue)) {
                return defaultValue;
            }
            return parsedValue;
        }

        /// <summary>
        /// Encrypt and TrustServerCertificate start as null, so ToString writes Encrypt=False and
        /// leaves TrustServerCertificate out.
        /// </summary>
        private void setToDefaultValues() {
            server = "";
            packetSize = DEFAULTPACKETSIZE;
            persistSecurityInfo = DEFAULTPERSISTSECURITYINFO;
            integratedWindowsSecurity = false;
            userName = "";
            password = "";
            connectTimeout = DEFAULTCONNECTTIMEOUT;
            database = "";
            provider = "";
            encrypt = null;
            trustServerCertificate = null;
		}

        public String ConnectionString {
            get { return ToString(); }
            set {
                // Skips reparsing only when a cached text exists and equals the new value. With an
                // empty cache, any value is loaded.
                if (_cnString != "" && _cnString == value) return;
                Load(value);
            }
        }

        [
        DefaultValue(""),
        Category("Connection Properties")
        ]
        public String Server {
            get { return server; }
            set {
                // Each setter returns early when the value is unchanged, so no event fires and the
                // cached text is kept.
                if (server == value) return;
                server = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(false),
        Category("Connection Properties")
        ]
        public Boolean IntegratedWindowsSecurity {
            get { return integratedWindowsSecurity; }
            set {
                if (integratedWindowsSecurity == value) return;
                integratedWindowsSecurity = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(""),
        Category("Connection Properties")
        ]
        public String UserName {
            get { return userName; }
            set {
                if (userName == value) return;
                userName = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(""),
        Category("Connection Properties")
        ]
        public String Password {
            get { return password; }
            set {
                if (password == value) return;
                password = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(""),
        Category("Connection Properties")
        ]
		public String Database {
            get { return database; }
            set {
                if (database == value) return;
                database = value;
                onConnectionStringChanged();
            }
        }


        [
        DefaultValue(DEFAULTPACKETSIZE),
        Category("Advanced Connection Properties")
        ]
        public int PacketSize {
            get { return packetSize; }
            set {
                if (packetSize == value) return;
                // Values outside 512 to 32767 are ignored without notice, keeping the old size and
                // raising no event.
                if (value < 512 || value > 32767) return;  //Min-max value according to MSDN documentation (default 8192)
                packetSize = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(
		DEFAULTPERSISTSECURITYINFO),
        Category("Advanced Connection Properties")
        ]
        public Boolean PersistSecurityInfo {
            get { return persistSecurityInfo; }
            set {
                if (persistSecurityInfo == value) return;
                persistSecurityInfo = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(DEFAULTCONNECTTIMEOUT),
        Category("Advanced Connection Properties")
        ]
        public int ConnectTimeout {
            get { return connectTimeout; }
            set {
                if (connectTimeout == value) return;
                // Any value is accepted here. ToString leaves out negative values and the default
                // of 15.
                connectTimeout = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(""),
        Category("Connection Properties")
        ]
        public String Provider {
            get { return provider; }
            set {
                if (provider == value) return;
                provider = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(null),
        Category("Advanced Connection Properties")
        ]
        public String Encrypt {
            get { return encrypt; }
            set {
                if (encrypt == value) return;
                encrypt = value;
                onConnectionStringChanged();
            }
        }

        [
        DefaultValue(null),
        Category("Advanced Connection Properties")
        ]
        public String TrustServerCertificate {
            get { return trustServerCertificate; }
            set {
                if (trustServerCertificate == value) return;
                trustServerCertificate = value;
                onConnectionStringChanged();
            }
        }

        /// <summary>
        /// Builds the text in a fixed order from the fields. Example: server "srv", user "u",
        /// password "p" and all other defaults give Data Source="srv";User
        /// ID=u;Password=p;Encrypt=False.
        /// </summary>
        public override String ToString() {
            // Returns the cached text until a setter, Load or Clear empties it.
            if (_cnString != "") return _cnString;
            System.Text.StringBuilder connectionString = new System.Text.StringBuilder(256);
            if (provider != "") connectionString.AppendFormat("Provider={0};", provider);
            // Always written and quoted, even when the server is empty.
            connectionString.AppendFormat("Data Source=\"{0}\"", server);
            // Written only for a value in range that differs from 8192. For example, 4096 adds
            // ;Packet Size=4096, and 8192 adds nothing.
            if (packetSize >= 512 && packetSize <= 32767 && packetSize != DEFAULTPACKETSIZE) {
				connectionString.AppendFormat(";Packet Size={0}", packetSize);
			}

            if (persistSecurityInfo) {
                connectionString.AppendFormat(";Persist Security Info={0}", persistSecurityInfo ? "True" : "False");
            }
            
            if (integratedWindowsSecurity) {
                connectionString.Append(";Integrated Security=SSPI");
            }
            else {
				// Both are written even when empty, whenever integrated security is off.
				connectionString.AppendFormat(";User ID={0};Password={1}", userName, password);
			}

			// For example, 30 adds ;Connect Timeout=30, while 15 or -1 adds nothing.
			if (connectTimeout >= 0 && connectTimeout != DEFAULTCONNECTTIMEOUT) {
				connectionString.AppendFormat(";Connect Timeout=" + connectTimeout.ToString());
			}
			
			if (database != "") {
				connectionString.AppendFormat(";Initial Catalog=\"{0}\"", database);
            }

            // Always written. A null or empty encrypt value gives Encrypt=False.
            connectionString.AppendFormat(";Encrypt={0}", string.IsNullOrEmpty(encrypt) ? "False" : encrypt);

            if (!string.IsNullOrEmpty(trustServerCertificate)) {
                connectionString.AppendFormat(";TrustServerCertificate={0}", trustServerCertificate);
            }
            // Caches the text so repeated reads through ConnectionString don't rebuild it.
            _cnString = connectionString.ToString();
            return _cnString;
        }

		public void Load(String connectionString) {
            Load(connectionString, false);
		}

        /// <summary>
        /// With merge false, the object is rebuilt from the string. With merge true, only keys
        /// present in the string overwrite current fields.
        /// </summary>
        public void Load(String connectionString, Boolean merge) {
            // A string of only whitespace passes this check and reaches ParseConnectionString,
            // which throws ArgumentException for it.
            if (connectionString == null || connectionString == "") {
                Clear();
                return;
            }
            if (!merge) {
                setToDefaultValues();
            }
            // Throws when a known key has a malformed value, such as a non-numeric packet size.
            DatabaseConnectionParameters temp = ParseConnectionString(connectionString);

            // Without merge every field is taken from the parsed result; with merge only the keys
            // the string held are taken.
            if (!merge || hasKey(connectionString, "provider")) provider = temp.Provider;
            // The key lists passed to hasKey must match the case labels in ParseConnectionString.
            // Example: with server "a", Load("Database=x", true) changes only database to "x" and
            // leaves server as "a".
            if (!merge || hasKey(connectionString, "data source", "server", "address", "addr", "network address")) server = temp.Server;
            if (!merge || hasKey(connectionString, "initial catalog", "database")) database = temp.Database;
            if (!merge || hasKey(connectionString, "user id", "uid")) userName = temp.UserName;
            if (!merge || hasKey(connectionString, "pwd", "password")) password = temp.Password;
            if (!merge || hasKey(connectionString, "integrated security", "trusted_connection")) integratedWindowsSecurity = temp.IntegratedWindowsSecurity;
            if (!merge || hasKey(connectionString, "persist security info")) persistSecurityInfo = temp.PersistSecurityInfo;
            if (!merge || hasKey(connectionString, "packet size")) packetSize = temp.PacketSize;
            if (!merge || hasKey(connectionString, "connect timeout", "connection timeout")) connectTimeout = temp.ConnectTimeout;
            if (!merge || hasKey(connectionString, "encrypt")) encrypt = temp.Encrypt;
            if (!merge || hasKey(connectionString, "trustservercertificate")) trustServerCertificate = temp.TrustServerCertificate;
			// Runs after all fields are assigned, so handlers that read ConnectionString see the
			// new values.
			onConnectionStringChanged();
			onConnectionStringChanged();
		}

		public void Clear() {
			setToDefaultValues();
			onConnectionStringChanged();
		}

        /// <summary>
        /// Splits on ';' and takes the text before the first '=', trimmed and lower-cased, so "
        /// Data Source =x" matches "data source". The keys passed in must therefore be lower case.
        /// </summary>
        private static bool hasKey(String connectionString, params String[] keys) {
            foreach (string cLine in connectionString.Split(new char[] { ';' })) {
                int i = cLine.IndexOf("=");
                if (i != -1 && keys.Contains(cLine.Substring(0, i).Trim().ToLowerInvariant())) return true;
            }
            return false;
        }
		

        public event EventHandler ConnectionStringChanged;

        private void onConnectionStringChanged() {
            // The cache is emptied before the event is raised, so handlers that read
            // ConnectionString get freshly built text.
            _cnString = "";
            if (ConnectionStringChanged != null) { ConnectionStringChanged(this, EventArgs.Empty); }
        }

        public ConStringAdvancedProperties GetAdvancedProperties() {
            return new ConStringAdvancedProperties(this);
        }

        /// <summary>
        /// Returns the cached or newly built text from ToString.
        /// </summary>
        public static explicit operator String(ConString conString) {
            return conString.ToString();
        }
        /// <summary>
        /// Parses through the string constructor, so a null or empty string gives an object with
        /// default values.
        /// </summary>
        public static explicit operator ConString(String connectionString) {
            return new ConString(connectionString);
        }

        public static ConString Parse(String connectionString) {
            return new ConString(connectionString);
        }

        /// <summary>
        /// Method responsible for splitting input connection string into parameters and setting them
        /// to the parameter object. Splitting is performed with keywords detection.
        /// Method also provides proper conversion of integer and boolean values.
        /// 
        /// Optimized version of parse connection string method
        /// </summary>
        /// <param name=connectionString">Connection string to be splitted.</param>
        /// <returns>Object containing connection parameters built.</returns>
        public static DatabaseConnectionParameters ParseConnectionString(string connectionString) {
            // Unlike Load, this throws for null, empty or whitespace input instead of clearing.
            if (string.IsNullOrWhiteSpace(connectionString))
                throw new ArgumentException("Value cannot be null or empty", nameof(connectionString));

            DatabaseConnectionParameters parameters = new DatabaseConnectionParameters();

            // split into parameters on ';' and unquote values with "
            // assign them to variables
            var lines = connectionString.Split(new char[] { ';' }).ToList();
            foreach (string cLine in lines) {
                // Segments with no '=', such as the empty piece after a trailing ';', are skipped.
                if (cLine.IndexOf("=") != -1) {
                    // Splitting at most into two keeps any '=' inside the value, so "Password=a=b"
                    // yields "a=b".
                    var pair = cLine.Split(new char[] { '=' }, 2);
                    var param = pair[0].Trim().ToLowerInvariant();
                    // Only double quotes are stripped from the value, not spaces, so "\"srv\""
                    // becomes srv, which matches the quoted Data Source that ToString writes.
                    var value = pair[1].Trim(new char[] { '\"' });
                    try {
                        switch (param) {
                            case "data source":
                            case "server":
                            case "address":
                            case "addr":
                            case "network address":
                                parameters.Server = value;
                                break;
                            case "packet size":
                                // A non-numeric value makes int.Parse throw, and the catch below
                                // reports it with its key.
                                parameters.PacketSize = int.Parse(value);
                                break;
                            case "persist security info":
                                // Only "true" or "false" in any case is accepted. Anything else
                                // throws and is reported as badly formatted.
                                string temp = value.ToLowerInvariant();
                                if (temp == "true")
                                    parameters.PersistSecurityInfo = true;
                                else if (temp == "false")
                                    parameters.PersistSecurityInfo = false;
                                else
                                    throw new Exception();
                                break;
                            case "integrated security":
                            case "trusted_connection":
                                // SSPI, true or yes in any case turns integrated security on. Any
                                // other value, such as "false", leaves the property unchanged in
                                // the new parameters object.
                                if (string.Compare(value, "SSPI", true) == 0 || string.Compare(value, "true", true) == 0 || string.Compare(value, "yes", true) == 0)
                                    parameters.IntegratedWindowsSecurity = true;
                                break;
                            case "user id":
                            case "uid":
                                parameters.UserName = value;
                                break;
                            case "pwd":
                            case "password":
                                parameters.Password = value;
                                break;
                            case "connect timeout":
                            case "connection timeout":
                                parameters.ConnectTimeout = int.Parse(value);
                                break;
                            case "initial catalog":
                            case "database":
                                parameters.Database = value;
                                break;
                            case "provider":
                                parameters.Provider = value;
                                break;
                            case "encrypt":
                                parameters.Encrypt = value;
                                break;
                            case "trustservercertificate":
                                parameters.TrustServerCertificate = value;
                                break;
                            // Unknown keys are ignored without error.
                            default:
                                break;

                        }
                    } catch {
                        // Replaces any exception from a case with one that names the key and the
                        // raw value. The original exception is not attached.
                        throw new Exception("ConnectionString Error:\r\n'" + param + "' value (" + value + ") incorrectly formatted!");
                    }
                }
            }

            return parameters;
        }
	}
}
