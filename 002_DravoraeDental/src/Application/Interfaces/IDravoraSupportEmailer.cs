/*
 * Sends claims to support by email, with a list of audit file attachments.
 */
using System.Collections.Generic;
using Dravora.eDental.RequestProcessing.Parameters;

namespace Dravora.eDental.Application.Interfaces
{
    public interface IDravoraSupportEmailer
    {
        void SendClaims(SendClaimsToSupportParams parameters, IList<AuditPath> attachments);
    }
}
