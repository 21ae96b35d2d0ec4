/*
 * Turns a patient search request into a patient details XML envelope for the shared
 * XmlRequestHandler pipeline, which validates it against the named schema and sends it. Replies
 * with a DentalPatientDetailsResponseEnv root go to PatientSearchResponse.
 */
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Application.Xml;
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Dravora.eDental.Application;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing.Requests
{
    public class PatientSearchRequest : XmlRequestHandler
    {
        public PatientSearchRequest(IEDentalTransport transport, IDravoraLogger logger, IXmlSchemaValidator xmlSchemaValidator, 
                                    XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder, StaticData staticData, IRequestResponseAuditor auditor)
            : base(transport, logger, xmlSchemaValidator, xBuilder, headerBuilder, staticData, auditor)
        {
        }

        public override Message GetXmlRequest(JToken parameters)
        {
            // Rejects both a missing params property and an explicit JSON null before ToObject,
            // which would otherwise give a null object and fail on PatientCode.
            ValidateParameters(parameters);

            var builder = new PatientDetailsRequestEnvelopeBuilder(xBuilder, headerBuilder, staticData);

            var requestParameters = parameters.ToObject<Parameters.PatientSearchParameters>();

            return new Message("patientSearch", requestParameters.PatientCode, requestParameters.Header.TransactionId, builder.Build(requestParameters));
        }

        protected override string GetSchemaName()
        {
            return "DentalPatientDetailsRequestEnv-v1-0.xsd";
        }
    }
}
