using System;
using System.IO;
using Dravora.eDental;
using Dravora.eDental.Interop;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Interop;

namespace DravoraHost
{
    /// <summary>
    /// Does the Dravora desktop host's part for the plug-ins: reads the settings file, hands the
    /// plug-in a callback that prints each message, then sends each line of standard input.
    /// json mode: each line goes to JsonInterop.Execute. edental mode: each line is
    /// "execute &lt;json&gt;" or "func &lt;json&gt;" for that EDentalInterop method.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || (args[0] != "json" && args[0] != "edental"))
            {
                Console.Error.WriteLine("usage: DravoraHost.exe json <settings.json> | edental <practice.json>");
                return 2;
            }

            var callback = new PrintingCallback();
            Func<string, string> execute;
            if (args[0] == "json")
            {
                EntryPoint.Initialize(File.ReadAllText(args[1]), callback);
                execute = new JsonInterop().Execute;
            }
            else
            {
                EDentalServices.Initialize(File.ReadAllText(args[1]), callback);
                execute = ExecuteEDental;
            }

            string line;
            while ((line = Console.ReadLine()) != null)
                Console.WriteLine(execute(line));
            return 0;
        }

        private static string ExecuteEDental(string line)
        {
            var split = line.IndexOf(' ');
            var method = split < 0 ? line : line.Substring(0, split);
            var json = split < 0 ? string.Empty : line.Substring(split + 1);
            var interop = new EDentalInterop();
            switch (method)
            {
                case "execute":
                    return "execute: " + interop.Execute(json);
                case "func":
                    return interop.Func(json);
                default:
                    return "expected: execute <json> | func <json>";
            }
        }

        private class PrintingCallback : IJsonServicesCallback, IEDentalCallback
        {
            public void Callback(string message)
            {
                Console.WriteLine("callback: " + message);
            }
        }
    }
}
