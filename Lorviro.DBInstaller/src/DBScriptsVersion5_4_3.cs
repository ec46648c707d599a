/*
 * For 5.4.3, ExecuteScripts has an empty body, so the database stays unchanged.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_4_3
    {
        private const string SQLPATH = "DBInstallerFrom5_2.Version5_4_3.";

        public static void ExecuteScripts(DbUtils dbu)
        {
        }
    }
}
