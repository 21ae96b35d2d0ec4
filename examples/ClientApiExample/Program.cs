/*
 * Sends one request and collects its reply, then runs the admin calls in command-line order. A
 * failure before the reply is read ends the run with exit code 1. Admin call results are printed
 * but leave the exit code at 0.
 */
using System;
using System.IO;
using System.Threading;
using AdapterSuite.ClientApi;

namespace ClientApiExample
{
    /// <summary>
    /// Sends the text of a file through an epRequestManager, prints the reply when Responded comes,
    /// then runs each epAdminManager call named on the command line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ClientApiExample.exe <request file> [backup <file>] [restore <file>] [export <file>] [cleardown]");
                return 2;
            }

            var requestManager = new epRequestManager();
            int errorNumber;
            string errorDescription;
            if (!requestManager.Activate(out errorNumber, out errorDescription))
                return Report("Activate", errorNumber, errorDescription);

            var responded = new ManualResetEvent(false);
            // The handler is attached before SendRequest so an early Responded is not missed, and
            // the event stays set once signalled.
            requestManager.Responded += () => responded.Set();
            if (!requestManager.SendRequest(File.ReadAllText(args[0]), out errorNumber, out errorDescription))
                return Report("SendRequest", errorNumber, errorDescription);

            if (!responded.WaitOne(TimeSpan.FromSeconds(30)))
                return Report("Responded", -1, "No Responded event within 30 seconds.");

            string response;
            requestManager.GetResponse(out response, out errorNumber, out errorDescription);
            Console.WriteLine(response);
            // An error from GetResponse is printed but does not change the exit code.
            Report("GetResponse", errorNumber, errorDescription);

            var adminManager = new epAdminManager();
            // Calls that take a file consume the next argument via ++i, so "backup x.xml
            // cleardown" runs two calls.
            for (var i = 1; i < args.Length; i++)
            {
                var call = args[i];
                switch (call)
                {
                    case "backup":
                        // Overwrite is passed as true, and the string BackupDatabase returns is
                        // printed.
                        Console.WriteLine(adminManager.BackupDatabase(args[++i], true, out errorNumber, out errorDescription));
                        break;
                    case "restore":
                        adminManager.RestoreDatabase(args[++i], out errorNumber, out errorDescription);
                        break;
                    case "export":
                        adminManager.ExportAuditTrail(args[++i], out errorNumber, out errorDescription);
                        break;
                    case "cleardown":
                        adminManager.CleardownAuditTrail(out errorNumber, out errorDescription);
                        break;
                    default:
                        errorNumber = -1;
                        errorDescription = "Unknown call.";
                        break;
                }
                Report(call, errorNumber, errorDescription);
            }
            return 0;
        }

        private static int Report(string call, int errorNumber, string errorDescription)
        {
            Console.WriteLine($"{call}: error {errorNumber} {errorDescription}");
            // Any nonzero error number, such as the -1 for a timeout, gives exit code 1.
            return errorNumber == 0 ? 0 : 1;
        }
    }
}
