/*
 * Request body for PricingService. TotalOnly asks for a total instead of the full breakdown, and
 * Options is used only for the breakdown.
 */
using System;
using System.Collections.Generic;
using Dravora.JsonServices.Nhs.FeeCalculation;
using Dravora.JsonServices.Nhs.FeeCalculation.Interfaces;

namespace Dravora.JsonServices.RequestProcessing.Services.Parameters
{
	public class PricingParameters
	{
		public bool TotalOnly { get; set; }
		public PricingOptions Options { get; set; }
		public DateTime AcceptanceDate { get; set; }
		public List<Treatment> Treatments { get; set; }
	}
}
