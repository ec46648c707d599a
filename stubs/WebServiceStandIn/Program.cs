// Stand-in for the product's web service, for running the add-in here: serves GetData.asmx (SOAP), its disco document
// and image.aspx on 127.0.0.1 from a catalogue file.
// Usage: WebServiceStandIn.exe [--port 8091] [--data FILE] (default: the catalogue.xml next to the program)
using System;
using System.Threading;

namespace WebServiceStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8091;
            string data = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalogue.xml");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else throw new ArgumentException("Unknown option " + args[i]);
            }
            var server = new StandInServer(new Catalogue(data), port);
            server.Start();
            Console.WriteLine("Listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
