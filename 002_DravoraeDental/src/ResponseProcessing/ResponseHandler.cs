/*
 * Base for turning one XML reply into a JSON message. The public GetJsonResponse reads the
 * transaction id and timestamp that each envelope carries, and the subclass then builds the
 * parameters for its own body. The static helper wraps those parameters as indented {"type": ...,
 * "parameters": ...} JSON inside a Message.
 */
using Dravora.eDental.Infrastructure.ExtensionMethods;
using Dravora.eDental.Application;
using Dravora.eDental.Application.Xml;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Dravora.eDental.ResponseProcessing
{
    public abstract class ResponseHandler : IResponseHandler
    {
        protected readonly XNamespace ns;

        protected abstract Message GetJsonResponse(XElement root, string transactionId, double when);


        protected ResponseHandler()
        {
            ns = XNamespace.Get(EDentalConstants.Namespace);
        }

        protected static Message GetJsonResponse(string responseType, string messageId, object parameters)
        {
            var json = JsonConvert.SerializeObject(new
            {
                type = responseType,
                parameters,
            }, Formatting.Indented);

            return new Message(responseType, messageId, json);
        }

        protected static XElement GetBodyElement(XElement root, XName elementName)
        {
            var result = root.DescendantOrDefault(elementName);

            if (null == result)
            {
                // An XName's text includes its namespace, so the message reads like
                // "{namespace}Acknowledge element missing.".
                throw new InvalidOperationException($"{elementName} element missing.");
            }
            return result;
        }

        protected object GetErrors(XContainer body)
        {
            // Collects every Errors element under body. A missing code or description comes out as
            // JSON null, while a missing comment becomes an empty string.
            return body.Descendants(ns + "Errors").Select(x => new
            {
                code = x.Element(ns + "ErrorCode")?.Value,
                description = x.Element(ns + "ErrorDescription")?.Value,
                comments = x.Element(ns + "ErrorAdditionalInfo")?.Value ?? string.Empty,
            }).ToList();
        }

        public Message GetJsonResponse(XElement root)
        {
            var transactionId = root.Descendant(ns + "AppTransID").Value;
            // AsDelphiLocalDateTime converts the timestamp to a double, which is passed to
            // subclasses as when.
            var when = root.Descendant(ns + "AppTransDateTime").AsDelphiLocalDateTime();

            return GetJsonResponse(root, transactionId, when);
        }
    }
}
