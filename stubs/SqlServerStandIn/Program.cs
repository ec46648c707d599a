// Stand-in for SQL Server, for running the database installer here (no SQL Server can run on this machine).
// Start: mono SqlServerStandIn.exe [--port N] [--seed DBNAME[=VERSION]]... [--product-version X.Y.Z.W] [--verbose]
// It listens on 127.0.0.1 only and serves each connection on its own thread.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 14330;
            var state = new ServerState();
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--port": port = int.Parse(args[++i]); break;
                        case "--seed":
                            string[] kv = args[++i].Split(new[] { '=' }, 2);
                            state.CreateDatabase(kv[0], null, kv.Length > 1 ? kv[1] : null);
                            break;
                        case "--product-version": state.ProductVersion = new Version(args[++i]).ToString(); break;
                        case "--verbose": state.Verbose = true; break;
                        default: throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine("usage: SqlServerStandIn.exe [--port N] [--seed DBNAME[=VERSION]]... [--product-version X.Y.Z.W] [--verbose]");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            // Port 0 picks a free port; the line below tells the caller which one.
            Console.WriteLine("SqlServerStandIn listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, state).Run()) { IsBackground = true }.Start();
            }
        }
    }
}
