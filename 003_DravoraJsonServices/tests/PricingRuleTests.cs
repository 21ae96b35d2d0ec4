/*
 * Checks the pricing rules through host.Price: how fillings are re-coded per tooth, the patient
 * charge cap, prior approval, free replacements, six-digit codes and how bad input is reported.
 * Codes reduces a reply to its treatment codes in order.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.JsonServices.Tests
{
    /// <summary>The fee rules that pricing rests on, through the pricing service.</summary>
    [Collection("JsonServices")]
    public class PricingRuleTests
    {
        private readonly JsonServicesFixture host;

        public PricingRuleTests(JsonServicesFixture host)
        {
            this.host = host;
        }

        private string[] Codes(string treatments)
        {
            return host.Price(treatments)["parameters"]["treatments"].Select(x => (string)x["code"]).ToArray();
        }

        /// <summary>
        /// Each row is the treatments sent and the single code expected back. For example, 1401 M
        /// plus 1401 OD on tooth 16 cover MOD and become one 1404.
        /// </summary>
        [Theory]
        [InlineData("{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"M\"},{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"OD\"}", "1404")]
        [InlineData("{\"code\":\"1402\",\"tooth\":36,\"surfaces\":\"DO\"}", "1403")]
        [InlineData("{\"code\":\"1401\",\"tooth\":11,\"surfaces\":\"MI\"}", "1402")]
        [InlineData("{\"code\":\"1403\",\"tooth\":26,\"surfaces\":\"B\"}", "1401")]
        [InlineData("{\"code\":\"1420\",\"tooth\":11,\"surfaces\":\"B\"}", "1421")]
        [InlineData("{\"code\":\"1421\",\"tooth\":11,\"surfaces\":\"B\"},{\"code\":\"1421\",\"tooth\":11,\"surfaces\":\"M\"}", "1420")]
        [InlineData("{\"code\":\"1427\",\"tooth\":11,\"surfaces\":\"B\"}", "1426")]
        [InlineData("{\"code\":\"1426\",\"tooth\":11,\"surfaces\":\"B\"},{\"code\":\"1426\",\"tooth\":11,\"surfaces\":\"M\"}", "1427")]
        public void FillingCodesAreChosenPerToothAndMaterial(string treatments, string code)
        {
            Assert.Equal(new[] {code}, Codes(treatments));
        }

        [Fact]
        public void FillingsOnOneToothOverTheMaximumBecome1470()
        {
            // The 1404, 1420 and 1426 on tooth 16 together become one 1470, while tooth 17's 1401
            // stands.
            Assert.Equal(new[] {"1470", "1401"}, Codes("{\"code\":\"1404\",\"tooth\":16,\"surfaces\":\"MOD\"},{\"code\":\"1420\",\"tooth\":16,\"surfaces\":\"B\"},{\"code\":\"1426\",\"tooth\":16,\"surfaces\":\"L\"},{\"code\":\"1401\",\"tooth\":17,\"surfaces\":\"O\"}"));
        }

        [Fact]
        public void AnAdditionalFeeCodeRaisesTheMaximumTo1471()
        {
            // With 1422 in place of 1426 the result is 1471.
            Assert.Equal(new[] {"1471"}, Codes("{\"code\":\"1404\",\"tooth\":16,\"surfaces\":\"MOD\"},{\"code\":\"1420\",\"tooth\":16,\"surfaces\":\"B\"},{\"code\":\"1422\",\"tooth\":16,\"surfaces\":\"L\"}"));
        }

        [Fact]
        public void FillingsWithinTheMaximumStand()
        {
            Assert.Equal(new[] {"1404", "1421"}, Codes("{\"code\":\"1404\",\"tooth\":16,\"surfaces\":\"MOD\"},{\"code\":\"1421\",\"tooth\":16,\"surfaces\":\"B\"}"));
        }

        [Fact]
        public void ThePatientChargeIsCappedInTheTotalOnly()
        {
            // Range(11, 4) gives teeth 11 to 14, so four 2101 crowns are priced at 600.00 to the
            // dentist. The first treatment line carries 480.00, 80% of 600.00, but the total's
            // patient figure is held at 384.00.
            var pricing = host.Price(string.Join(",", Enumerable.Range(11, 4).Select(t => "{\"code\":\"2101\",\"tooth\":" + t + "}")))["parameters"];
            Assert.Equal(480.00m, (decimal)pricing["treatments"][0]["patient"]);
            Assert.Equal(384.00m, (decimal)pricing["total"]["patient"]);
            Assert.Equal(600.00m, (decimal)pricing["total"]["dentist"]);
        }

        [Fact]
        public void PriorApprovalCountsOnlyNonDiagnosticFeesAboveTheLimit()
        {
            var crowns = "{\"code\":\"2101\",\"tooth\":11},{\"code\":\"2101\",\"tooth\":12}";
            // Here requiresApproval is absent, not false; swapping the two 0101s for a second 2701
            // sets it.
            Assert.Null(host.Price(crowns + ",{\"code\":\"0101\"},{\"code\":\"0101\"},{\"code\":\"2701\",\"tooth\":26,\"surfaces\":\"O\"}")["parameters"]["requiresApproval"]);
            Assert.True((bool)host.Price(crowns + ",{\"code\":\"2701\",\"tooth\":26,\"surfaces\":\"O\"},{\"code\":\"2701\",\"tooth\":27,\"surfaces\":\"O\"}")["parameters"]["requiresApproval"]);
        }

        [Fact]
        public void FreeReplacementsAreCountedApartAndCostThePatientNothing()
        {
            // The free replacement stays its own line, flagged by curFlag and with no patient
            // field.
            var treatments = host.Price("{\"code\":\"2101\",\"tooth\":11},{\"code\":\"2101\",\"tooth\":12,\"freeReplacement\":true}")["parameters"]["treatments"];
            Assert.Equal(2, treatments.Count());
            Assert.Equal(120.00m, (decimal)treatments[0]["patient"]);
            Assert.True((bool)treatments[1]["curFlag"]);
            Assert.Null(treatments[1]["patient"]);
        }

        [Fact]
        public void ASixDigitCodeCarriesItsCount()
        {
            // Each six-digit code splits into code 0401 and a two-digit qualifier, and its value
            // follows the qualifier.
            var treatment = host.Price("{\"code\":\"040103\"},{\"code\":\"040102\"}")["parameters"]["treatments"];
            Assert.Equal(new[] {"0401", "0401"}, treatment.Select(x => (string)x["code"]));
            Assert.Equal(new[] {"03", "02"}, treatment.Select(x => (string)x["qualifier"]));
            Assert.Equal(new[] {20.00m, 30.00m}, treatment.Select(x => (decimal)x["value"]));
        }

        [Fact]
        public void MissingToothSurfacesOrUnknownCodesAreReported()
        {
            // Each item fails differently: no tooth, no surfaces, unknown code. Each adds one
            // entry to errors rather than failing the request, and the 1401 is still listed but
            // not charted.
            var pricing = host.Price("{\"code\":\"2101\"},{\"code\":\"1401\",\"tooth\":16},{\"code\":\"9999\"}")["parameters"];
            Assert.Equal(3, pricing["errors"].Count());
            Assert.Equal(new[] {"1401"}, pricing["treatments"].Select(x => (string)x["code"]));
            Assert.Empty(pricing["chart"]);
        }

        [Fact]
        public void ABadSurfaceIsAnError()
        {
            // An unknown surface letter fails the whole request with an error object instead.
            Assert.Equal("System.ArgumentException", (string)host.Price("{\"code\":\"1401\",\"tooth\":16,\"surfaces\":\"X\"}")["error"]["type"]);
        }
    }
}
