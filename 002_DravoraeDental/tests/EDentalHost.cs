/*
 * Sets up one shared host for the eDental tests. The constructor points the current folder at the
 * test output, builds practice JSON with a new temporary app data folder, and opens the Adapter.
 * Only then does it initialize EDentalServices, with itself as the callback. Every message the
 * services send back is parsed and kept in one list for the host's whole life, so tests poll it
 * with WaitFor and pick out their own message by a reference or transaction id that no other test
 * uses. The collection definition at the end has xUnit create the host once for every class marked
 * EDental and dispose of it, closing the Adapter, after them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dravora.eDental.Interop;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.eDental.Tests
{
    /// <summary>
    /// The host's side: the practice JSON, a callback that records every message, and the Adapter
    /// Service stand-in the transport talks to.
    /// </summary>
    public class EDentalHost : IEDentalCallback, IDisposable
    {
        public static readonly string TestFolder = Path.GetDirectoryName(typeof(EDentalHost).Assembly.Location);
        public static readonly string DataPath = Path.Combine(TestFolder, "data");

        private readonly List<JObject> messages = new List<JObject>();

        public EDentalHost()
        {
            // The validator finds eDental/XmlSchemas under the current folder.
            Directory.SetCurrentDirectory(TestFolder);
            // A new GUID folder for each host, so files left by earlier runs are not in it.
            AppDataPath = Path.Combine(Path.GetTempPath(), "EDentalTests", Guid.NewGuid().ToString("N"));
            PracticeJson = new JObject
            {
                ["SiteId"] = "12345",
                ["PracticeName"] = "High Street Dental",
                ["Address"] = "1 High Street\nTown\nAB1 2CD",
                ["DravoraCommonAppDataPath"] = AppDataPath
            }.ToString();
            Adapter = new AdapterServiceStandIn.AdapterServiceStandIn(TimeSpan.FromMinutes(10));
            // The configuration file sits beside the client API assembly. The Adapter is opened
            // before the services are initialized, and the same call reopens it after the
            // Adapter-down test closes it.
            Adapter.Open(typeof(AdapterSuite.ClientApi.epRequestManager).Assembly.Location + ".config");
            EDentalServices.Initialize(PracticeJson, this);
        }

        public string AppDataPath { get; }
        public string PracticeJson { get; }
        public AdapterServiceStandIn.AdapterServiceStandIn Adapter { get; }

        public static JObject Claim(int reference = 42)
        {
            // The file is read again on each call, so each caller gets its own object to change.
            // Claim(101), for example, gives claimReference 101 and a transaction id that no other
            // claim shares.
            var claim = JObject.Parse(File.ReadAllText(Path.Combine(DataPath, "claim.json")));
            claim["reference"]["claimReference"] = reference;
            claim["header"]["transactionId"] = Guid.NewGuid();
            return claim;
        }

        public static string Request(string type, JToken parameters)
        {
            // Builds the envelope that Execute and Func take, e.g.
            // {"request":"claim","params":{...}}.
            return new JObject {["request"] = type, ["params"] = parameters}.ToString();
        }

        public void Callback(string json)
        {
            // Called from the services' side, hence the lock, which WaitFor also takes.
            lock (messages) messages.Add(JObject.Parse(json));
        }

        /// <summary>Waits for a message of the type whose parameters pass the test.</summary>
        public JToken WaitFor(string type, Func<JToken, bool> test, int seconds = 15)
        {
            // Polls every 50 ms. The body runs at least once even when seconds is zero, and it
            // returns the first, oldest match, which could belong to an earlier test if the
            // predicate is not specific.
            var deadline = DateTime.Now.AddSeconds(seconds);
            do
            {
                lock (messages)
                {
                    var found = messages.FirstOrDefault(x => (string)x["type"] == type && test(x["parameters"]));
                    if (found != null)
                        return found["parameters"];
                }
                Thread.Sleep(50);
            } while (DateTime.Now < deadline);
            // The message lists the last six messages received. Skip with a negative count skips
            // nothing, so with fewer than six it lists them all.
            lock (messages) throw new TimeoutException($"No {type} message came: " + string.Join("\n", messages.Skip(messages.Count - 6)));
        }

        public void Dispose()
        {
            Adapter.Dispose();
        }
    }

    /// <summary>
    /// Classes in this collection share the one EDentalHost and, being in one xUnit collection, do
    /// not run in parallel with each other.
    /// </summary>
    [CollectionDefinition("EDental")]
    public class EDentalCollection : ICollectionFixture<EDentalHost>
    {
    }
}
