/*
 * Builds the reconciliation file request as an XML string. A DentalReconciliationFileRequest body
 * holds the practice and the current UTC time, and it is wrapped in the transaction envelope.
 */
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application.Xml
{
    public class ScheduleRequestEnvelopeBuilder
    {
        private readonly ITransactionHeaderBuilder headerBuilder;
        private readonly StaticData staticData;

        private readonly XBuilder x;

        public ScheduleRequestEnvelopeBuilder(XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder, StaticData staticData)
        {
            x = xBuilder;
            this.headerBuilder = headerBuilder;
            this.staticData = staticData;
        }


        public string Build(TransactionHeader header)
        {
            EnforceHeaderConstraints(header);

            var envelopeBuilder = new RequestEnvelopeBuilder(x, headerBuilder);

            return envelopeBuilder.Build(header, x.Element("DentalReconciliationFileRequest",
                new XAttribute("SchemaVersion", "1.0"),
                x.Element("AppLastBlockId", global::System.Guid.Empty.ToString()),
                envelopeBuilder.BuildOrganisation("RequestingOrganisationDetails", staticData),
                x.Element("RequestDateTime", Clock.UtcNow.ToString("s"))
            ));
        }

        private static void EnforceHeaderConstraints(TransactionHeader header)
        {
            // Unlike the patient request, this overwrites any values the caller set. Priority is
            // always Normal and Sttl is always 600, and both are applied before the header builder
            // reads them.
            header.Priority = MsgPriority.Normal;
            header.Sttl = 600; // Ten minutes.
        }
    }
}
