/*
 * Carries the Dynamics AX connection choices made in the wizard and turns them into the text shown
 * on the setup and upgrade summaries.
 */
using System.Diagnostics.CodeAnalysis;
using Renraro;
using Renraro.Data;
using Renraro.Win.Wizard.Controls;

namespace Lorviro.DBInstaller {
    [SuppressMessage("ReSharper", "PublicConstructorInAbstractClass")]
    public class AXSettings : SetupPropertiesBase {
        public string   DatabaseConnectionString = "";
        /// <summary>
        /// Defaults to the first entry of HostApplications.
        /// </summary>
        public string   HostApplication = "AX40SP2";

        public string   ConUser           = "";
        public string   ConDomain         = "";
        public string   ConPassword       = "";
        public string   ConConfiguration  = "";
        public string   ConObjectServer   = "";

        /// <summary>
        ///  Unused options 
        /// </summary>
        public static string[] HostApplications  = { "AX40SP2", "AX40SP1", "AX30SP5", "AX30SP4", "AX30SP3", "AX30SP2", "AX30SP1" };


        /// <summary>
        /// Parses DatabaseConnectionString to get the catalog and server names, then fills the
        /// seven placeholders in order; every AX credential except the password is shown.
        /// </summary>
        public override string GetSummary() {
            var scsb              = new RenraroConnectionStringSettings(DatabaseConnectionString);
            var connectionSettings = scsb.RenraroConnectionParameters;

            const string txt = @"Use with Dynamics AX version '{0}':
  Database: '{1}' on server '{2}'
  with Configuration: '{3}'
  on ObjectServer: '{4}'
  using user '{5}' on domain '{6}'";
            return string.Format(txt, HostApplication, connectionSettings.InitialCatalog, connectionSettings.DataSource, ConConfiguration, ConObjectServer, ConUser, ConDomain);
        }

        /// <summary>
        /// Unlike GetSummary, this leaves out the host application and database and does not parse
        /// the connection string.
        /// </summary>
        public override string GetUpgradeSummary() {

            const string txt = @"Use with Dynamics AX:
  with Configuration: '{0}'
  on ObjectServer: '{1}'
  using user '{2}' on domain '{3}'";
            return string.Format(txt, ConConfiguration, ConObjectServer, ConUser, ConDomain);
        }

    }
}
