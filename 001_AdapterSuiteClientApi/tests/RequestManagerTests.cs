/*
 * Tests epRequestManager against the shared running service and against ChannelDouble channels
 * that return set answers or throw faults. They cover sending a request and collecting its reply
 * after Responded or Outstanding fires, transactions of the caller, and the mapping of faults,
 * warnings and missing activation to error numbers. They also cover reactivation after the service
 * is closed and reopened, and Activate failing on a missing or broken config file or a missing
 * event source. Tests that change shared state (the service, the config file, the event source)
 * put it back, and rely on the collection running its tests one at a time.
 */
using System;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using AdapterSuite.ClientApi.AdapterService;
using Xunit;

namespace AdapterSuite.ClientApi.Tests
{
    [Collection("AdapterService")]
    public class RequestManagerTests
    {
        private readonly AdapterServiceFixture adapter;

        public RequestManagerTests(AdapterServiceFixture adapter)
        {
            this.adapter = adapter;
        }

        /// <summary>
        /// Makes and activates a manager; a failed activation fails the test and shows the error
        /// description.
        /// </summary>
        private static epRequestManager Activate()
        {
            var manager = new epRequestManager();
            Assert.True(manager.Activate(out var errorNumber, out var errorDescription), errorDescription);
            Assert.Equal(0, errorNumber);
            return manager;
        }

        /// <summary>
        /// Polls every 100 ms until the condition holds or the time runs out, then checks the
        /// condition once more, so a condition met right at the deadline still counts; with 5
        /// seconds the loop sleeps about 50 times at most.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < deadline)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void ARequestIsSentAndItsReplyCollectedWhenRespondedIsRaised()
        {
            var manager = Activate();
            var responded = new ManualResetEvent(false);
            // Attached before sending, so a reply that arrives quickly still sets the event.
            manager.Responded += () => responded.Set();

            Assert.True(manager.SendRequest("<request/>", out var errorNumber, out _));
            Assert.Equal(0, errorNumber);
            Assert.True(responded.WaitOne(TimeSpan.FromSeconds(10)));

            Assert.True(manager.GetResponse(out var response, out errorNumber, out var errorDescription));
            // The service answers with the request's own body, so the reply equals the request.
            Assert.Equal("<request/>", response);
            Assert.Equal(0, errorNumber);
            Assert.Equal(string.Empty, errorDescription);

            // The callback must report a stable Id: two reads through the interface give equal
            // values.
            IAdapterServiceCallback callback = new AdapterServiceCallback(manager);
            Assert.Equal(callback.get_Id(), callback.get_Id());
        }

        [Fact]
        public void GetResponseJoinsAReadCommittedTransactionOfTheCaller()
        {
            var manager = Activate();
            manager.SendRequest("in a transaction", out _, out _);
            // ReadCommitted is the isolation level GetResponse joins; completing the scope lets
            // the transaction commit on dispose.
            using (var scope = new TransactionScope(TransactionScopeOption.Required, new TransactionOptions {IsolationLevel = IsolationLevel.ReadCommitted}))
            {
                Assert.True(manager.GetResponse(out var response, out _, out _));
                Assert.Equal("in a transaction", response);
                scope.Complete();
            }
        }

        [Fact]
        public void GetResponseRefusesATransactionOfAnotherIsolationLevel()
        {
            var manager = Activate();
            // A Serializable ambient transaction makes GetResponse fail with 700001 instead of
            // joining it.
            using (new TransactionScope(TransactionScopeOption.Required, new TransactionOptions {IsolationLevel = IsolationLevel.Serializable}))
            {
                Assert.False(manager.GetResponse(out _, out var errorNumber, out _));
                Assert.Equal(700001, errorNumber);
            }
        }

        [Fact]
        public void AFaultWithANumericCodeGivesThatNumberAndItsReason()
        {
            // Activated is set and the channel replaced directly, so neither the service nor the
            // config file takes part.
            var manager = new epRequestManager {Activated = true};
            // A fault code whose name parses as a number becomes the error number, and the fault
            // reason becomes the description.
            manager.AdapterServiceChannel = new ChannelDouble<IAdapterServiceChannel>(_ => throw new FaultException(new FaultReason("Nothing to collect."), new FaultCode("800001"))).Channel;
            Assert.False(manager.GetResponse(out _, out var errorNumber, out var errorDescription));
            Assert.Equal(800001, errorNumber);
            Assert.Equal("Nothing to collect.", errorDescription);
        }

        [Fact]
        public void WarningsOfTheReplyPassThrough()
        {
            var manager = new epRequestManager {Activated = true};
            // The reply's warning comes back in errorNumber and errorDescription while GetResponse
            // still returns true.
            manager.AdapterServiceChannel = new ChannelDouble<IAdapterServiceChannel>(_ => new ResponseDto {Body = "reply", WarningNumber = 12, WarningMessage = "late"}).Channel;
            Assert.True(manager.GetResponse(out var response, out var errorNumber, out var errorDescription));
            Assert.Equal("reply", response);
            Assert.Equal(12, errorNumber);
            Assert.Equal("late", errorDescription);
        }

        [Fact]
        public void SendRequestBeforeActivateIs700007()
        {
            Assert.False(new epRequestManager().SendRequest("x", out var errorNumber, out _));
            Assert.Equal(700007, errorNumber);
        }

        [Fact]
        public void OutstandingIsRaisedForAReplyLeftUncollected()
        {
            var manager = Activate();
            var outstanding = new ManualResetEvent(false);
            // No Responded handler is attached; the reply is collected only after Outstanding has
            // fired.
            manager.Outstanding += () => outstanding.Set();
            manager.SendRequest("left waiting", out _, out _);
            Assert.True(outstanding.WaitOne(TimeSpan.FromSeconds(10)));
            Assert.True(manager.GetResponse(out var response, out _, out _));
            Assert.Equal("left waiting", response);
        }

        [Fact]
        public void TheManagerReactivatesWhenTheServiceComesBack()
        {
            var manager = Activate();
            // Keeps the first channel factory so the test can later check that it was closed
            // rather than reused.
            var firstFactory = (ICommunicationObject)typeof(epRequestManager).GetField("_adapterDuplexChannelFactory", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            adapter.Service.Close();
            // Mono's net.tcp channel never faults when its service goes away, so its Faulted
            // handler is called as the channel would call it.
            var faulted = typeof(epRequestManager).GetMethod("_adapterServiceChannel_Faulted", BindingFlags.NonPublic | BindingFlags.Instance);
            // The handler runs on its own thread so that the test thread stays free to watch
            // Activated and reopen the service.
            new Thread(() => faulted.Invoke(manager, new object[] {null, EventArgs.Empty})).Start();
            Assert.True(WaitFor(() => !manager.Activated, 5));
            Thread.Sleep(1000);
            adapter.Service.Open(AdapterServiceFixture.ConfigFile);
            Assert.True(WaitFor(() => manager.Activated, 20), "not reactivated");
            // The old factory ends Closed, which shows that reactivation built a new one.
            Assert.Equal(CommunicationState.Closed, firstFactory.State);
            var responded = new ManualResetEvent(false);
            manager.Responded += () => responded.Set();
            Assert.True(manager.SendRequest("again", out var n, out var d), n + d);
            Assert.True(responded.WaitOne(TimeSpan.FromSeconds(10)));
            Assert.True(manager.GetResponse(out var response, out n, out d), n + d);
            Assert.Equal("again", response);
        }

        [Fact]
        public void AMissingOrUnreadableConfigFileStopsActivate()
        {
            // The config file is restored in finally because the fixture and later tests open the
            // service with it.
            var saved = File.ReadAllText(AdapterServiceFixture.ConfigFile);
            try
            {
                File.Delete(AdapterServiceFixture.ConfigFile);
                // A missing file gives 700002; a file that exists but is not a configuration gives
                // 700003.
                Assert.False(new epRequestManager().Activate(out var errorNumber, out _));
                Assert.Equal(700002, errorNumber);

                File.WriteAllText(AdapterServiceFixture.ConfigFile, "not a configuration file");
                Assert.False(new epRequestManager().Activate(out errorNumber, out _));
                Assert.Equal(700003, errorNumber);
            }
            finally
            {
                File.WriteAllText(AdapterServiceFixture.ConfigFile, saved);
            }
        }

        [Fact]
        public void ActivateWithoutTheEventSourceIs700005()
        {
            // Without the event source Activate fails with 700005; the source is recreated under
            // EventLogger.EVENT_LOG in finally.
            System.Diagnostics.EventLog.DeleteEventSource(EventLogger.EVENT_SOURCE);
            try
            {
                Assert.False(new epRequestManager().Activate(out var errorNumber, out var errorDescription));
                Assert.Equal(700005, errorNumber);
                Assert.Contains("(Event Logging failed", errorDescription);
            }
            finally
            {
                System.Diagnostics.EventLog.CreateEventSource(EventLogger.EVENT_SOURCE, EventLogger.EVENT_LOG);
            }
        }
    }
}
