/*
 * Sends each element of a params array through one shared ClaimRequest, one after another. Each
 * claim is wrapped as a "claim" request that keeps the whole batch JSON as its Json.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Dravora.eDental.RequestProcessing.Requests
{
    // This class handles a request containing multiple claims.

    public class BatchClaimsRequest : IRequestHandler
    {
        private readonly ClaimRequest claimRequest;

        public BatchClaimsRequest(ClaimRequest claimRequest)
        {
            this.claimRequest = claimRequest;
        }

        public void Execute(JsonRequestResponse jsonRequest, ref object response)
        {
            // Params that are not an array fail this cast with InvalidCastException, and an empty
            // array sends nothing.
            var claims = (JArray)jsonRequest.Parameters;

            SendClaims(jsonRequest.Json, claims);
        }

        private void SendClaims(string json, JArray claims)
        {
            foreach (var claim in claims)
            {
                SendClaim(new JsonRequestResponse("claim", json, claim));
            }
        }

        private void SendClaim(JsonRequestResponse request)
        {
            object response = null;

            // ClaimRequest catches its own errors, so a failed claim is reported and the loop
            // moves on to the next one.
            claimRequest.Execute(request, ref response);

            if (null != response)
                throw new InvalidOperationException($"Non-null response returned executing a claim: {response}.");
        }
    }
}
