/*
 * Creates the database by importing a bacpac file shipped in the Resources folder next to the
 * executable, choosing the demo-data file when IncludeDemoData is set.
 */
using Microsoft.SqlServer.Dac;
using System;
using System.IO;
using System.Threading;

namespace Lorviro.DBInstaller
{
    static class BacpacImporter
    {
        public static void Import(DatabaseProperties dbProps, CancellationToken cancellationToken)
        {
            string bacpacPath;

            if(dbProps.IncludeDemoData)
                bacpacPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "RenraroDemo.bacpac");
            else
                bacpacPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "Renraro.bacpac");

            // Connects to master rather than to the target database, which ImportBacpac creates
            // under DatabaseName; the token lets the import be cancelled.
            var dacService = new DacServices(dbProps.MasterDatabaseConnectionString);
            using(var bacpac = BacPackage.Load(bacpacPath))
            {
                dacService.ImportBacpac(bacpac, dbProps.DatabaseName, cancellationToken);
            }
        }
    }
}
