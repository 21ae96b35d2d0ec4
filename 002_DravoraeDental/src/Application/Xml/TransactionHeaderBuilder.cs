/*
 * Builds the TransactionHeader element placed before the body in every envelope. It holds
 * priority, status, the sending practice, software and service details, STTL, the transaction id
 * and time, and one body definition that names the body.
 */
using System.Xml.Linq;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application.Xml
{
    public class TransactionHeaderBuilder : ITransactionHeaderBuilder
    {
        private readonly StaticData staticData;

        private readonly XBuilder x;

        public TransactionHeaderBuilder(XBuilder xBuilder, StaticData staticData)
        {
            this.staticData = staticData;
            x = xBuilder;
        }

        public XElement Build(TransactionHeader header, XElement body)
        {
            // Static data is validated before SiteId and PracticeName are read into the sender
            // details.
            staticData.Validate();

            return x.Element("TransactionHeader",
                new XAttribute("SchemaVersion", "1.0"),
                x.Element("MsgPriority", header.Priority.ToString().ToLowerInvariant()),
                x.Element("MsgStatus", header.Status.ToString().ToLowerInvariant()),
                x.Element("SenderDetails",
                    x.Element("OrganisationType", "dentalpractice"),
                    x.Element("OrganisationID", staticData.SiteId),
                    x.Element("OrganisationName", staticData.PracticeName)),
                x.Element("Software",
                    x.Element("ProductName", new XAttribute("ProductVersion", "4.8"), "Dravora"),
                    x.Element("ProductAuthor", "SelriRio Ltd")),
                x.Element("AppServiceName",
                    new XAttribute("ServiceVersion", "1.0"), "Dental"),
                x.Element("AppSTTL", header.Sttl),
                x.Element("AppTransID", header.TransactionId.ToString()),
                x.Element("AppTransStepRef", 1),
                x.Element("AppTransDateTime", header.DateTime.ToString("s")),
                x.Element("MsgCategory", "single"),
                x.Element("AppBodyTypeQty", 1),
                x.Element("BodyDefinitions",
                    x.Element("BodyDefinition",
                        x.Element("Name", body.Name.LocalName),
                        x.Element("Position", 1),
                        x.Element("Count", 1),
                        x.Element("Signing", true))));
        }
    }
}
