/*
 * Contract that emails claims to support, attaching files identified by audit paths.
 */
using Dravora.eDental.RequestProcessing.Parameters;
using System.Collections.Generic;

namespace Dravora.eDental.Application {
	public interface
	IDravoraSupportEmailer {
		void SendClaims(SendClaimsToSupportParams parameters, IList<AuditPath> attachments);
	}
}
