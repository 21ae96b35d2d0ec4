/*
 * Reports the outcome of sending one claim to the host as a "claimSent" JSON message holding the
 * claim reference, the sttl value and a result text.
 */
using Dravora.eDental.Interop;
using System;

namespace Dravora.eDental.RequestProcessing
{
    public class ClaimSentNotification : IClaimSentNotification
    {
        private readonly IEDentalCallback callback;

        public ClaimSentNotification(IEDentalCallback callback)
        {
            this.callback = callback;
        }

        public void ClaimSent(int claimReference, int sttl)
        {
            UpdateCourse(claimReference, sttl, "Sent OK");
        }

        public void Error(int claimReference, Exception ex)
        {
            // A failure always reports sttl 0 and a result such as "TimeoutException sending
            // claim. <message>".
            UpdateCourse(claimReference, 0, $"{ex.GetType().Name} sending claim. {ex.Message}");
        }

        private void UpdateCourse(int claimReference, int sttl, string result)
        {
            callback.Callback(InteropHelper.GetJsonResponse("claimSent", new
            {
                reference = claimReference,
                sttl,
                result,
            }));
        }
    }
}
