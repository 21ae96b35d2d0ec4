/*
 * Builds the patient details request as an XML string. A DentalPatientDetailsRequest body holds
 * the practice, the dentist, the search reference and the patient, and RequestEnvelopeBuilder
 * wraps that body in the transaction envelope.
 */
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Infrastructure.ExtensionMethods;
using Dravora.eDental.RequestProcessing.Parameters;

namespace Dravora.eDental.Application.Xml
{
    public class PatientDetailsRequestEnvelopeBuilder
    {
        private readonly XBuilder x;

        private readonly ITransactionHeaderBuilder headerBuilder;
        private readonly StaticData staticData;

        public PatientDetailsRequestEnvelopeBuilder(XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder, StaticData staticData)
        {
            x = xBuilder;
            this.headerBuilder = headerBuilder;
            this.staticData = staticData;
        }

        public string Build(PatientSearchParameters search)
        {
            // This runs before the envelope is built because the header builder reads Priority and
            // Sttl. It changes the caller's header object in place.
            EnforceRequiredParameters(search.Header);

            var envelopeBuilder = new RequestEnvelopeBuilder(x, headerBuilder);
            var patient = search.Patient;

            return envelopeBuilder.Build(search.Header, x.Element("DentalPatientDetailsRequest",
                new XAttribute("SchemaVersion", "1.0"),
                envelopeBuilder.BuildOrganisation("RequestingOrganisationDetails", staticData),
                envelopeBuilder.BuildPractitioner("RequestingPractitionerDetails", search.Dentist),
                x.Element("PatientDetailsRequestReference", search.SearchReference),
                x.Optional(search.ResponseReference, s => new[]
                {
                    x.Element("SecondarySearch", true),
                    x.Element("InitialSearchReference", s)
                }),
                envelopeBuilder.GetPatientDetails(patient)));
        }

        private static void EnforceRequiredParameters(TransactionHeader header)
        {
            // Priority is forced to Immediate whatever the caller set. Sttl keeps a nonzero value
            // from the caller and otherwise becomes 120.
            header.Priority = MsgPriority.Immediate;
            if (header.Sttl == 0)
                header.Sttl = 120;
        }
    }
}
