/*
 * Builds claim envelopes from JSON claims and checks which elements the builder forces, fills in,
 * codes or leaves out. Each test starts from EDentalHost.Claim() and changes one part. Build
 * passes the JSON through ClaimParameters, as a request would, into ClaimRequestEnvelopeBuilder
 * with fixed static data, then parses the XML back. Values collects, in document order, the text
 * of every descendant with a given local name in the eDental namespace.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Application.Xml;
using Dravora.eDental.RequestProcessing.Parameters;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.eDental.Tests
{
    /// <summary>What the claim builder leaves out or forces.</summary>
    public class ClaimBuilderTests
    {
        private static readonly XNamespace ns = EDentalConstants.Namespace;

        /// <summary>
        /// The static data is minimal: one site, a practice name and a two-line address. One
        /// EDentalXmlBuilder is shared by the header builder and the envelope builder.
        /// </summary>
        private static XElement Build(JObject claim)
        {
            var staticData = StaticData.Parse("{\"SiteId\":\"1\",\"PracticeName\":\"P\",\"Address\":\"1 Street\\nAB1 2CD\"}");
            var x = new EDentalXmlBuilder();
            var builder = new ClaimRequestEnvelopeBuilder(x, new TransactionHeaderBuilder(x, staticData), staticData);
            return XElement.Parse(builder.Build(claim.ToObject<ClaimParameters>()));
        }

        /// <summary>
        /// Returns an empty array when no element matches, which lets tests assert that a part was
        /// left out.
        /// </summary>
        private static string[] Values(XElement envelope, string name)
        {
            return envelope.Descendants(ns + name).Select(x => x.Value).ToArray();
        }

        [Fact]
        public void PriorityIsAlwaysNormalAndAZeroTimeToLiveIsThreeDays()
        {
            var claim = EDentalHost.Claim();
            // The priority given in the JSON is ignored; MsgPriority stays "normal".
            claim["header"]["priority"] = "Immediate";
            var envelope = Build(claim);
            Assert.Equal(new[] {"normal"}, Values(envelope, "MsgPriority"));
            // A zero time to live becomes 259200 seconds (3 × 24 × 3600); a nonzero value such as
            // 100 is written unchanged.
            Assert.Equal(new[] {"259200"}, Values(envelope, "AppSTTL"));

            claim["header"]["sttl"] = 100;
            Assert.Equal(new[] {"100"}, Values(Build(claim), "AppSTTL"));
        }

        [Fact]
        public void AnUnder18ExemptionLeavesOutTheCompletionDateAndDeclaration()
        {
            var claim = EDentalHost.Claim();
            // onAcceptance is replaced by an object that holds only an Under18 exemption.
            claim["payment"]["onAcceptance"] = new JObject {["exemption"] = "Under18"};
            var envelope = Build(claim);
            Assert.Empty(Values(envelope, "DateOfCompletion"));
            Assert.Empty(Values(envelope, "DeclarationOnCompletion"));
        }

        [Fact]
        public void PftrLeavesOutThePatientsCompletionDeclaration()
        {
            var claim = EDentalHost.Claim();
            claim["declaration"]["dentist"]["pftr"] = true;
            claim["declaration"]["dentist"]["pftrFee"] = true;
            var envelope = Build(claim);
            // PFTR keeps DateOfCompletion but drops the patient's completion declaration.
            Assert.Equal(new[] {"true"}, Values(envelope, "PFTRFeeRequired"));
            Assert.Empty(Values(envelope, "DeclarationOnCompletion"));
            Assert.Single(Values(envelope, "DateOfCompletion"));
        }

        [Fact]
        public void NoExemptionWritesNoExemptionDetails()
        {
            Assert.Empty(Values(Build(EDentalHost.Claim()), "ExemptionDetails"));
        }

        [Fact]
        public void ExemptionDetailsGiveTheCurrentStatusAndTheChangedOne()
        {
            var claim = EDentalHost.Claim();
            // statusChanged with both statuses set: the completion status becomes the current
            // details, and the acceptance status goes in an element of its own.
            claim["payment"]["statusChanged"] = true;
            claim["payment"]["onAcceptance"] = new JObject {["exemption"] = "IncomeSupport"};
            claim["payment"]["onCompletion"] = new JObject
            {
                ["exemption"] = "Ag2", ["certificate"] = " 123 ", ["noEvidence"] = true,
                ["recipient"] = new JObject {["surname"] = "Smith", ["forename"] = "Mary", ["niNumber"] = "AB123456C"}
            };
            // Single also asserts that there is exactly one ExemptionDetails element.
            var details = Build(claim).Descendants(ns + "ExemptionDetails").Single();
            var current = details.Element(ns + "ExemptionOrRemissionStatusDetails");
            Assert.Equal(new[] {"H2"}, Values(current, "BenefitCategoryCode"));
            // The certificate " 123 " comes out trimmed.
            Assert.Equal(new[] {"123"}, Values(current, "HC2CertificateNumber"));
            Assert.Equal(new[] {"AB123456C"}, Values(current, "BenefitRecipientNINumber"));
            Assert.Equal(new[] {"true"}, Values(details, "ExemptionOrRemissionStatusChanged"));
            Assert.Equal(new[] {"IS"}, Values(details.Element(ns + "ExemptionOrRemissionStatusOnAcceptanceDetails"), "BenefitCategoryCode"));
        }

        [Fact]
        public void ChartAnnotationsAndMaterialsAreSentAsTheirCodes()
        {
            var claim = EDentalHost.Claim();
            // Tooth 27 has an annotation only, and tooth 28 has neither annotation nor material,
            // so tooth 28 adds a DentalChart element but no code.
            claim["treatment"]["chart"] = JArray.Parse("[{\"tooth\":26,\"annotation\":\"GoldInlay\",\"material\":\"Glass\"},{\"tooth\":27,\"annotation\":\"Other\"},{\"tooth\":28}]");
            var envelope = Build(claim);
            Assert.Equal(new[] {"IN", "O"}, Values(envelope, "AnnotationCode"));
            Assert.Equal(new[] {"G"}, Values(envelope, "MaterialCode"));
            Assert.Equal(3, Values(envelope, "DentalChart").Length);
        }

        [Fact]
        public void ABpeWithoutAJawIsRefused()
        {
            var claim = EDentalHost.Claim();
            // Only the upper jaw is given; the missing lower jaw makes the build throw.
            claim["treatment"]["bpe"] = new JObject {["upper"] = new JObject {["left"] = "1", ["anterior"] = "2", ["right"] = "*"}};
            Assert.Throws<ArgumentNullException>(() => Build(claim));
        }

        [Fact]
        public void ARepresentativeIsNamedWithTheirAddress()
        {
            var claim = EDentalHost.Claim();
            // A representative as the declaring party is written as code 1.
            claim["declaration"]["patient"]["onAcceptance"]["who"] = "Representative";
            claim["declaration"]["patient"]["onAcceptance"]["representative"] = new JObject
            {
                ["surname"] = "Smith", ["forename"] = "Mary", ["address"] = "3 Lane\n\nTown", ["postcode"] = "AB1 4GH"
            };
            var acceptance = Build(claim).Descendants(ns + "DeclarationOnAcceptance").Single();
            Assert.Equal(new[] {"1"}, Values(acceptance, "PatientOrRepresentativeCode"));
            Assert.Equal(new[] {"Smith"}, Values(acceptance, "FamilyName"));
            // The blank line between "3 Lane" and "Town" yields no AddressLine.
            Assert.Equal(new[] {"3 Lane", "Town"}, Values(acceptance, "AddressLine"));
        }
    }
}
