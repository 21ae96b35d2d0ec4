/*
 * Runs each JSON service end to end against one shared JsonServicesFixture, reading replies as
 * JObjects by response, parameters and error. A failing request does not throw here: it comes back
 * as an error object holding the exception's full type name and message. The fee-scale folder is
 * fixture state, so a file added by one test stays for every later test in the collection.
 */
using System.IO;
using System.Linq;
using Dravora.JsonServices.Interop;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.JsonServices.Tests
{
    /// <summary>
    /// Both test classes join this collection, so xUnit builds one JsonServicesFixture for them and
    /// does not run their tests in parallel.
    /// </summary>
    [CollectionDefinition("JsonServices")]
    public class JsonServicesCollection : ICollectionFixture<JsonServicesFixture>
    {
    }

    /// <summary>One test for each job, through JsonInterop as the host calls it.</summary>
    [Collection("JsonServices")]
    public class JsonServicesJobTests
    {
        private readonly JsonServicesFixture host;

        public JsonServicesJobTests(JsonServicesFixture host)
        {
            this.host = host;
        }

        [Fact]
        public void InitializeCreatesTheFeeFolders()
        {
            Assert.True(host.FeeScalesCreated);
            Assert.Contains("Creating JSON services container", host.Messages);
        }

        [Fact]
        public void TestServiceAnswersInPlainText()
        {
            // Uses a fresh JsonInterop instead of host.Execute and compares the raw string,
            // because the test service answers in text, not JSON.
            Assert.Equal("Hello world from test service!", new JsonInterop().Execute("{\"service\":\"test\"}"));
        }

        [Fact]
        public void FeeScaleDatesAreDelphiDates()
        {
            var reply = host.Execute("{\"service\":\"feeScaleDates\"}");
            Assert.Equal("feeScaleDates", (string)reply["response"]);
            // 45017 is the Delphi day count, in days since 1899-12-30, for 2023-04-01, the date of
            // the 2023-04-01.nhfx scale.
            Assert.Contains(45017, reply["parameters"]["dates"].Values<int>());
        }

        [Fact]
        public void GetFeeScaleListsEveryPriceOfTheScaleInForce()
        {
            var prices = host.Execute("{\"service\":\"getFeeScale\",\"parameters\":{\"date\":\"2023-05-01\"}}")["parameters"]["feeScale"];
            Assert.Equal(16, prices.Count());
            // The entry is picked by its full code text, qualifier included, so "0401 (3-6)" must
            // match exactly.
            var step = prices.Single(x => (string)x["code"] == "0401 (3-6)");
            Assert.Equal(20.00m, (decimal)step["dentist"]);
        }

        [Fact]
        public void LookupFeeCodeGivesTheFeeForOne()
        {
            // The fee must still come back as 8.50 under the culture that the fixture's
            // InCommaDecimalCulture wrapper sets.
            JsonServicesFixture.InCommaDecimalCulture(() =>
            {
                var found = host.Execute("{\"service\":\"lookupFeeCode\",\"parameters\":{\"acceptanceDate\":\"2023-05-01\",\"code\":\"0101\"}}")["parameters"];
                Assert.True((bool)found["found"]);
                // A request dated 2023-05-01 is answered from the 2023-04-01 scale, the latest one
                // not after it.
                Assert.Equal("2023-04-01", (string)found["feeScaleDate"]);
                Assert.Equal(8.50m, (decimal)found["fee"]["dentist"]);
            });
        }

        [Fact]
        public void PricingGivesTheFullBreakdown()
        {
            // The second argument is a JSON fragment with a leading comma, holding extra request
            // properties. The two one-surface 1401 fillings on tooth 16 (M and O) should merge
            // into one 1403 and one chart entry for MO. The totals fit a patient share of 80%:
            // 22.50 × 0.8 = 18.00.
            var pricing = host.Price("{\"code\":\"0101\"},{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"M\"},{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"O\"}", ",\"options\":\"IncludeDescriptions\"")["parameters"];
            Assert.Equal(new[] {"0101", "1403"}, pricing["treatments"].Select(x => (string)x["code"]));
            Assert.Equal("Amalgam filling mesial or distal occlusal", (string)pricing["treatments"][1]["description"]);
            Assert.Equal(new JArray(new JObject {["annotation"] = "Filling", ["surfaces"] = "MO", ["material"] = "Amalgam", ["tooth"] = 16}), pricing["chart"]);
            Assert.Empty(pricing["errors"]);
            Assert.Equal(22.50m, (decimal)pricing["total"]["dentist"]);
            Assert.Equal(18.00m, (decimal)pricing["total"]["patient"]);
        }

        [Fact]
        public void PricingTotalOnlyLeavesOutTheBreakdown()
        {
            var pricing = host.Price("{\"code\":\"0101\"}", ",\"totalOnly\":true")["parameters"];
            // With totalOnly the treatments property is absent rather than empty.
            Assert.Null(pricing["treatments"]);
            Assert.Equal(8.50m, (decimal)pricing["total"]["dentist"]);
        }

        [Fact]
        public void PricingWithNoChartingGivesAnEmptyChart()
        {
            var pricing = host.Price("{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"M\"}", ",\"options\":\"NoCharting\"")["parameters"];
            Assert.Empty(pricing["chart"]);
            // Without IncludeDescriptions a treatment carries no description.
            Assert.Null(pricing["treatments"][0]["description"]);
        }

        [Fact]
        public void UpdateCacheFindsANewFeeScale()
        {
            // Loading the dates first means the service already has its cache before the new file
            // exists, so the later date should only show through updateCache.
            host.Execute("{\"service\":\"feeScaleDates\"}");
            // The 2023-04-01 scale is copied under a 2030-01-01 name, and 47484 below is the
            // Delphi day count of 2030-01-01.
            File.Copy(Path.Combine(JsonServicesFixture.DataPath, "2023-04-01.nhfx"), Path.Combine(host.AppDataPath, "FeeScales", "2030-01-01.nhfx"));
            Assert.Equal("updateCache", (string)host.Execute("{\"service\":\"updateCache\",\"parameters\":{\"cacheType\":\"FeeScale\"}}")["response"]);
            Assert.Contains(47484, host.Execute("{\"service\":\"feeScaleDates\"}")["parameters"]["dates"].Values<int>());
        }

        [Fact]
        public void ListMissingFeeFilesGivesTheFilesNotOnDisk()
        {
            var missing = host.Execute("{\"service\":\"listMissingFeeFiles\",\"parameters\":{\"feeScales\":[\"2023-04-01.nhfx\",\"2024-04-01.nhfx\"],\"feeInformation\":[\"2023-04-01.mfix\"]}}")["parameters"];
            Assert.Equal(new[] {"2024-04-01.nhfx"}, missing["feeScales"].Values<string>());
            // 2023-04-01.mfix is expected on disk, so no fee-information file is reported missing.
            Assert.Empty(missing["feeInformation"]);
        }

        /// <summary>
        /// Each row gives a request, the exception type name and the message expected in the
        /// reply's error object. "42" is valid JSON but not an object.
        /// </summary>
        [Theory]
        [InlineData("{\"service\":\"nothing\"}", "System.InvalidOperationException", "No handler is registered for service 'nothing'.")]
        [InlineData("{\"parameters\":{}}", "System.ArgumentException", "JSON service property is missing.")]
        [InlineData("{\"service\":12}", "System.ArgumentException", "JSON service property is not of type string.")]
        [InlineData("{\"service\":\" \"}", "System.ArgumentException", "JSON service property cannot be white space.")]
        [InlineData("{\"service\":\"getFeeScale\"}", "System.InvalidOperationException", "Request parameters missing for JSON service getFeeScale.")]
        [InlineData("42", "System.InvalidOperationException", "No JSON object found before end of input.")]
        public void ErrorsComeBackAsErrorJson(string request, string type, string message)
        {
            var error = host.Execute(request)["error"];
            Assert.Equal(type, (string)error["type"]);
            Assert.Equal(message, (string)error["message"]);
        }

        [Fact]
        public void AnAcceptanceDateBeforeEveryScaleIsAnError()
        {
            // No scale starts on or before 2000-01-01, so there is no scale in force.
            var error = host.Execute("{\"service\":\"lookupFeeCode\",\"parameters\":{\"acceptanceDate\":\"2000-01-01\",\"code\":\"1401\"}}")["error"];
            Assert.Equal("System.ArgumentOutOfRangeException", (string)error["type"]);
        }
    }
}
