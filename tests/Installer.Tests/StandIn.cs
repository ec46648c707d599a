/*
 * Starts the SqlServerStandIn executable under mono on a port it picks itself, and exposes that
 * port and a matching connection string to tests; Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Lorviro.DBInstaller.Tests
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServerStandIn) on a free port; Dispose stops it.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn(params string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until an ancestor holds stubs/SqlServerStandIn,
            // so that folder must exist somewhere above.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "SqlServerStandIn")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            // Takes the first matching executable found in any subfolder of bin.
            string exe = Directory.GetFiles(Path.Combine(dir, "stubs", "SqlServerStandIn", "bin"), "SqlServerStandIn.exe", SearchOption.AllDirectories)[0];
            // Port 0 lets the process choose a free port, which it then reports on its first
            // output line.
            process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" --port 0 " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            string line = process.StandardOutput.ReadLine();
            // The first output line must end with the port after its last colon; a line ending in
            // :51234 gives 51234.
            Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public int Port { get; }

        /// <summary>
        /// ConnectRetryCount=0 makes a failed connection fail at once instead of retrying.
        /// </summary>
        public string ConnectionString => $"Data Source=127.0.0.1,{Port};User ID=sa;Password=x;Encrypt=False;ConnectRetryCount=0";

        public void Dispose()
        {
            process.Kill();
            process.Dispose();
        }
    }
}
