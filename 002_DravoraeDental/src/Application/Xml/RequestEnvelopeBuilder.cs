/*
 * Shared pieces for request messages: organisation, practitioner and patient elements, plus Build,
 * which wraps a body in the envelope and serializes it. The envelope root takes the body's local
 * name plus Env. It holds the transaction header from the injected header builder, followed by
 * AppBodies containing the body.
 */
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.Application.Xml
{
    public class RequestEnvelopeBuilder
    {
        private readonly XBuilder x;
        private readonly ITransactionHeaderBuilder headerBuilder;

        public RequestEnvelopeBuilder(XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder)
        {
            x = xBuilder;
            this.headerBuilder = headerBuilder;
        }

        public string Build(TransactionHeader header, XElement body)
        {
            var root = CreateRootElement(header, body);
            var xDoc = new XDocument(root);
            // The whole document, header included, is returned as one string.
            return WriteDocumentToString(xDoc);
        }

        public XElement BuildOrganisation(string elementName, StaticData staticData)
        {
            return x.Element(elementName,
                x.Element("OrganisationId", x.Element("IdValue", staticData.SiteId)),
                x.Element("OrganisationName", staticData.PracticeName),
                x.Element("OrganisationType", "dentalpractice"),
                x.Address(staticData.AddressLines, staticData.Postcode),
                string.IsNullOrWhiteSpace(staticData.TelephoneNumber) ? null : x.Element("TelephoneNumber", staticData.TelephoneNumber)
            );
        }

        public XElement BuildPractitioner(string elementName, DentistDetails dentist)
        {
            return
                x.Element(elementName,
                    x.Element("HcpName",
                        x.Element("StructuredName",
                            x.Element("FamilyName", dentist.Surname),
                            x.Element("GivenName", dentist.Forename)
                            )),
                    x.Element("ProfType", "Dentist"),
                    x.Element("HcpId",
                        x.Element("ProfCode", dentist.ListNumber),
                        x.Element("ProfCodeScheme", "Dental List Number")
                    )
                );
        }

        public XElement GetPatientDetails(PatientDetails patient)
        {
            return
                x.Element("PatientDetails",
                    x.Optional(patient.ChiNumber, s => x.Element("CHINumber", s)),
                    x.Element("Name",
                        x.Element("FamilyName", patient.Surname),
                        x.Element("GivenName", patient.Forename)
                    ),
                    x.Address(patient.Address, patient.Postcode),
                    x.Element("DateOfBirth", patient.DateOfBirth.ToEDentalDate()),
                    x.Element("Sex", patient.Sex.ToString()[0].ToString().ToLowerInvariant())
                );
        }


        private XElement CreateRootElement(TransactionHeader header, XElement body)
        {
            // For a DentalPatientDetailsRequest body, the root is named
            // DentalPatientDetailsRequestEnv.
            return x.Element(body.Name.LocalName + "Env",
                new XAttribute("SchemaVersion", "1.0"),
                    headerBuilder.Build(header, body), x.Element("AppBodies", body)
            );
        }

        private static string WriteDocumentToString(XDocument xDoc)
        {
            // The writer is disposed only after its text has been read.
            using (var sw = new Utf8StringWriter())
            {
                xDoc.Save(sw);
                return sw.ToString();
            }
        }
    }
}
