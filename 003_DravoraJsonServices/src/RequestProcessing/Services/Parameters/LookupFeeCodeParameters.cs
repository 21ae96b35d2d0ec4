/*
 * Request body for LookupFeeCodeService: an acceptance date and a fee code.
 */
using System;

namespace Dravora.JsonServices.RequestProcessing.Services.Parameters
{
	public class LookupFeeCodeParameters
	{
		public DateTime AcceptanceDate { get; set; }
		public string Code { get; set; }
	}
}
