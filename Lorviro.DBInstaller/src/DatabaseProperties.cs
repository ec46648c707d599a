/*
 * Holds the database choices gathered by the setup and upgrade wizards and turns them into
 * connection strings and summary text. Both connection strings are rebuilt from ConnectionString
 * on every read, with only the initial catalog replaced, so later edits to ConnectionString or
 * DatabaseName are picked up. Version is kept as text and parsed with new Version by the wizard
 * navigation in APP.
 */
using System;
using Renraro;
using Renraro.Data;
using Microsoft.Data.SqlClient;
using Renraro.Win.Wizard.Controls;

namespace Lorviro.DBInstaller {
    public class DatabaseProperties : SetupPropertiesBase {
        /// Connection path properties
        public string   ConnectionString  { get; set; } = "";
        public bool     IsOnAzure         { get; set; }

        /// Database properties
        public string   DatabaseName      { get; set; } = "";
        public string   CollationName     { get; set; } = "";
        public string   RecoveryModel     { get; set; } = "";
        public bool     UseDefaultLocation{ get; set; } = true;
        public string   DataLocation      { get; set; } = "";
        public string   LogLocation       { get; set; } = "";

        public bool     ChunkSaveConversion { get; set; }

        //Demo data uses bacpac-import,== true -> bacpac, else -> backup/restore.
        public bool      IncludeDemoData  { get; set; }
        public string    ServiceAccountPassword { get; set; }
        /// <summary>
        /// For example, "Data Source=srv;Initial Catalog=Prod" becomes the same string with Initial
        /// Catalog=master, so server-level work such as the bacpac import runs against master.
        /// </summary>
        public string MasterDatabaseConnectionString { 
            get { 
                var sb = new SqlConnectionStringBuilder(ConnectionString);
                sb.InitialCatalog = "master";
                return sb.ConnectionString;
            }
        }
        /// <summary>
        /// Points the same server and credentials at DatabaseName; ConnectionStringSettings wraps
        /// this string.
        /// </summary>
        public string RenraroDatabaseConnectionString {
            get {
                var sb = new SqlConnectionStringBuilder(ConnectionString);
                sb.InitialCatalog = DatabaseName;
                return sb.ConnectionString;
            }
        }
        public IRenraroConnectionStringSettings ConnectionStringSettings {
            get {
                return new RenraroConnectionStringSettings(RenraroDatabaseConnectionString);
            }
        }

        public string   SourceVersion                 { get; set; } = "Current";
        /// <summary>
        /// Reading APP.NewestVersion runs APP's static constructor first, so the default is the
        /// last entry of DBScripts.DBVersions.
        /// </summary>
        public string   Version                       { get; set; } = APP.NewestVersion.ToString();
        public bool     EnableUpdateLicenseTask       { get; set; } = true;
        public bool     EnableUpdateDatabaseStatisticsTask   { get; set; } = true;
        public bool     EnableRebuildDatabaseIndicesTask     { get; set; } = true;

        /// <summary>
        /// Only the server name is taken from the connection string; the database name comes from
        /// DatabaseName.
        /// </summary>
        public override string GetSummary() {

            var scsb              = new SqlConnectionStringBuilder(ConnectionString);

            string txt  = @"You have selected to setup version " + Version + @" of the database
Server: " + scsb.DataSource + @"
Database Name: " + DatabaseName + @"

Collation Name: " + CollationName + @"
Recovery Model: " + RecoveryModel + @"
File Locations: " + (UseDefaultLocation ? "Default" : "") + @"
";
            // With default locations the File Locations line ends with no text, and the two paths
            // are listed only for custom locations.
            if (!UseDefaultLocation) {
                txt += @"  Data location: " + DataLocation + @"
  Log location:  " + LogLocation + @"
";               
            }

            txt += Environment.NewLine +
                    String.Format("Enable update license task:  {0}\r\n", EnableUpdateLicenseTask) +
                    String.Format("Enable rebuild database indices task : {0}\r\n", EnableRebuildDatabaseIndicesTask) +
                    String.Format("Enable update database statistics task:  {0}", EnableUpdateDatabaseStatisticsTask);

            return txt;
        }


        /// <summary>
        /// Leaves out collation, recovery model and file locations, listing only the target
        /// version, server, database and task switches.
        /// </summary>
        public override string GetUpgradeSummary() {

            var scsb              = new SqlConnectionStringBuilder(ConnectionString);

            string txt  = @"You have selected to update the following database to version " + Version + @"
Server: " + scsb.DataSource + @"
Database:  " + DatabaseName + @"

" +
                    String.Format("Enable update license task:  {0}\r\n", EnableUpdateLicenseTask) +
                    String.Format("Enable rebuild database indices task : {0}\r\n", EnableRebuildDatabaseIndicesTask) +
                    String.Format("Enable update database statistics task:  {0}", EnableUpdateDatabaseStatisticsTask);

            return txt;
        }
    }
}
