using System;
using System.IO;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Interop;

namespace DravoraHost
{
    /// <summary>
    /// Does the Dravora desktop host's part for the plug-ins: reads the settings file, hands the
    /// plug-in a callback that prints each message, then sends each line of standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || args[0] != "json")
            {
                Console.Error.WriteLine("usage: DravoraHost.exe json <settings.json>");
                return 2;
            }

            EntryPoint.Initialize(File.ReadAllText(args[1]), new PrintingCallback());
            var interop = new JsonInterop();
            string line;
            while ((line = Console.ReadLine()) != null)
                Console.WriteLine(interop.Execute(line));
            return 0;
        }

        private class PrintingCallback : IJsonServicesCallback
        {
            public void Callback(string message)
            {
                Console.WriteLine("callback: " + message);
            }
        }
    }
}
