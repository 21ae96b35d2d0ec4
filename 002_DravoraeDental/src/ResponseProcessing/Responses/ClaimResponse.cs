/*
 * Converts a claim reply into "claim" JSON holding the practice claim reference, the validation
 * flag and any errors.
 */
using System.Xml.Linq;
using Dravora.eDental.Application;
using Dravora.eDental.Infrastructure.ExtensionMethods;

namespace Dravora.eDental.ResponseProcessing.Responses
{
    [ResponseHandler("DentalClaimResponseEnv")]
    public class ClaimResponse : ResponseHandler
    {
        protected override Message GetJsonResponse(XElement root, string transactionId, double when)
        {
            var body = GetBodyElement(root, ns + "DentalClaimResponse");

            var reference = body.Descendant(ns + "PracticeClaimReference").AsInteger();

            // The message id joins the reference and the transaction id, so 1234 and "T1" give
            // "1234 (T1)". The other response handlers use the transaction id alone.
            return GetJsonResponse("claim", RequestResponseHelper.GetMessageFileId(reference, transactionId),
                new
                {
                    transactionId,
                    when,
                    reference,
                    valid = body.Descendant(ns + "ClaimValidationFlag").AsBool(),
                    errors = GetErrors(body),
                });
        }
    }
}
