/*
 * Drives epAdminManager against the shared service. One test backs up, clears down, exports and
 * restores, and uses the exported audit trail and a queued request to show that the restore brings
 * back what the cleardown removed. It then checks that a faulted channel is replaced. The other
 * tests check that a service fault comes back as 799999 with its text, and that an exception from
 * the channel gives 799999 and an event log entry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceModel.Channels;
using AdapterSuite.ClientApi.AdapterService;
using Xunit;

namespace AdapterSuite.ClientApi.Tests
{
    [Collection("AdapterService")]
    public class AdminManagerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own empty folder under
        /// the temp path.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ClientApiTests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The fixture is taken only so that the service is running; it is not kept.
        /// </summary>
        public AdminManagerTests(AdapterServiceFixture adapter)
        {
            Directory.CreateDirectory(folder);
        }

        [Fact]
        public void BackupExportCleardownAndRestoreReachTheService()
        {
            var requestManager = new epRequestManager();
            requestManager.Activate(out _, out _);
            // Leaves one audited request, with its reply waiting, before the backup is taken.
            requestManager.SendRequest("audited request", out _, out _);
            var admin = new epAdminManager();
            var backup = Path.Combine(folder, "backup.xml");
            var audit = Path.Combine(folder, "audit.txt");

            Assert.Equal(Path.GetFullPath(backup), admin.BackupDatabase(backup, false, out var errorNumber, out _));
            Assert.Equal(0, errorNumber);
            Assert.True(admin.CleardownAuditTrail(out errorNumber, out _));
            Assert.True(admin.ExportAuditTrail(audit, out errorNumber, out _));
            // An empty export proves that the cleardown reached the service.
            Assert.Empty(File.ReadAllLines(audit));

            Assert.True(admin.RestoreDatabase(backup, out errorNumber, out _));
            Assert.True(admin.ExportAuditTrail(audit, out errorNumber, out _));
            // The restored trail holds the request sent before the backup, and that request's
            // reply can still be collected.
            Assert.Contains(File.ReadAllLines(audit), x => x.EndsWith("request: audited request"));
            Assert.True(requestManager.GetResponse(out var response, out _, out _));
            Assert.Equal("audited request", response);

            // A channel that faults is replaced on the next call. Mono's channel does not fault
            // when its service goes away, so the channel behind its proxy is faulted here.
            var proxy = RemotingServices.GetRealProxy(typeof(epAdminManager).GetField("_adapterServiceChannel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(admin));
            // Goes from the manager's private channel, through its RealProxy, to the inner channel
            // object and calls the non-public CommunicationObject.Fault on it by reflection.
            var channel = proxy.GetType().GetField("channel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proxy);
            typeof(CommunicationObject).GetMethod("Fault", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(channel, null);
            Assert.True(admin.CleardownAuditTrail(out errorNumber, out var errorDescription), errorDescription);
        }

        [Fact]
        public void AFaultOfTheServiceComesBackWithItsCode()
        {
            var admin = new epAdminManager();
            var backup = Path.Combine(folder, "exists.xml");
            // An existing file at the backup path makes the service refuse the backup with a
            // fault.
            File.WriteAllText(backup, "");
            // A failed backup returns an empty string instead of the path.
            Assert.Equal(string.Empty, admin.BackupDatabase(backup, false, out var errorNumber, out var errorDescription));
            // Mono's WCF cannot carry a fault code of the service's own: its number is in the reason.
            Assert.Equal(799999, errorNumber);
            Assert.Contains("The fault code was 'Sender'", errorDescription);
            Assert.Contains("800002 - The backup file", errorDescription);
        }

        [Fact]
        public void AnUnexpectedExceptionIs799999AndGoesToTheEventLog()
        {
            // A unique message lets the assertion find this test's own entry among older event log
            // entries.
            var marker = Guid.NewGuid().ToString();
            var channel = new ChannelDouble<IAdapterAdminServiceChannel>(_ => throw new InvalidOperationException(marker));
            var admin = new epAdminManager(new EventLogger(), channel.Channel);
            Assert.False(admin.CleardownAuditTrail(out var errorNumber, out var errorDescription));
            Assert.Equal(799999, errorNumber);
            Assert.Equal(marker, errorDescription);
            using (var log = new EventLog(EventLogger.EVENT_LOG))
                Assert.Contains(log.Entries.Cast<EventLogEntry>(), x => x.Message.StartsWith($"(799999) - {marker}"));
        }
    }
}
