/*
 * Starts the JSON services plug-in once through EntryPoint.Initialize, on a new temporary
 * AppDataPath and with itself as the callback. It then copies the test fee scale and fee
 * information files into the FeeScales folders. FeeScalesCreated records whether Initialize made
 * those folders, read before the copies. Tests use Execute and Price to send JSON to a new
 * JsonInterop and read the answer, and InCommaDecimalCulture to run code under a decimal comma.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Dravora.JsonServices.Application;
using Dravora.JsonServices.Interop;
using Newtonsoft.Json.Linq;

namespace Dravora.JsonServices.Tests
{
    /// <summary>
    /// Starts the plug-in once per test run, as the host does, on an empty AppDataPath, then puts
    /// the test fee files into the folders that Initialize created.
    /// </summary>
    public class JsonServicesFixture : IJsonServicesCallback
    {
        public static readonly string DataPath = Path.Combine(Path.GetDirectoryName(typeof(JsonServicesFixture).Assembly.Location), "data", "FeeScales");

        public JsonServicesFixture()
        {
            AppDataPath = Path.Combine(Path.GetTempPath(), "DravoraJsonServicesTests", Guid.NewGuid().ToString("N"));
            EntryPoint.Initialize(new JObject {["AppDataPath"] = AppDataPath}.ToString(), this);
            // Read before copying, because File.Copy into these folders throws if Initialize did
            // not create them.
            FeeScalesCreated = Directory.Exists(Path.Combine(AppDataPath, "FeeScales", "FeeInformation"));
            File.Copy(Path.Combine(DataPath, "2023-04-01.nhfx"), Path.Combine(AppDataPath, "FeeScales", "2023-04-01.nhfx"));
            File.Copy(Path.Combine(DataPath, "FeeInformation", "2023-04-01.mfix"), Path.Combine(AppDataPath, "FeeScales", "FeeInformation", "2023-04-01.mfix"));
        }

        public string AppDataPath { get; }
        public bool FeeScalesCreated { get; }
        public List<string> Messages { get; } = new List<string>();

        public void Callback(string message)
        {
            // Locks on Messages itself, so code that reads the list should lock it too.
            lock (Messages) Messages.Add(message);
        }

        /// <summary>Runs the action under a culture whose decimal separator is a comma.</summary>
        public static void InCommaDecimalCulture(Action action)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator. The previous culture is put back in
            // finally, even if the action throws.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        public JObject Execute(string json)
        {
            return JObject.Parse(new JsonInterop().Execute(json));
        }

        public JObject Price(string treatments, string extra = "")
        {
            // extra is inserted right after acceptanceDate, so it must begin with a comma.
            // treatments goes inside the array brackets as raw JSON.
            return Execute("{\"service\":\"pricing\",\"parameters\":{\"acceptanceDate\":\"2023-05-01\"" + extra + ",\"treatments\":[" + treatments + "]}}");
        }
    }
}
