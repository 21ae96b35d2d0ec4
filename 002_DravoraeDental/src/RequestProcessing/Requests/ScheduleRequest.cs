/*
 * Sends a reconciliation file request through the XmlRequestHandler pipeline. Replies with a
 * DentalReconciliationFileResponseEnv root are turned into "schedule" JSON by ScheduleResponse.
 */
using Dravora.eDental.Application.Xml;
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Dravora.eDental.Application;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing.Requests
{
    public class ScheduleRequest : XmlRequestHandler
    {
        public ScheduleRequest(IEDentalTransport transport, IDravoraLogger logger, XmlSchemaValidator schemaValidator,
            XBuilder xBuilder, TransactionHeaderBuilder headerBuilder, StaticData staticData, Application.Interfaces.IRequestResponseAuditor auditor)
            : base(transport, logger, schemaValidator, xBuilder, headerBuilder, staticData, auditor)
        {
        }

        public override Message GetXmlRequest(JToken parameters)
        {
            ValidateParameters(parameters);

            var builder = new ScheduleRequestEnvelopeBuilder(xBuilder, headerBuilder, staticData);

            // The params object is read directly as the transaction header, so only header fields
            // are used. This Message gets the transaction id but no separate reference.
            var header = parameters.ToObject<TransactionHeader>();

            return new Message("schedule", header.TransactionId, builder.Build(header));
        }

        protected override string GetSchemaName()
        {
            return "DentalReconciliationFileRequestEnv-v1-0.xsd";
        }
    }
}
