/*
 * Connects the request manager to the rest of the adapter. Outgoing XML goes out through
 * SendRequest. Whenever the manager raises Responded or Outstanding, GetResponses reads every
 * waiting reply and passes it to the response processor. Both paths activate the manager first if
 * it is not yet active. Errors on the send path are thrown to the caller, while errors on the
 * receive path stop reading and are reported to the host through the callback as an "error" JSON
 * message.
 */
using System;
using Dravora.eDental.Interop;
using AdapterSuite.ClientApi;
using Dravora.eDental.ResponseProcessing;

namespace Dravora.eDental.DpdAdapter
{
    public class EDentalTransport : IEDentalTransport
    {
        private readonly epRequestManager requestManager;
        private readonly IResponseProcessor responseProcessor;
        private readonly IEDentalCallback callback;

        public EDentalTransport(epRequestManager requestManager, IResponseProcessor responseProcessor, IEDentalCallback callback)
        {
            this.requestManager = requestManager;
            this.responseProcessor = responseProcessor;
            this.callback = callback;

            // Subscribing in the constructor means replies are picked up as soon as the transport
            // exists, and the same handler serves both events.
            PlugInEventHandlers();
        }

        private void PlugInEventHandlers()
        {
            requestManager.Responded += GetResponses;
            requestManager.Outstanding += GetResponses;
        }

        private void GetResponses()
        {
            try
            {
                // Reads replies one at a time until GetResponse returns false; its code and
                // description outputs are not used. An exception from activation or from
                // HandleResponse ends the loop, so no further replies are read in this call.
                while (true)
                {
                    EnsureActivated();

                    string xmlMessage, description;
                    int code;
                    var success = requestManager.GetResponse(out xmlMessage, out code, out description);

                    if (!success)
                    {
                        break;
                    }
                    responseProcessor.HandleResponse(xmlMessage);
                }
            }
            catch (Exception ex)
            {
                SendExceptionUsingCallback(ex);
            }
        }

        private void SendExceptionUsingCallback(Exception ex)
        {
            try
            {
                // ex.ToString includes the exception type, message, stack trace and inner
                // exceptions, so the host also sees the raw XML that ResponseProcessor attaches to
                // its wrapped error.
                var json = CreateErrorResponseJson(ex.ToString());
                callback.Callback(json);
            }
            catch   // ignore secondary exceptions
            {
            }
        }

        private static string CreateErrorResponseJson(string errorMessage)
        {
            return InteropHelper.GetJsonResponse("error", errorMessage);
        }

        private void EnsureActivated()
        {
            if (!requestManager.Activated)
            {
                int errCode;
                string errorDescription;

                // Activation is attempted only while Activated is false, and a failure throws with
                // the manager's own code and description.
                var success = requestManager.Activate(out errCode, out errorDescription);

                if (!success)
                {
                    if (errCode == 799999)  // comms layer not available
                    {
                        errorDescription = "\r\n\r\nThe eDental Adapter service does not appear to be running. Please check Windows local services and ensure that the ePharmacy Adapter is started and that its startup type is set to automatic.\r\n\r\n" + errorDescription;
                    }

                    throw new InvalidOperationException($"Error activating epRequestManager: { errCode }, { errorDescription }.");
                }
            }
        }

        public void SendRequest(string xmlMessage)
        {
            EnsureActivated();

            int errorCode;
            string errorDescription;

            // A false result becomes an exception; for claims, ClaimRequest catches it and reports
            // it as a claimSent error notification.
            var success = requestManager.SendRequest(xmlMessage, out errorCode, out errorDescription);

            if (!success)
                throw new InvalidOperationException($"Error from eDental Client API when attempting to send message.\r\n\r\nError code { errorCode }, { errorDescription }.");
        }
    }
}
