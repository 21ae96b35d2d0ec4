/*
 * Tests the fee file check and the downloader. The class itself serves as IConstants,
 * IWebDownloader and IDravoraLogger. Check builds a container from EDentalRegistry with the host's
 * practice JSON, points DravoraCommonAppDataPath at this instance's folder, and puts this object
 * in as IConstants. The service then reads SelriRioRootUrl from the test while sending feeUpdate
 * and log messages to the shared host. The download test starts a Python script that serves a
 * folder of fee files on a free loopback port. The skip test calls FeeFilesDownloader directly,
 * and there DownloadFile and Log only record their arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Dravora.eDental.Application;
using Dravora.eDental.Application.FeeFiles;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Newtonsoft.Json.Linq;
using StructureMap;
using Xunit;

namespace Dravora.eDental.Tests
{
    /// <summary>
    /// The fee file check as EDentalRegistry joins it, against the fee server stand-in on a
    /// loopback port given through the test's own IConstants.
    /// </summary>
    [Collection("EDental")]
    public class FeeFilesTests : IConstants, IWebDownloader, IDravoraLogger
    {
        private readonly EDentalHost host;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder, and
        /// every served file starts out missing.
        /// </summary>
        private readonly string appDataPath = Path.Combine(Path.GetTempPath(), "EDentalTests", Guid.NewGuid().ToString("N"));
        private readonly List<string> downloads = new List<string>();
        private readonly List<string> logged = new List<string>();

        public FeeFilesTests(EDentalHost host)
        {
            this.host = host;
        }

        public string SelriRioRootUrl { get; private set; }

        private static int FreePort()
        {
            // Port 0 lets the system pick a free port, which is read and then released for the
            // caller to use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private IFeeFilesService Check()
        {
            var practice = JObject.Parse(host.PracticeJson);
            practice["DravoraCommonAppDataPath"] = appDataPath;
            var container = new Container(new EDentalRegistry(practice.ToString(), host));
            // Configured after the registry, so this object replaces any IConstants registered
            // before it.
            container.Configure(x => x.For<IConstants>().Use(this));
            return container.GetInstance<IFeeFilesService>();
        }

        [Fact]
        public void TheCheckDownloadsTheMissingFilesAndSendsFeeUpdateOnlyWhenSomethingWasMissing()
        {
            // The served tree sits next to appDataPath with a -server suffix. The GUID file name
            // keeps the feeUpdate match below specific to this test.
            var served = Path.Combine(appDataPath + "-server");
            var name = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(served, "FeeScales"));
            Directory.CreateDirectory(Path.Combine(served, "FeeInformation"));
            File.WriteAllText(Path.Combine(served, "FeeScales", name + ".nhfx"), "scale");
            File.WriteAllText(Path.Combine(served, "FeeInformation", name + ".mfix"), "information");
            var port = FreePort();
            // Four levels up from the test output folder, then into stubs/FeeServer.
            var script = Path.GetFullPath(Path.Combine(EDentalHost.TestFolder, "..", "..", "..", "..", "stubs", "FeeServer", "fee_server.py"));
            using (var server = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" \"{served}\" {port}") {UseShellExecute = false, RedirectStandardOutput = true}))
            {
                try
                {
                    // Blocks until the script prints its first line, before any request goes to
                    // its port.
                    server.StandardOutput.ReadLine();
                    SelriRioRootUrl = $"http://127.0.0.1:{port}";
                    var service = Check();

                    service.StartChecking(TimeSpan.Zero);
                    var update = host.WaitFor("feeUpdate", x => x["FeeScales"].Values<string>().Contains(name + ".nhfx"));
                    Assert.Equal(new[] {name + ".mfix"}, update["FeeInformation"].Values<string>());
                    // The .mfix file is stored under FeeScales/FeeInformation in appDataPath, with
                    // the served content.
                    Assert.Equal("information", File.ReadAllText(Path.Combine(appDataPath, "FeeScales", "FeeInformation", name + ".mfix")));

                    // A second check finds nothing missing, logs two empty lists and must send no
                    // new feeUpdate within one second. The x != update test compares tokens by
                    // reference, so the first update does not count.
                    service.StartChecking(TimeSpan.Zero);
                    host.WaitFor("log", x => (string)x == "Missing fee files: [], []");
                    Assert.Throws<TimeoutException>(() => host.WaitFor("feeUpdate", x => x != update && x["FeeScales"].Values<string>().Contains(name + ".nhfx"), 1));
                }
                finally
                {
                    // Killed in finally, so a failed assertion does not leave the server process
                    // running.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void AnUnreachableServerIsLoggedAndTheHostKeepsRunning()
        {
            // Nothing listens on the freed port, so the check cannot connect.
            SelriRioRootUrl = $"http://127.0.0.1:{FreePort()}/{appDataPath.GetHashCode()}";
            Check().StartChecking(TimeSpan.Zero);
            // The failure arrives as a log message naming a WebException, not as an exception from
            // StartChecking.
            host.WaitFor("log", x => ((string)x).StartsWith("Error in timed action") && ((string)x).Contains("WebException"));
        }

        [Fact]
        public void AFileNameThatResolvesOutsideItsFolderIsSkipped()
        {
            var staticData = StaticData.Parse(new JObject {["DravoraCommonAppDataPath"] = appDataPath}.ToString());
            var downloader = new FeeFilesDownloader(staticData, this, this, this);
            // "../../outside.nhfx" resolves two levels above FeeScales, so it is logged and
            // skipped. inside.nhfx reaches DownloadFile with its full local path.
            downloader.DownloadFiles(new FeeFiles {FeeScales = new[] {"../../outside.nhfx", "inside.nhfx"}, FeeInformation = new string[0]});
            Assert.Equal(new[] {Path.Combine(appDataPath, "FeeScales", "inside.nhfx")}, downloads);
            Assert.Contains(logged, x => x.StartsWith("Skipping fee file ../../outside.nhfx"));
        }

        [Fact]
        public void FeeFilesLessOthersKeepsOnlyTheNamesTheOthersLack()
        {
            // Each list keeps the names the other side lacks. The match is case-sensitive, so
            // A.nhfx survives a.nhfx, and the result is sorted, putting A.nhfx before b.nhfx. A
            // null list becomes empty.
            var missing = new FeeFiles {FeeScales = new[] {"b.nhfx", "A.nhfx"}, FeeInformation = null}
                          - new FeeFiles {FeeScales = new[] {"a.nhfx"}, FeeInformation = new[] {"x.mfix"}};
            Assert.Equal(new[] {"A.nhfx", "b.nhfx"}, missing.FeeScales);
            Assert.Empty(missing.FeeInformation);
            Assert.True((new FeeFiles() - new FeeFiles()).IsEmpty());
        }

        /// <summary>
        /// Only DownloadFile is expected to be called by FeeFilesDownloader here.
        /// </summary>
        string IWebDownloader.Get(string url) => throw new NotSupportedException();

        void IWebDownloader.DownloadFile(string url, string path) => downloads.Add(path);

        void IDravoraLogger.Log(string message) => logged.Add(message);
    }
}
