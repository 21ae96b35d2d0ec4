// Starts the Adapter Service stand-in (see AdapterServiceStandIn.cs) until the process is ended.
using System;
using System.IO;
using System.Threading;

namespace AdapterServiceStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments: [seconds before an uncollected reply is outstanding] [Client API config file]
            var outstandingAfter = TimeSpan.FromSeconds(args.Length > 0 ? int.Parse(args[0]) : 60);
            var configFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdapterSuite.ClientApi.dll.config");
            var service = new AdapterServiceStandIn(outstandingAfter);
            service.Open(configFile);
            Console.WriteLine($"Adapter Service stand-in listening on the endpoints of {configFile}");
            new ManualResetEvent(false).WaitOne();
        }
    }
}
