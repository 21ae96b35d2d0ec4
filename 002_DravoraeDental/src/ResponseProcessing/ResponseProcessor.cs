/*
 * Handles one raw XML reply: it parses and logs the XML, picks the handler by the root element's
 * local name, converts the reply to JSON, audits both forms and passes the JSON to the host
 * callback.
 */
using System;
using System.Xml.Linq;
using Dravora.eDental.Interop;
using Dravora.eDental.Application.Interfaces;

namespace Dravora.eDental.ResponseProcessing
{
    public class ResponseProcessor : IResponseProcessor
    {
        private readonly IEDentalCallback callback;
        private readonly IResponseHandlerFactory handlerFactory;
        private readonly IDravoraLogger logger;
        private readonly IRequestResponseAuditor auditor;

        public ResponseProcessor(IEDentalCallback callback, IResponseHandlerFactory handlerFactory, 
                                 IDravoraLogger logger, IRequestResponseAuditor auditor)
        {
            this.callback = callback;
            this.handlerFactory = handlerFactory;
            this.logger = logger;
            this.auditor = auditor;
        }

        public void HandleResponse(string xmlResponse)
        {
            try
            {
                var element = XElement.Parse(xmlResponse);

                logger.Log("XML Response: " + element);

                // The namespace is dropped, so a root of {ns}AcknowledgeEnv selects the handler
                // registered as "AcknowledgeEnv".
                var name = element.Name.LocalName;

                var handler = handlerFactory.GetHandler(name);

                var response = handler.GetJsonResponse(element);

                auditor.Audit(AuditType.Response, response.Type, response.MessageId, response.MessageText, xmlResponse);

                callback.Callback(response.MessageText);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the callback, is rethrown with the raw XML
                // attached. EDentalTransport.GetResponses catches it and reports it to the host as
                // an error message.
                throw new InvalidOperationException($"Error handling eDental response:\r\n${xmlResponse}.", ex);
            }
        }
    }
}
