/*
 * Drives each request type end to end. A test builds a request with EDentalHost.Claim or a JObject
 * and passes it to EDentalInterop.Execute, or to Func for a synchronous answer, then waits on the
 * shared host for the callback messages the job emits. Execute returns 0 once a well-formed
 * request is taken. Outcomes, send failures included, arrive later as messages, which each test
 * matches by its own reference or transaction id. Audit checks look in the My Documents folder,
 * where a JSON copy and an XML copy of each message sent or received are expected. The
 * Adapter-down test closes the shared Adapter and reopens it in a finally block, so later tests
 * still reach it.
 */
using System;
using System.IO;
using System.Linq;
using Dravora.eDental.Interop;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.eDental.Tests
{
    /// <summary>One test for each job, through EDentalInterop and the Adapter Service stand-in.</summary>
    [Collection("EDental")]
    public class EDentalJobTests
    {
        private readonly EDentalHost host;
        /// <summary>
        /// A new EDentalInterop for each test; it reaches the services that the shared host
        /// initialized.
        /// </summary>
        private readonly EDentalInterop interop = new EDentalInterop();

        public EDentalJobTests(EDentalHost host)
        {
            this.host = host;
        }

        private static string AuditFolder(string direction, string type, string fileType)
        {
            // Direction, message type and file type nest in that order under Messages in My
            // Documents.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Dravora", "eDental", "Messages", direction, type, fileType);
        }

        private static bool Audited(string direction, string type, string messageId)
        {
            // True only when the json folder and the xml folder each hold exactly one file named
            // with the message id, a space and anything after it, e.g. "101 (guid) x.json". A
            // second audit with the same id makes it false.
            return new[] {"json", "xml"}.All(x => Directory.GetFiles(AuditFolder(direction, type, x), messageId + " *." + x).Length == 1);
        }

        [Fact]
        public void AClaimIsSentAuditedAcknowledgedAndAnswered()
        {
            var claim = EDentalHost.Claim(101);
            var transactionId = (string)claim["header"]["transactionId"];

            // The sent, acknowledged and answered steps are checked through the callbacks below,
            // not through this return value.
            Assert.Equal(0, interop.Execute(EDentalHost.Request("claim", claim)));

            var sent = host.WaitFor("claimSent", x => (int)x["reference"] == 101);
            Assert.Equal("Sent OK", (string)sent["result"]);
            Assert.Equal(259200, (int)sent["sttl"]);
            Assert.Equal(0, (int)host.WaitFor("acknowledge", x => (string)x["transactionId"] == transactionId)["code"]);
            Assert.True((bool)host.WaitFor("claim", x => (int)x["reference"] == 101)["valid"]);
            // Claims are audited under "reference (transactionId)", acknowledgements under the
            // transaction id alone.
            Assert.True(Audited("sent", "claim", $"101 ({transactionId})"));
            Assert.True(Audited("received", "claim", $"101 ({transactionId})"));
            Assert.True(Audited("received", "acknowledge", transactionId));
        }

        [Fact]
        public void ABatchSendsEachClaim()
        {
            // The third element is an empty object with no reference. The other claims are still
            // sent and answered, and the bad one fails on its own.
            Assert.Equal(0, interop.Execute(EDentalHost.Request("batchClaims", new JArray(EDentalHost.Claim(102), EDentalHost.Claim(103), new JObject()))));
            host.WaitFor("claim", x => (int)x["reference"] == 102);
            host.WaitFor("claim", x => (int)x["reference"] == 103);
            // A claim with no reference is reported under none, not under the claim before it.
            Assert.StartsWith("NullReferenceException", (string)host.WaitFor("claimSent", x => (int)x["reference"] == 0)["result"]);
        }

        [Fact]
        public void APatientSearchFindsThePatient()
        {
            var search = new JObject
            {
                ["header"] = new JObject {["transactionId"] = Guid.NewGuid()},
                ["patient"] = EDentalHost.Claim()["patient"],
                ["dentist"] = EDentalHost.Claim()["dentist"],
                ["searchReference"] = "S0001",
                ["patientCode"] = 7
            };
            Assert.Equal(0, interop.Execute(EDentalHost.Request("patientSearch", search)));

            // The reply carries the transaction id from the request header, which is how it is
            // matched to this search.
            var found = host.WaitFor("patientSearch", x => (string)x["transactionId"] == (string)search["header"]["transactionId"]);
            Assert.Equal("S0001", (string)found["requestReference"]);
            Assert.True((bool)found["found"]);
            Assert.Equal("Smith", (string)found["patients"][0]["familyName"]);
            // The audit id of a patient search is the patientCode, 7, followed by the transaction
            // id in brackets.
            Assert.True(Audited("sent", "patientSearch", $"7 ({search["header"]["transactionId"]})"));
        }

        [Fact]
        public void AScheduleRequestGetsTheReconciliationFile()
        {
            var header = new JObject {["transactionId"] = Guid.NewGuid()};
            // A schedule request takes only a header as its parameters.
            Assert.Equal(0, interop.Execute(EDentalHost.Request("schedule", header)));

            var schedule = host.WaitFor("schedule", x => (string)x["transactionId"] == (string)header["transactionId"]);
            Assert.Equal(600, (int)schedule["sttl"]);
            Assert.True(Audited("sent", "schedule", (string)header["transactionId"]));
        }

        [Fact]
        public void GetFeeFileNamesListsTheFilesOnDisk()
        {
            // These go under host.AppDataPath, the folder given as DravoraCommonAppDataPath in the
            // practice JSON.
            Directory.CreateDirectory(Path.Combine(host.AppDataPath, "FeeScales", "FeeInformation"));
            File.WriteAllText(Path.Combine(host.AppDataPath, "FeeScales", "2023-04-01.nhfx"), "");
            File.WriteAllText(Path.Combine(host.AppDataPath, "FeeScales", "FeeInformation", "2023-04-01.mfix"), "");

            var files = JObject.Parse(interop.Func(EDentalHost.Request("getFeeFileNames", new JObject())));
            // FeeScales lists only the .nhfx files directly in FeeScales, not the files in its
            // FeeInformation subfolder, which are listed under FeeInformation.
            Assert.Equal(new[] {"2023-04-01.nhfx"}, files["FeeScales"].Values<string>());
            Assert.Equal(new[] {"2023-04-01.mfix"}, files["FeeInformation"].Values<string>());
        }

        [Theory]
        [InlineData("{", "JsonReaderException")]
        [InlineData("{\"request\":\"unknown\",\"params\":{}}", "No handler is registered for 'unknown'.")]
        [InlineData("{\"request\":\"\",\"params\":{}}", "JSON request property cannot be white space.")]
        [InlineData("{\"request\":\"patientSearch\",\"params\":null}", "Request parameters cannot be null.")]
        public void ABadRequestGivesTheErrorJson(string json, string error)
        {
            // A bad request gives a non-zero result from Execute and the error as an error
            // callback. Func returns the same error JSON directly, with the text under parameters.
            Assert.NotEqual(0, interop.Execute(json));
            host.WaitFor("error", x => ((string)x).Contains(error));
            Assert.Contains(error, (string)JObject.Parse(interop.Func(json))["parameters"]);
        }

        [Fact]
        public void AClaimWhileTheAdapterIsDownIsReportedAsNotSent()
        {
            // Closes the Adapter that every test shares. The finally block reopens it with the
            // same configuration so that later tests still reach it.
            host.Adapter.Close();
            try
            {
                // Execute still returns 0. The failure is reported afterwards as a claimSent
                // message with sttl 0 and the error text as its result.
                Assert.Equal(0, interop.Execute(EDentalHost.Request("claim", EDentalHost.Claim(105))));
                var sent = host.WaitFor("claimSent", x => (int)x["reference"] == 105);
                Assert.Equal(0, (int)sent["sttl"]);
                Assert.Contains("Error activating epRequestManager", (string)sent["result"]);
            }
            finally
            {
                host.Adapter.Open(typeof(AdapterSuite.ClientApi.epRequestManager).Assembly.Location + ".config");
            }
        }
    }
}
