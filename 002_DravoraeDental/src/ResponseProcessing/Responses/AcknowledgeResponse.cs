/*
 * Converts an AcknowledgeEnv reply into "acknowledge" JSON keyed by transaction id. It carries the
 * integer Code plus Description and Details, which become empty strings when absent.
 */
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure.ExtensionMethods;


namespace Dravora.eDental.ResponseProcessing.Responses
{
    [ResponseHandler("AcknowledgeEnv")]
    public class AcknowledgeResponse : ResponseHandler
    {
        protected override Message GetJsonResponse(XElement root, string transactionId, double when)
        {
            // A reply without an Acknowledge element throws through GetBodyElement.
            var body = GetBodyElement(root, ns + "Acknowledge");

            return GetJsonResponse("acknowledge", transactionId,
                new
                {
                    transactionId,
                    when,
                    code = body.Element(ns + "Code").AsInteger(),
                    description = body.Element(ns + "Description")?.Value ?? string.Empty,
                    details = body.Element(ns + "Details")?.Value ?? string.Empty
                });
        }
    }
}
