/*
 * Reports that a claim was sent, with its STTL, or that sending it failed.
 */
using System;

namespace Dravora.eDental.RequestProcessing
{
    public interface IClaimSentNotification
    {
        void ClaimSent(int claimReference, int sttl);
        void Error(int claimReference, Exception ex);
    }
}
