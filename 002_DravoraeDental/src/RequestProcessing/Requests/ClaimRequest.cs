/*
 * Builds, validates, audits and sends the XML for a single claim, then tells the host through
 * claimSentNotification whether the send succeeded. The claim reference and sttl are kept in
 * fields because they are read in GetXmlRequest, which runs inside the base Execute, and Execute
 * needs them afterwards for the notification.
 */
using Dravora.eDental.Application.Interfaces;
using Dravora.eDental.Application.Xml;
using Dravora.eDental.DpdAdapter;
using Dravora.eDental.Infrastructure;
using Dravora.eDental.Interop;
using Dravora.eDental.Application;
using System;
using Dravora.eDental.RequestProcessing.Parameters;
using Newtonsoft.Json.Linq;

namespace Dravora.eDental.RequestProcessing.Requests
{
    public class ClaimRequest : XmlRequestHandler
    {
        private readonly IClaimSentNotification claimSentNotification;

        /// <summary>
        /// Instance state shared across calls: BatchClaimsRequest reuses one instance, so each
        /// claim overwrites these values.
        /// </summary>
        private int claimReference;
        private int sttl;

        public ClaimRequest(
            IEDentalTransport transport, 
            IDravoraLogger logger, 
            IXmlSchemaValidator xmlSchemaValidator, 
            XBuilder xBuilder, 
            ITransactionHeaderBuilder headerBuilder,
            StaticData staticData,
            IRequestResponseAuditor auditor,
            IClaimSentNotification claimSentNotification
        )
            : base(transport, logger, xmlSchemaValidator, xBuilder, headerBuilder, staticData, auditor)
        {
             this.claimSentNotification = claimSentNotification;
        }

        public override Message GetXmlRequest(JToken parameters)
        {
            var builder = new ClaimRequestEnvelopeBuilder(xBuilder, headerBuilder, staticData);

            // Params are not passed through ValidateParameters here. A JSON null params gives a
            // null object, the next line throws, and Execute reports the failure with reference 0.
            var jsonParameters = parameters.ToObject<ClaimParameters>();

            claimReference = jsonParameters.Reference.ClaimReference;

            var request = builder.Build(jsonParameters);
            // Read after the build, which sets the default time to live.
            sttl = jsonParameters.Header.Sttl;

            logger.Log("ClaimRequest XML: " + request);


            return new Message("claim", jsonParameters.Reference.ClaimReference, jsonParameters.Header.TransactionId, request);
        }

        protected override string GetSchemaName()
        {
            return "DentalClaimRequestEnv-v1-0.xsd";
        }

        /// <summary>
        /// Exceptions are turned into a host notification plus a log entry and never rethrown; a
        /// failure before the reference is read reports reference 0, not an earlier claim's.
        /// </summary>
        public override void Execute(JsonRequestResponse jsonRequest, ref object response)
        {
            claimReference = 0;
            try
            {
                base.Execute(jsonRequest, ref response);

                // Reached only after SendRequest returns without throwing, so "Sent OK" means the
                // manager reported success for the send. Replies with a DentalClaimResponseEnv
                // root are handled separately by ClaimResponse.
                claimSentNotification.ClaimSent(claimReference, sttl);
            }
            catch (Exception ex)
            {
                claimSentNotification.Error(claimReference, ex);

                logger.Log($"Error sending claim with ref {claimReference}: {ex}");
            }
        }
    }
}
