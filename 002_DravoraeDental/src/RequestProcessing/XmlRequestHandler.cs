/*
 * Shared pipeline for requests that go out as XML. A subclass supplies the envelope through
 * GetXmlRequest and the schema name through GetSchemaName, and Execute then logs, validates,
 * audits and sends it through the transport. Nothing is put into response, so these requests
 * return null to the host, and their replies come back later through EDentalTransport and
 * ResponseProcessor.
 */
using System;

using Dravora.eDental.Application;
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Application.Xml;
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing
{
    public abstract class XmlRequestHandler : IRequestHandler
    {
        private readonly IEDentalTransport transport;
        /// <summary>
        /// logger, headerBuilder, staticData and xBuilder are protected so subclasses can log and
        /// pass them to their envelope builders.
        /// </summary>
        protected readonly IDravoraLogger logger;
        private readonly IXmlSchemaValidator validator;
        protected readonly ITransactionHeaderBuilder headerBuilder;
        protected readonly StaticData staticData;
        private readonly IRequestResponseAuditor auditor;
        protected readonly XBuilder xBuilder;

        protected XmlRequestHandler(IEDentalTransport transport, IDravoraLogger logger, IXmlSchemaValidator validator, 
            XBuilder xBuilder, ITransactionHeaderBuilder headerBuilder, StaticData staticData, IRequestResponseAuditor auditor)
        {
            this.transport = transport;
            this.logger = logger;
            this.validator = validator;
            this.xBuilder = xBuilder;
            this.headerBuilder = headerBuilder;
            this.staticData = staticData;
            this.auditor = auditor;
        }

        public abstract Message GetXmlRequest(JToken parameters);

        private void Validate(string xmlEnvelope)
        {
            validator.Validate(xmlEnvelope, GetSchemaName());
        }

        protected abstract string GetSchemaName();

        public virtual void Execute(JsonRequestResponse jsonRequest, ref object response)
        {
            var message = GetXmlRequest(jsonRequest.Parameters);

            logger.Log("XML Request: " + message.MessageText);            

            // Validation runs before auditing and sending, so an envelope that fails the schema is
            // neither recorded nor sent.
            Validate(message.MessageText);

            auditor.Audit(AuditType.Request, message.Type, message.MessageId, jsonRequest.Json, message.MessageText);

            transport.SendRequest(message.MessageText);
        }

        protected static void ValidateParameters(JToken parameters)
        {
            // Two cases are checked: a missing params property arrives as a C# null, while
            // "params": null arrives as a token of type Null.
            if (null == parameters)
            {
                throw new ArgumentNullException(nameof(parameters), "Request parameters are missing.");
            }
            if (parameters.Type == JTokenType.Null)
            {
                throw new ArgumentException("Request parameters cannot be null.", nameof(parameters));
            }
        }
    }
}
