// Starts the Tally stand-in (see TallyServer.cs): TallyServer.exe [port] [data file].
// Defaults: port 9000 and TallyData.xml beside the program.
using System;
using System.IO;
using System.Threading;

namespace TallyStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9000;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml");

            TallyServer server = new TallyServer(dataFile, port);
            server.Start();
            Console.WriteLine("Tally stand-in listening on http://localhost:{0}/ with {1}", port, dataFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
