/*
 * Tests the parts of the eDental services one at a time, without the Adapter: the schema
 * validator, the auditor, the JSON request parser, the request and response handler factories, and
 * the reply handlers that turn XML envelopes into callback JSON. The class supplies IEnvironment,
 * so audits go to a temporary documents folder of its own and not to My Documents. Reply wraps a
 * body in a namespaced envelope with the fixed Header, passes it to a handler and returns the
 * parameters of the JSON it makes. Each reply test therefore states only the body it needs.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Application.Xml;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.RequestProcessing;
using Dravora.eDental.RequestProcessing.Requests;
using Dravora.eDental.ResponseProcessing;
using Dravora.eDental.ResponseProcessing.Responses;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Dravora.eDental.Tests
{
    /// <summary>The schema check, the audit, the parser, the handler factories and the reply handlers.</summary>
    [Collection("EDental")]
    public class RuleTests : IEnvironment
    {
        /// <summary>
        /// A new folder for each test instance, so the Single calls in the audit test see only that
        /// test's files.
        /// </summary>
        private readonly string documents = Path.Combine(Path.GetTempPath(), "EDentalTests", Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The host is taken but not used, which makes xUnit create it first. Its constructor sets
        /// the current folder that XmlSchemaValidator reads the schemas from.
        /// </summary>
        public RuleTests(EDentalHost host)
        {
        }

        public string GetMyDocumentsFolder() => documents;

        /// <summary>
        /// The AppSTTL of 600 here is what the schedule reply reports as sttl.
        /// </summary>
        private const string Header = "<TransactionHeader><AppSTTL>600</AppSTTL><AppTransID>T1</AppTransID><AppTransDateTime>2026-12-01T10:00:00</AppTransDateTime></TransactionHeader>";

        private static JToken Reply(IResponseHandler handler, string envelope, string body)
        {
            var xml = $"<{envelope} xmlns=\"{EDentalConstants.Namespace}\">{Header}<AppBodies>{body}</AppBodies></{envelope}>";
            // MessageText holds the whole callback JSON; only its parameters are returned.
            return JObject.Parse(handler.GetJsonResponse(XElement.Parse(xml)).MessageText)["parameters"];
        }

        [Fact]
        public void TheSchemaCheckTakesEachEnvelopeAndRefusesAWrongOne()
        {
            var validator = new XmlSchemaValidator();
            // Each envelope name also names its schema file, with -v1-0.xsd added.
            foreach (var envelope in new[] {"DentalClaimRequestEnv", "DentalPatientDetailsRequestEnv", "DentalReconciliationFileRequestEnv"})
                validator.Validate($"<{envelope} SchemaVersion=\"1.0\" xmlns=\"{EDentalConstants.Namespace}\">{Header}<AppBodies/></{envelope}>", envelope + "-v1-0.xsd");

            // Without the TransactionHeader the claim envelope fails, and the failure is thrown as
            // an exception.
            Assert.Throws<System.Xml.Schema.XmlSchemaValidationException>(() => validator.Validate(
                $"<DentalClaimRequestEnv SchemaVersion=\"1.0\" xmlns=\"{EDentalConstants.Namespace}\"><AppBodies/></DentalClaimRequestEnv>", "DentalClaimRequestEnv-v1-0.xsd"));
        }

        [Fact]
        public void AMessageIsAuditedAsJsonAndXmlUnderItsDirectionAndType()
        {
            // Only the documents folder comes from this test; writing and naming are left to
            // FileWriter and AuditorHelper.
            var auditor = new RequestResponseAuditor(new FileWriter(), new AuditorHelper(this));
            // Request audits go under sent, Response audits under received.
            auditor.Audit(AuditType.Request, "claim", "42 (T1)", "{}", "<x/>");
            auditor.Audit(AuditType.Response, "claim", "42 (T1)", "{\"r\":1}", "<r/>");

            var messages = Path.Combine(documents, "Dravora", "eDental", "Messages");
            var sent = Directory.GetFiles(Path.Combine(messages, "sent", "claim", "json")).Single();
            // The file name is the message id, a space, then a timestamp of two-digit day,
            // three-letter month, year and time with dots between its parts.
            Assert.Matches(@"^42 \(T1\) \d\d-\w{3}-\d{4} \d\d\.\d\d\.\d\d\.json$", Path.GetFileName(sent));
            Assert.Equal("{}", File.ReadAllText(sent));
            // The XML copy has the same name with .xml, in the xml folder beside the json one.
            Assert.Equal("<x/>", File.ReadAllText(Path.ChangeExtension(sent, "xml").Replace(Path.Combine("json", ""), Path.Combine("xml", ""))));
            Assert.Equal("<r/>", File.ReadAllText(Directory.GetFiles(Path.Combine(messages, "received", "claim", "xml")).Single()));
        }

        [Theory]
        [InlineData(null, typeof(ArgumentNullException), "Value cannot be null.")]
        [InlineData(" ", typeof(ArgumentException), "JSON cannot be null or white space.")]
        [InlineData("{\"params\":{}}", typeof(ArgumentException), "JSON request property is missing.")]
        [InlineData("{\"request\":1,\"params\":{}}", typeof(ArgumentException), "JSON request property is not of type string.")]
        [InlineData("{\"request\":\"claim\"}", typeof(ArgumentException), "JSON params property is missing.")]
        public void TheParserRefusesABadRequest(string json, Type exception, string message)
        {
            // The second argument names the JSON property that holds the request type.
            var error = Assert.Throws(exception, () => new JsonRequestResponseParser().Parse(json, "request"));
            Assert.StartsWith(message, error.Message);
        }

        [Fact]
        public void TheHandlerFactoriesRefuseUnknownDuplicateAndUnmarkedHandlers()
        {
            // The factories are built with null, which is enough here for registering and lookup.
            var requests = new RequestHandlerFactory(null);
            requests.Register<ScheduleRequest>();
            // Registering the same handler type twice throws ArgumentException.
            Assert.Throws<ArgumentException>(() => requests.Register<ScheduleRequest>());
            Assert.Throws<InvalidOperationException>(() => requests.GetHandler("unknown"));
            // Register refuses UnmarkedResponse, a subclass that only inherits from
            // AcknowledgeResponse.
            Assert.Throws<InvalidOperationException>(() => new ResponseHandlerFactory(null).Register<UnmarkedResponse>());
        }

        private class UnmarkedResponse : AcknowledgeResponse
        {
        }

        [Fact]
        public void RepliesWithoutTheirOptionalElementsGiveDefaults()
        {
            // A missing Description and a missing Details come back as empty strings, not null.
            var acknowledge = Reply(new AcknowledgeResponse(), "AcknowledgeEnv", "<Acknowledge><Code>0</Code></Acknowledge>");
            Assert.Equal("", (string)acknowledge["description"]);
            Assert.Equal("", (string)acknowledge["details"]);

            var claim = Reply(new ClaimResponse(), "DentalClaimResponseEnv",
                "<DentalClaimResponse><PracticeClaimReference>000042</PracticeClaimReference><ClaimValidationFlag>false</ClaimValidationFlag></DentalClaimResponse>");
            // The zero-padded reference 000042 is read as the number 42.
            Assert.Equal(42, (int)claim["reference"]);
            Assert.Empty(claim["errors"]);

            var search = Reply(new PatientSearchResponse(), "DentalPatientDetailsResponseEnv",
                "<DentalPatientDetailsResponse><PatientDetailsRequestReference>S1</PatientDetailsRequestReference>" +
                "<PatientDetailsResponseReference>R1</PatientDetailsResponseReference><PatientFoundFlag>false</PatientFoundFlag></DentalPatientDetailsResponse>");
            Assert.Equal("", (string)search["chi"]);
            Assert.Empty(search["treatments"]);
            Assert.Empty(search["patients"]);

            var schedule = Reply(new ScheduleResponse(), "DentalReconciliationFileResponseEnv",
                "<ResponseDetails><ScheduleDate>2026-12-01</ScheduleDate><ScheduleDetails><ScheduleNumber>3</ScheduleNumber>" +
                "<ItemsOfService><ReferenceNumber>42</ReferenceNumber><AmountAuthorised>14</AmountAuthorised><PatientChargeAuthorised>11.2</PatientChargeAuthorised></ItemsOfService>" +
                "</ScheduleDetails></ResponseDetails>");
            // An item without a remission amount or chi gives 0 for the amount and JSON null for
            // chi.
            var item = schedule["schedules"][0]["items"][0];
            Assert.Equal(0, (double)item["remissionAmount"]);
            Assert.Equal(JTokenType.Null, item["chi"].Type);
            // sttl comes from the AppSTTL in the shared Header.
            Assert.Equal(600, (int)schedule["sttl"]);
        }

        [Fact]
        public void AReplyMissingARequiredElementIsAnError()
        {
            // A body without DentalClaimResponse throws InvalidOperationException instead of
            // giving JSON.
            Assert.Throws<InvalidOperationException>(() => { Reply(new ClaimResponse(), "DentalClaimResponseEnv", "<Other/>"); });
        }
    }
}
